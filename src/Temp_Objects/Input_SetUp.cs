/*
 * Registers seven named actions with cInput, each given two key names, such as W and UpArrow for
 * Up.
 */
using UnityEngine;

public class Input_SetUp : MonoBehaviour
{
	
	public void SetUpInput()
  {
    cInput.SetKey("Up", "W", "UpArrow");
    cInput.SetKey("Down", "S", "DownArrow");
    cInput.SetKey("Left", "A", "LeftArrow");
    cInput.SetKey("Right", "D", "RightArrow");
    
    cInput.SetKey("Attack", "Mouse0", "Space");
    cInput.SetKey("Special", "Mouse1", "B");
    
    cInput.SetKey("Pause", "Escape", "P");
  }
}
