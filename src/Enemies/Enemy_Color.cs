/*
 * Holds an enemy's color, read by spiral and splash attacks for color matching.
 */
using UnityEngine;

public class Enemy_Color : MonoBehaviour {
	public CColor thisColor = CColor.None;
		
	public CColor GetColor(){
		return thisColor;
	}
	
	public void SetColor(CColor _color){
		thisColor = _color;
	}
}
