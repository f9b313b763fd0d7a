/*
 * Shows a "Round n Complete!" header using Arcade_Playthrough's waveNumber as it is, with no one
 * added. StartTween pulses the banner's alpha with a ping-pong tween, and after two seconds a
 * coroutine removes the tween and hides the object.
 */
using UnityEngine;
using System.Collections;

public class GUI_WaveCompleteMessage : MonoBehaviour
{
	private Transform header;
	UILabel headerLabel;
	
	
	void Awake()
	{
		header = transform.FindChild("lbl_Win");
		headerLabel = header.GetComponent<UILabel>();
	}
	
	public void UpdateText()
	{
		headerLabel.text = "Round " + GameObject.Find("GameController").GetComponent<Arcade_Playthrough>().waveNumber + " Complete!";
	}
	
	public void StartTween()
	{
		gameObject.AddComponent<TweenAlpha>();
		TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;
		tweenAlpha.style = UITweener.Style.PingPong;
		// A one-second ping-pong lasts two seconds for one fade in and one fade out, which matches
		// the two-second wait below.
		tweenAlpha.duration = 1.0f;
		tweenAlpha.ignoreTimeScale = false;
		
		StartCoroutine(WaitToHideSelf(2.0f));
	}
	
	IEnumerator WaitToHideSelf(float _time)
	{
		yield return new WaitForSeconds(_time);
		// Destroying the tween before the object is hidden lets the next StartTween add and
		// configure a fresh tween.
		Destroy(gameObject.GetComponent<TweenAlpha>());
		gameObject.SetActive(false);
	}
}
