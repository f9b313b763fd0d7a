/*
 * Holds the globally shared active color list and active level count behind static accessors.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level_Stats_X {
	public static List<CColor> ActiveColors = new List<CColor>();
	public static int activeLevels = 1;

	public static List<CColor> GetActiveColors()
	{
		return ActiveColors;
	}

	public static void SetActiveColors(List<CColor> _list)
	{
		// Copies the given list, so later changes to the caller's list do not reach ActiveColors.
		ActiveColors = new List<CColor>(_list);
	}

	public static void ClearActiveColors()
	{
		ActiveColors = new List<CColor>();
	}

	public static int GetActiveLevels()
	{
		return activeLevels;
	}

	public static void SetActiveLevels(int _levels)
	{
		activeLevels = _levels;
	}
}
