/*
 * Shows a staff glow that matches the current charge and colour, reading PlayerData every frame.
 * Full charge selects the white material. Otherwise Red, Blue, Green and Purple each pick one of
 * four materials by charge, and any other colour hides the renderer.
 */
using UnityEngine;

public class Player_StaffGlow : MonoBehaviour {
	
	public Material blue1;
	public Material blue2;
	public Material blue3;
	public Material blue4;
	public Material green1;
	public Material green2;
	public Material green3;
	public Material green4;
	public Material red1;
	public Material red2;
	public Material red3;
	public Material red4;
	public Material purple1;
	public Material purple2;
	public Material purple3;
	public Material purple4;
	
	public Material white;
	
	private Renderer thisRenderer;
	
	void Awake () {
		thisRenderer = renderer;
	}
	
	void Update () {
		
		CColor bulletColor = PlayerData.GetColor();
		int charge = PlayerData.GetCharge();
		
		// Full charge is tested before colour, so the glow turns white whatever colour is held.
		if(charge >= PlayerData.fullCharge)
		{
			thisRenderer.enabled = true;
			thisRenderer.sharedMaterial = white;
		}
		else if(bulletColor == CColor.Red)
		{
			// Charge 1 hides the glow, matching the unlaunched dud fired at that charge. The
			// thresholds 2, 4 and 9 follow the bullet tiers in Player_Controller, but the fourth
			// material covers every charge above 9 below full charge. For example, a Red charge of
			// 7 shows red3.
			if(charge == 1)
			{
				thisRenderer.enabled = false;
			}
			else if(charge == 2)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = red1;
			}
			else if(charge <= 4)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = red2;
			}
			else if(charge <= 9)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = red3;
			}
			else
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = red4;
			}
		}
		else if(bulletColor == CColor.Blue)
		{
			if(charge == 1)
			{
				thisRenderer.enabled = false;
			}
			else if(charge == 2)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = blue1;
			}
			else if(charge <= 4)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = blue2;
			}
			else if(charge <= 9)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = blue3;
			}
			else
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = blue4;
			}
		}
		else if(bulletColor == CColor.Green)
		{
			if(charge == 1)
			{
				thisRenderer.enabled = false;
			}
			else if(charge == 2)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = green1;
			}
			else if(charge <= 4)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = green2;
			}
			else if(charge <= 9)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = green3;
			}
			else
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = green4;
			}
		}
		else if(bulletColor == CColor.Purple)
		{
			if(charge == 1)
			{
				thisRenderer.enabled = false;
			}
			else if(charge == 2)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = purple1;
			}
			else if(charge <= 4)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = purple2;
			}
			else if(charge <= 9)
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = purple3;
			}
			else
			{
				thisRenderer.enabled = true;
				thisRenderer.sharedMaterial = purple4;
			}
		}
		else
		{
			// Colours outside the four handled ones hide the glow entirely.
			thisRenderer.enabled = false;
		}
	}
}
