/*
 * Fades a splash texture in and out. Awake starts it fully transparent, and FadeIn and FadeOut set
 * opposite flags. Update then raises the alpha by one per second, or lowers it by half per second
 * and deactivates the object once it is fully faded out.
 */
using UnityEngine;

public class GUI_SplashScreen : MonoBehaviour 
{
	UITexture splashTexture;
	bool isFadingIn;
	bool isFadingOut;

	void Awake()
	{
		splashTexture = transform.FindChild("Texture").GetComponent<UITexture>();
		splashTexture.alpha = 0;
    }

	void Update()
	{
		if(isFadingIn)
		{
			splashTexture.alpha += Time.deltaTime;
			if(splashTexture.alpha >= 1)
			{
				isFadingIn = false;
			}
		}
		else if(isFadingOut)
		{
			// Half speed means fading out from full alpha takes about two seconds, compared with
			// about one second to fade in.
			splashTexture.alpha -= Time.deltaTime * 0.5f;
			if(splashTexture.alpha <= 0)
			{
				isFadingOut = false;
				gameObject.SetActive(false);
			}
		}
	}

	private void FadeOut()
	{
		isFadingOut = true;
		isFadingIn = false;
	}

	private void FadeIn()
	{
		isFadingIn = true;
		isFadingOut = false;
	}
}
