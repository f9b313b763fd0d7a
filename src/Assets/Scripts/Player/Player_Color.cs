/*
 * Tints the player's renderer every frame from the static PlayerData state. Full charge selects
 * the white material, a charge of zero or below selects the dark one, and any other charge selects
 * the material for PlayerData.GetColor(). AddHurtColor is reached through the broadcast in
 * Player_Controller.Hit and starts a red-to-white fade. Update applies that fade after choosing
 * the material, so the tint wins over the white reset.
 */
using UnityEngine;

public class Player_Color : MonoBehaviour {
	
	public Material RedMat;
	public Material BlueMat;
	public Material GreenMat;
	public Material PurpleMat;
	public Material DarkMat;
	public Material WhiteMat;
	
	private Renderer thisRenderer;
	
	private bool isHurt = false;
	
	private CColor currentColor = CColor.None;
	private CColor newColor = CColor.None;
	
	private Color hurtShade = new Color(0.3f,0,0,1);
	
	/// <summary>
	/// Seconds the hurt fade lasts. currentLerp gains deltaTime/0.5 each frame, so at 60 fps it
	/// rises by about 0.033 a frame and reaches 1 after roughly half a second.
	/// </summary>
	private float lerpTime = 0.5f;
	private float currentLerp = 0;
	private Color currentShade = Color.white;
	
	void Awake () {
		thisRenderer = renderer;
	}

	void Update () {
		
		if(PlayerData.GetCharge() >= PlayerData.fullCharge)
		{
			thisRenderer.sharedMaterial = WhiteMat;
			thisRenderer.sharedMaterial.color = Color.white;
			currentColor = CColor.White;
		}
		else if(PlayerData.GetCharge() > 0)
		{
			newColor = PlayerData.GetColor();
			
			// The material is swapped only when the colour changes, so while the colour is held a
			// running hurt tint is not reset to white.
			if(newColor != currentColor)
			{
				if(newColor == CColor.Red)
				{
					thisRenderer.sharedMaterial = RedMat;
					thisRenderer.sharedMaterial.color = Color.white;
				}
				else if(newColor == CColor.Blue)
				{
					thisRenderer.sharedMaterial = BlueMat;
					thisRenderer.sharedMaterial.color = Color.white;
				}
				else if(newColor == CColor.Green)
				{
					thisRenderer.sharedMaterial = GreenMat;
					thisRenderer.sharedMaterial.color = Color.white;
				}
				else if(newColor == CColor.Purple)
				{
					thisRenderer.sharedMaterial = PurpleMat;
					thisRenderer.sharedMaterial.color = Color.white;
				}
				else
				{
					thisRenderer.sharedMaterial = WhiteMat;
					thisRenderer.sharedMaterial.color = Color.white;
				}
			}
			currentColor = newColor;
		}
		else
		{
			thisRenderer.sharedMaterial = DarkMat;
			thisRenderer.sharedMaterial.color = Color.white;
			currentColor = CColor.Dark;
		}
		
		if(isHurt)
		{
			if(currentLerp < 1)
			{
				currentLerp += Time.deltaTime/lerpTime;
			}
			
			currentShade = Color.Lerp(hurtShade,Color.white,currentLerp);
			
			thisRenderer.sharedMaterial.color = currentShade;
			
			// Color.Lerp clamps its factor, so once currentLerp passes 1 the shade is exactly
			// white and this test ends the fade.
			if(currentShade == Color.white)
			{
				isHurt = false;
			}
		}
	}
	
	public void AddHurtColor()
	{
		isHurt = true;
		
		thisRenderer.sharedMaterial.color = hurtShade;
		currentShade = hurtShade;
		currentLerp = 0;
		
	}
}
