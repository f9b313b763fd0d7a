// Stand-in for NGUI: the widgets, the button, popup list, checkbox and alpha tween that the menus and the HUD use.
using System.Collections.Generic;
using UnityEngine;

// A widget has a colour, and its alpha is that colour's alpha.
public abstract class UIWidget : MonoBehaviour {

	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget {

	public string text = "";
}

public class UITexture : UIWidget {

	public Texture mainTexture;
}

public class UISprite : UIWidget {

	public string spriteName;
}

public class UISlider : MonoBehaviour {

	public float sliderValue = 1f;
}

public class UIButton : MonoBehaviour {

	public bool isEnabled = true;
}

// Setting the selection sends functionName with it to eventReceiver.
public class UIPopupList : MonoBehaviour {

	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	private string currentSelection;

	public string selection {
		get { return currentSelection; }
		set {
			if (value == currentSelection) return;
			currentSelection = value;
			if (eventReceiver != null) eventReceiver.SendMessage(functionName, currentSelection, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// A checkbox tells eventReceiver its state (functionName with a bool) at Start and on each change after.
// Boxes under the same radioButtonRoot are a group: checking one first unchecks the others.
public class UICheckbox : MonoBehaviour {

	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	private bool isOn;
	private bool isStarted;

	public bool isChecked {
		get { return isOn; }
		set {
			if (value == isOn) return;
			if (radioButtonRoot != null) {
				// A box of a group is unchecked only by checking another
				if (!value && isStarted) return;
				if (value) {
					foreach (UICheckbox box in radioButtonRoot.GetComponentsInChildren<UICheckbox>()) {
						if (box != this && box.isOn) box.Set(false);
					}
				}
			}
			Set(value);
		}
	}

	private void Start() {
		isStarted = true;
		Announce();
	}

	private void Set(bool _state) {
		isOn = _state;
		if (isStarted) Announce();
	}

	private void Announce() {
		if (eventReceiver != null) eventReceiver.SendMessage(functionName, isOn, SendMessageOptions.DontRequireReceiver);
	}
}

// A tweener runs a factor from 0 to 1 over duration (PingPong: back and forth), on unscaled time if ignoreTimeScale.
public abstract class UITweener : MonoBehaviour {

	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	private float factor;
	private float direction = 1f;
	private float lastRealTime;

	protected void Start() {
		lastRealTime = Time.realtimeSinceStartup;
	}

	protected void Update() {
		float delta = ignoreTimeScale ? Time.realtimeSinceStartup - lastRealTime : Time.deltaTime;
		lastRealTime = Time.realtimeSinceStartup;

		factor += direction * delta / duration;
		if (style == Style.PingPong) {
			if (factor > 1f) {
				factor = 2f - factor;
				direction = -1f;
			}
			else if (factor < 0f) {
				factor = -factor;
				direction = 1f;
			}
		}
		else if (factor >= 1f) {
			factor = 1f;
			enabled = false;
		}
		Sample(factor);
	}

	protected abstract void Sample(float _factor);
}

// Moves the alpha of the widget on its object (or else the first one under it) from `from` to `to`.
public class TweenAlpha : UITweener {

	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float _factor) {
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, _factor);
	}
}
