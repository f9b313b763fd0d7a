using UnityEngine;
using System.Collections;

/// <summary>
/// Reads the player state every frame, and only rewrites a label or sprite when its value differs
/// from the one seen the frame before.
/// </summary>
public class GUI_HUD : MonoBehaviour {

    private Transform thisTransform;

    // Addresses for the labels for charge, shield, and score.
    private UILabel chargeLabel;
    private UILabel shieldLabel;
    private UILabel scoreLabel;

    // Addresses for all the sprites that need to be updated.
    private UISprite chargeSprite;
    private UISprite powerUpSprite;
    private UISprite flashSprite;
    private UISprite healthFlashSprite;
    private UISlider blastSlider;

    // A reference point to see if labels need to be updated.
    private int lastHealth = 10000;
    private int lastCharge = 10000;
    private float lastBlast = 1f;
    /// <summary>
    /// If the first color read is Dark, the switch does not run and the charge sprite keeps its
    /// scene setting.
    /// </summary>
    private CColor lastColor = CColor.Dark;
    private PowerUp lastPowerUp = PowerUp.None;

    // Functions for updating the score, but slowly incrementing upwards.
    private bool isSoundPlaying;
    public GameObject scoreSoundObject;
    private Audio_ScoreSound scoreSound;
    private int currentScore;
    private float scoreFraction;

    // Time to flicker the power up when it's about to run out.
    private float flickerOnTime = 0.2f;
    private float flickerOffTime = 0.1f;
    private float flickerTime;

    // Time to flicker the health pack when it's about to run out.
    // The logic is similar to the power up, but some subtle timing changes
    // make it less annoying that the score and the power up flash at a slightly
    // different rate.
    private float flickerOnTimeHealth = 0.2f;
    private float flickerOffTimeHealth = 0.1f;
    private float flickerTimeHealth;
    private int currentHealth;

    // Reminds the class when the last screen position of the HUD was.
    private int previousHeight;
    private int previousWidth;

    // Instant blue flash triggered when charge is full.
    private bool hasFlashed;
    public GameObject powerUpSoundObject;
    private Audio_GUIEffects powerUpSounds;

    void Awake() {

        // Get references
        thisTransform = transform;
        // Child names must match exactly; a missing child makes Awake throw. Both sound objects
        // must be assigned before Awake.
        chargeSprite = thisTransform.FindChild("Sprite_Charge").GetComponent<UISprite>();
        powerUpSprite = thisTransform.FindChild("Sprite_PowerUp").GetComponent<UISprite>();
        flashSprite = thisTransform.FindChild("Sprite_Flash").GetComponent<UISprite>();
        healthFlashSprite = thisTransform.FindChild("Sprite_HealthFlash").GetComponent<UISprite>();
        healthFlashSprite.alpha = 0;
        chargeLabel = thisTransform.FindChild("Label_Charge").GetComponent<UILabel>();
        shieldLabel = thisTransform.FindChild("Label_Shield").GetComponent<UILabel>();
        scoreLabel = thisTransform.FindChild("Label_Score").GetComponent<UILabel>();
        blastSlider = thisTransform.FindChild("BlastCharge").GetComponent<UISlider>();
        scoreSound = scoreSoundObject.GetComponent<Audio_ScoreSound>();
        powerUpSounds = powerUpSoundObject.GetComponent<Audio_GUIEffects>();

    }

    // When the HUD appears, position it before the player first has a chance to see it.
    void OnEnable() {

        PositionHUD();
        // After the first 0.6 s the check repeats every 0.5 s while enabled. OnDisable stops it by
        // the same name.
        StartCoroutine("WaitToCheckPosition", 0.6f); // <- This is just backup to make sure the
                                                     //    data is correct. o_o;
    }

    void OnDisable() {
        StopCoroutine("WaitToCheckPosition");
    }

    void Update() {

        // While the state is Off nothing here runs, including stopping the score sound.
        if(State_Controller.currentState == GameState.Off) return;

        UpdateHealth();
        UpdateCharge();
        UpdatePowerUps();
        UpdateBlast();
        UpdateScore();
    }

    private void UpdateHealth() {

        currentHealth = PlayerData.GetHealth();

        // Arbitrary, but I want a large disparity so it's easy to tell
        // the health wasn't checked before.
        if(lastHealth != currentHealth) {
            // Display the current health, but only if it's not counting down
            // a one-health heartbeat.
            if(currentHealth != 1) {
                // At 1 health the label belongs to FlickerHealth, which blinks it.
                shieldLabel.text = currentHealth.ToString();
            }
            // Trigger a red flash for a quick moment.
            healthFlashSprite.alpha = 1;
        }
        lastHealth = currentHealth;

        // Trigger a heartbeat at 1 health
        if(currentHealth == 1) {
            FlickerHealth();
        }

        // Fade the red flash
        if(healthFlashSprite.alpha > 0) {
            // At twice deltaTime, a full flash fades from 1 to 0 in about 0.5 s.
            healthFlashSprite.alpha -= Time.deltaTime * 2;
        }
    }

    private void UpdateCharge() {

        int currentCharge = PlayerData.GetCharge();
        CColor currentColor = PlayerData.GetColor();

        // Update the color
        if(lastColor != currentColor) {

            // Depending on the color, change the sprite, and the Text color
            switch(currentColor) {
                case CColor.Red:
                    chargeSprite.spriteName = "ChargeBack_Red";
                    chargeLabel.color = new Color32(230, 0, 0, 255);
                break;

                case CColor.Blue:
                    chargeSprite.spriteName = "ChargeBack_Blue";
                    chargeLabel.color = new Color32(0, 86, 146, 255);
                break;

                case CColor.Green:
                    chargeSprite.spriteName = "ChargeBack_Green";
                    chargeLabel.color = new Color32(0, 190, 0, 255);
                break;

                case CColor.Purple:
                    chargeSprite.spriteName = "ChargeBack_Purple";
                    chargeLabel.color = new Color32(118, 0, 207, 255);
                break;

                default:
                    chargeSprite.spriteName = "ChargeBack_Grey";
                    chargeLabel.color = new Color(0.5f, 0.5f, 0.5f, 1);
                break;
            }
        }

        // Update the label
        if(lastCharge != currentCharge) {
            chargeLabel.text = currentCharge.ToString();

            // If the charge is full...
            if(currentCharge >= PlayerData.fullCharge) {

                // Start a flash
                flashSprite.alpha = 1;
                chargeLabel.color = Color.white;

                // Once the flash is complete, don't flash again
                if(!hasFlashed) {
                    powerUpSounds.PlayFlash();
                    hasFlashed = true;
                }
            }
            else {
                flashSprite.alpha = 0;
                hasFlashed = false;
            }
        }

        // Update reference points
        lastCharge = currentCharge;
        lastColor = currentColor;

    }

    private void UpdatePowerUps() {

        PowerUp currentPowerUp = PlayerData.GetPowerUp();

        // If the current power up is none...
        if(currentPowerUp == PowerUp.None) {
            if(currentPowerUp != lastPowerUp) {
                powerUpSprite.spriteName = "PowerUp_Blank";
            }
        }
        else {

            // Flicker the powerup if it's about to run out.
            if(currentPowerUp == PowerUp.BeamShot) {
                // At 5 or less remaining, the icon blinks instead of being set once.
                if(PlayerData.GetPowerUpTime() > 5f) {
                    if(currentPowerUp != lastPowerUp) {
                        powerUpSprite.spriteName = "PowerUp_Beam";
                    }
                }
                else FlickerIcon("PowerUp_Beam");
            }

            else if(currentPowerUp == PowerUp.SpiralShot) {
                if(PlayerData.GetPowerUpTime() > 5f) {
                    if(currentPowerUp != lastPowerUp) {
                        powerUpSprite.spriteName = "PowerUp_Spiral";
                    }
                }
                else FlickerIcon("PowerUp_Spiral");
            }

            else if(currentPowerUp == PowerUp.SpreadShot) {
                if(PlayerData.GetPowerUpTime() > 5f) {
                    if(currentPowerUp != lastPowerUp) {
                        powerUpSprite.spriteName = "PowerUp_Spread";
                    }
                }
                else FlickerIcon("PowerUp_Spread");
            }

        }

        // Update reference points
        lastPowerUp = currentPowerUp;

    }

    private void FlickerHealth() {

        // Timing logic to flicker the health.
        if(flickerTimeHealth > 0) {
            // Visible for 0.2 s and blank for 0.1 s, with a bing each time it goes blank.
            flickerTimeHealth -= Time.deltaTime;
        }
        else {
            // Turn the icon on
            if(shieldLabel.text == string.Empty) {
                shieldLabel.text = currentHealth.ToString();
                flickerTimeHealth = flickerOnTime;
            }
            // Shut the icon off
            else {
                shieldLabel.text = string.Empty;
                flickerTimeHealth = flickerOffTime;
                powerUpSounds.PlayBing();
            }
        }

    }

    // Flickers the power up sprite slightly before it goes away.
    // This is a lot more subtle than the score flash so there isn't
    // an overlapping of both, which would probably just cause motion
    // sickness.
    private void FlickerIcon(string _powerUp) {

        // Timing logic to flicker the power up.
        if(flickerTime > 0) {
            flickerTime -= Time.deltaTime;
        }
        else {
            // Turn the icon on
            if(powerUpSprite.spriteName == "PowerUp_Blank") {
                powerUpSprite.spriteName = _powerUp;
                flickerTime = flickerOnTime;
            }
            // Shut the icon off
            else {
                powerUpSprite.spriteName = "PowerUp_Blank";
                flickerTime = flickerOffTime;
                powerUpSounds.PlayClick();
            }
        }

    }

    private void UpdateBlast() {
        float currentBlast = PlayerData.GetBlast();

        // Exact float comparison, so any change moves the slider.
        if(lastBlast != currentBlast) {
            blastSlider.sliderValue = PlayerData.GetBlast();
        }

        // Update test variable
        lastBlast = currentBlast;

    }

    // Updates the score.
    private void UpdateScore() {

        // Update the score if it isn't already accurately counting upwards
        if(currentScore != ScoreRecorder.GetScore()) {

            // If the score is counting upwards, don't change the score aside from
            // this animation.
            if(currentScore < ScoreRecorder.GetScore()) {

                if(!isSoundPlaying) {
                    scoreSound.StartSound();
                    isSoundPlaying = true;
                }

                // Dynamically determines how fast the score counts upwards
                float animationSpeed = Time.deltaTime * 400;

                // If the score is larger than 1, increase it normally
                if((int)animationSpeed >= 1) {
                    // A step can pass the recorded score. The next frame the else branch below
                    // snaps back to it.
                    currentScore += (int)animationSpeed;
                }
                // If the score is less than 1...
                else {

                    // Increase a fraction until the fraction is one, and add
                    // the integer part of the fraction to the score
                    scoreFraction += animationSpeed;
                    if((int)scoreFraction >= 1) {
                        currentScore += (int)scoreFraction;
                        // The part below 1 is dropped, not carried over. For example, 1.3 adds 1
                        // and loses 0.3.
                        scoreFraction = 0;
                    }
                }

                // Set text
                scoreLabel.text = currentScore.ToString("D8");

            }
            // If ScoreRecorder is lower than currentScore (it was reset) reset this test
            // variable to match it.
            else {
                // This also catches an overshoot from the count-up step.
                currentScore = ScoreRecorder.GetScore();
                scoreLabel.text = currentScore.ToString("D8");
            }

        }
        else {
            // The count-up sound stops only once the shown score equals the recorded one.
            if(isSoundPlaying) {
                scoreSound.StopSound();
                isSoundPlaying = false;
            }
        }
    }

    // Puts the HUD back in the correct position. This needs to happen every time the game
    // loads, unlike most elements, which only store their data. Sad? Good? It could probably
    // be made to happen without an Update function.
    public void PositionHUD() {

        // If the screen height is shorter than 1200 pixels, the HUD barely stays
        // in bounds, so we force it down at that point.
        if(Screen.height < 1200) {
            // Below 1200 px the HUD sits half the screen height below centre, e.g. 900 px gives
            // -450. At 1200 px or more it is fixed at -600.
            thisTransform.localPosition = new Vector3(
                0,
                Screen.height * -(1F/2F),
                0
            );
        }
        // If the screen is taller than that, force it into alignment.
        else {
            thisTransform.localPosition = new Vector3(
                0,
                -1200/2,
                0
            );
        }

        previousHeight = Screen.height;

    }

	// Trigger the pause state
	public void OnPausePressed() {
		// SendMessage requires a "Pause" method on a component of GameController. With no
		// receiver, Unity logs an error.
		GameObject.Find("GameController").SendMessage("Pause");
	}

    // If nothing has gone wrong, nothing should trigger this function, but here it is as backup,
    // anyway.
    private IEnumerator WaitToCheckPosition(float _time) {

        // Wait for the desired duration
        float pauseEndTime = Time.realtimeSinceStartup + _time;
        // realtimeSinceStartup keeps this check running while Time.timeScale is 0.
        while(Time.realtimeSinceStartup < pauseEndTime) {
            yield return 0;
        }

        // Check difference, and correct if need be
        if(previousHeight != Screen.height) {
            PositionHUD();
        }

        // Each pass starts the next one, so the check repeats until OnDisable stops it.
        StartCoroutine("WaitToCheckPosition", 0.5f);

    }

}
