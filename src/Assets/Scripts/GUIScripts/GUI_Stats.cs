/*
 * Holds shared default pixel sizes for menus and the HUD as static fields, so they can be read
 * without an instance.
 */
using UnityEngine;

public class GUI_Stats : MonoBehaviour 
{
    public static int DefaultMenuWidth = 380;
    public static int DefaultMenuHeight = 450;
    
    public static int DefaultHudHeight = 65;
    public static int DefaultHudMiddle = 26;
    public static int DefaultHudMargin = 15;
    public static int DefaultHudSpacing = 55;	
}
