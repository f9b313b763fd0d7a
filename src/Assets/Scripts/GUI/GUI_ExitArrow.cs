/*
 * Points an on-screen arrow from its own GUI-space position toward a world-space target. It also
 * shows, pulses and hides the arrow's sprite. The target (0, 0, 1000) means "no target", and
 * Update does nothing until SetTarget gives another one. FadeIn adds a looping alpha tween.
 * FadeOut only raises a flag, and Update deactivates the object once the tween's alpha falls under
 * 0.1.
 */
using UnityEngine;

public class GUI_ExitArrow : MonoBehaviour {

    // The target we are looking at
    public Vector3 target;

    // References
    private Transform thisTransform;
    private Transform playerTransform;
    private GameObject arrowObject;
    private UISprite arrowSprite;
    private TweenAlpha alphaTween;
    private Camera mainCamera;
    private Camera guiCamera;

    private bool isFading;

    private void Awake() {
        thisTransform = transform;

        arrowObject = thisTransform.FindChild("Arrow").gameObject;
        arrowSprite = arrowObject.GetComponent<UISprite>();
        arrowSprite.alpha = 0;

        target = new Vector3(0, 0, 1000);

        mainCamera = GameObject.Find("Main Camera").camera;
        guiCamera = GameObject.Find("Camera").camera;

    }


	// Update is called once per frame. Always have the arrow pointing straight 
    // at target.
	void Update () {

        // The same value that Awake assigns serves as the no-target marker, so a real target at
        // exactly (0, 0, 1000) would never be tracked.
        if(target == new Vector3(0, 0, 1000)) return;

        if(isFading) {

            // While fading, the pulsing tween keeps changing alpha. The arrow is hidden the next
            // time the pulse dips below 0.1, and the tween is removed.
            if(arrowSprite.alpha < 0.1f) {
                isFading = false;
                arrowSprite.alpha = 0;
                Destroy(arrowObject.GetComponent<TweenAlpha>());
                gameObject.SetActive(false);
            }

        }

        else {

            // Target world position to screen position
            Vector3 screenTarget = mainCamera.WorldToScreenPoint(target);
            // The target is projected with the main camera and the arrow with the GUI camera, so
            // both end up in the same screen-pixel space.
            Vector3 screenPos = guiCamera.WorldToScreenPoint(thisTransform.position);

            // Dropping the depth keeps the direction in the screen plane. Otherwise the camera
            // distance would tilt the arrow.
            screenTarget = new Vector3(screenTarget.x, screenTarget.y, 0f);

            Vector3 moveDir = (screenTarget - screenPos).normalized;

            // A maximum angle of 1000 radians is more than any turn, so this sets up straight to
            // moveDir.
            thisTransform.up = Vector3.RotateTowards(Vector3.up, moveDir, 1000.0f, 0.0f);

            // If the turn left any x rotation, the arrow is set to a flat 180-degree turn about z,
            // which points it straight down.
            if(thisTransform.rotation.x != 0) 
                thisTransform.rotation = Quaternion.Euler(0, 0, 180);

        }


	}



    // Hide the arrow immediately
    public void HideArrow() {

        isFading = false;
        arrowSprite.alpha = 0;
        Destroy(arrowObject.GetComponent<TweenAlpha>());
        gameObject.SetActive(false);

    }


    // Hide the arrow over time
    public void FadeOut() {

        isFading = true;

    }


    // Set the target
    public void SetTarget(Vector3 _target) {

        target = _target;

    }


    // Fade In the arrow
    public void FadeIn() {

        isFading = false;
        arrowSprite.alpha = 0;

        // Each call adds another TweenAlpha. It ping-pongs alpha between 0 and 1, so the arrow
        // pulses on a 0.5 second half-cycle.
        TweenAlpha fadeIn = arrowObject.AddComponent<TweenAlpha>();

        fadeIn.from = 0;
        fadeIn.to = 1;
        fadeIn.duration = 0.5f;
        fadeIn.style = UITweener.Style.PingPong;

        // With ignoreTimeScale false, the pulse follows scaled time, so it stops when
        // Time.timeScale is 0.
        fadeIn.ignoreTimeScale = false;


    }

    public void OnEnable() {
        
        arrowObject.GetComponent<UISprite>().alpha = 0;
        isFading = false;

    }

}
