/*
 * Holds player charge, charge colour, health, blast power and power-up state in static fields, so
 * every caller shares one copy without needing an instance. ResetData restores the per-life
 * values, and AddEffect builds charge one colour at a time.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour 
{
	// Charge stats:
	public static int maxCharge = 30;
	public static int fullCharge = 15;
	private static int currentCharge;
	private static CColor chargeColor = CColor.None;
	
	// Health data:
	private static int currentHealth = 5;
	public static int maxHealth = 9;
	
	// Blast data:
	private static float blastPower = 1.0f;
	
	// Power stats:
	private static PowerUp	powerUp	= PowerUp.None;
	private static float	powerUpDuration = 40.0f;
	private static float	powerUpTimer;
	
	// Player Animator data:
	public static bool		hasBeenHit;
	
	//-----------------------------------------------------------------------
	// RESET DATA:
	public static void ResetData()
	{
		currentCharge = 0;
		chargeColor = CColor.None;
		
		// Health returns to 5, not to maxHealth (9); maxCharge and maxHealth themselves are not
		// reset.
		currentHealth = 5;
		
		hasBeenHit = false;
		
		blastPower = 1.0f;
		powerUp = PowerUp.None;
		powerUpTimer = 0.0f;
	}
	
	//-----------------------------------------------------------------------
	// CHARGE:
	
	public static void AddEffect(CColor _effect)
	{
		// Example: from 0/None, Red gives Red 1 and Red again gives 2. Blue then resets to 0 and
		// None, and a second Blue starts Blue 1. White accepts any colour, and charge stops at
		// maxCharge (30).
		if(_effect == chargeColor || chargeColor == CColor.White)
		{
			// Max out at maxCharge
			if(currentCharge < maxCharge)
				currentCharge += 1;
		}
		else
		{
			// If charge was started and another color registers, reset the charge:
			if(currentCharge > 0)
			{
				currentCharge = 0;
			}
			else
			{
				chargeColor = _effect;
				currentCharge += 1;
			}
		}
		
		if(currentCharge == 0)
			chargeColor = CColor.None;
	}
	
	
	public static void SetColor(CColor _color)
	{
		chargeColor = _color;
	}
	
	public static CColor GetColor()
	{
		return chargeColor;	
	}
	
	
	public static void SetCharge(int _charge)
	{
		// Unlike AddEffect, no clamp is applied here; setting 0 also clears the colour.
		currentCharge = _charge;
		
		if(_charge == 0)
			SetColor(CColor.None);
	}
	
	public static int GetCharge()
	{
		return currentCharge;	
	}
	
	//-----------------------------------------------------------------------
	// HEALTH:
	
	public static void SetHealth(int _health)
	{
		currentHealth = _health;
	}
	
	public static int GetHealth()
	{
		return currentHealth;	
	}
	
	//-----------------------------------------------------------------------
	// BLAST:
	
	public static void SetBlast(float _blast)
	{
		blastPower = _blast;
		
		// Only the upper bound is clamped; values below 1.0, including negatives, are stored as
		// given.
		if(blastPower > 1.0f)
			blastPower = 1.0f;
	}
	
	public static float GetBlast()
	{
		return blastPower;	
	}
	
	//-----------------------------------------------------------------------
	// POWER UP:
	
	public static PowerUp GetPowerUp()
	{
		return powerUp;
	}
	
	public static void SetPowerUp(PowerUp _power)
	{
		// Each call restarts the timer at powerUpDuration (40), even for the same power-up.
		powerUp = _power;
		
		// Set power duration:
		powerUpTimer = powerUpDuration;
	}
	
	public static void SetPowerUpTime(float _time)
	{
		// This class only stores the timer and does not count it down.
		powerUpTimer = _time;
	}
	
	public static float GetPowerUpTime()
	{
		return powerUpTimer;
	}
}
