/*
 * Fades or cuts a black cover, the child named LensCover, in front of this camera by driving its
 * material alpha. The fades run iTween value tweens that call TweenAlpha on each step. Every
 * public fade or cut first stops any tween running on this object, so a new request replaces the
 * old one. The cover is looked up in Start, so these calls need Start to have run.
 */
using UnityEngine;

public class Camera_LensCover : MonoBehaviour {
	private Transform cover;

	void Start () {
		cover = transform.FindChild("LensCover");
	}
	public void FadeIn(float _time) {
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash(
			"from"
			, 1.0f
			, "to"
			, 0.0f
			, "time", _time
			, "onupdate", "TweenAlpha"));
	}
	public void FadeOut(float _time) {
		iTween.Stop(gameObject);
		// The fade-out starts from the cover's current alpha rather than zero, so one begun
		// partway through a fade-in continues without a jump.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from"
			, cover.renderer.material.color.a
			, "to"
			, 1.0f
			, "time", _time
			, "onupdate", "TweenAlpha"));
	}
	public void CutToBlack() {
		iTween.Stop(gameObject);
		cover.renderer.enabled = true;
		cover.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	}
	public void CutToClear() {
		iTween.Stop(gameObject);
		cover.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		cover.renderer.enabled = false;
	}
	private void TweenAlpha(float _alpha) {
		// Below 0.01 the cover is hidden and the tween is stopped, which ends a fade-in just
		// before it reaches zero.
		if(_alpha < 0.01f) {
			cover.renderer.enabled = false;
			iTween.Stop(gameObject);
		}
		else {
			cover.renderer.enabled = true;
			cover.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, _alpha);
		}
	}
	public void SetDepth(int _depth) {
		transform.GetComponent<Camera>().depth = _depth;
	}
}
