/*
 * Builds a static table of ten level definitions when the component wakes. Awake empties the
 * shared list, then appends one Level_Object per level and fills in its fields by index. Each
 * entry gets scenery and meta prefab path lists, a story section, active colors, an audio track, a
 * music position and a power-up flag. Fields not set here keep the defaults declared in
 * Level_Object, and the table is empty until some instance has run Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level_Database : MonoBehaviour
{
	/// <summary>
	/// Static, so the list outlives this component and is shared by every instance; index n
	/// describes level n+1, matching the Level_0NN prefab names.
	/// </summary>
	public static List<Level_Object> LevelList = new List<Level_Object>();

	void Awake()
	{
		// Clearing first matters because the static list survives scene reloads: without it a
		// second Awake would append ten more entries while the [0]..[9] writes below overwrote the
		// old ones, leaving the new entries with null path lists.
		LevelList.Clear();
		// Each block adds one entry and then writes through the index it just created, so the
		// blocks must stay in order and start from an empty list.
		LevelList.Add(new Level_Object());
		LevelList[0].sceneryObjects = new List<string>();
		LevelList[0].sceneryObjects.Add("Prefabs/Levels/Level_001_Scenery");
		LevelList[0].metaObjects = new List<string>();
		LevelList[0].metaObjects.Add("Prefabs/Levels/Level_001_Meta");
		LevelList[0].hasStory = true;
		LevelList[0].storySection = 0;
		// Colors accumulate across levels: level 1 uses Blue only, level 2 adds Red, levels 3 and
		// 4 add Green, and levels 5 to 10 add Purple.
		LevelList[0].ActiveColors = new List<CColor>{CColor.Blue};
		// Several levels share an audio track and differ only in musicPosition.
		LevelList[0].audioTrack = 1;
		LevelList[0].musicPosition = 0;
		// Power-ups are off for the first two levels and on for all later ones, overriding the
		// Level_Object default of true.
		LevelList[0].hasPowerUps = false;

		LevelList.Add(new Level_Object());
		LevelList[1].sceneryObjects = new List<string>();
		LevelList[1].sceneryObjects.Add("Prefabs/Levels/Level_002_Scenery");
		LevelList[1].metaObjects = new List<string>();
		// A level may list several meta prefabs; this one has three, while the first and the last
		// three levels have one each.
		LevelList[1].metaObjects.Add("Prefabs/Levels/Level_002_Meta_01");
		LevelList[1].metaObjects.Add("Prefabs/Levels/Level_002_Meta_02");
		LevelList[1].metaObjects.Add("Prefabs/Levels/Level_002_Meta_03");
		LevelList[1].hasStory = true;
		LevelList[1].storySection = 1;
		LevelList[1].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red};
		LevelList[1].audioTrack = 2;
		LevelList[1].musicPosition = 78;
		LevelList[1].hasPowerUps = false;
		
		LevelList.Add(new Level_Object());
		LevelList[2].sceneryObjects = new List<string>();
		LevelList[2].sceneryObjects.Add("Prefabs/Levels/Level_003_Scenery");
		LevelList[2].metaObjects = new List<string>();
		LevelList[2].metaObjects.Add("Prefabs/Levels/Level_003_Meta_01");
		LevelList[2].metaObjects.Add("Prefabs/Levels/Level_003_Meta_02");
		LevelList[2].metaObjects.Add("Prefabs/Levels/Level_003_Meta_03");
		LevelList[2].hasStory = true;
		LevelList[2].storySection = 2;
		LevelList[2].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green};
		LevelList[2].audioTrack = 3;
		LevelList[2].musicPosition = 0;
		LevelList[2].hasPowerUps = true;
		
		LevelList.Add(new Level_Object());
		LevelList[3].sceneryObjects = new List<string>();
		LevelList[3].sceneryObjects.Add("Prefabs/Levels/Level_004_Scenery");
		LevelList[3].metaObjects = new List<string>();
		LevelList[3].metaObjects.Add("Prefabs/Levels/Level_004_Meta_01");
		LevelList[3].metaObjects.Add("Prefabs/Levels/Level_004_Meta_02");
		LevelList[3].metaObjects.Add("Prefabs/Levels/Level_004_Meta_03");
		LevelList[3].metaObjects.Add("Prefabs/Levels/Level_004_Meta_04");
		LevelList[3].hasStory = true;
		LevelList[3].storySection = 3;
		LevelList[3].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green};
		LevelList[3].audioTrack = 3;
		// Levels 3 and 4 share track 3; level 4 begins it at 78 where level 3 begins at 0.
		LevelList[3].musicPosition = 78;
		LevelList[3].hasPowerUps = true;
		
		LevelList.Add(new Level_Object());
		LevelList[4].sceneryObjects = new List<string>();
		LevelList[4].sceneryObjects.Add("Prefabs/Levels/Level_005_Scenery");
		LevelList[4].metaObjects = new List<string>();
		LevelList[4].metaObjects.Add("Prefabs/Levels/Level_005_Meta_01");
		LevelList[4].metaObjects.Add("Prefabs/Levels/Level_005_Meta_02");
		LevelList[4].metaObjects.Add("Prefabs/Levels/Level_005_Meta_03");
		LevelList[4].metaObjects.Add("Prefabs/Levels/Level_005_Meta_04");
		LevelList[4].metaObjects.Add("Prefabs/Levels/Level_005_Meta_05");
		LevelList[4].metaObjects.Add("Prefabs/Levels/Level_005_Meta_06");
		LevelList[4].hasStory = true;
		LevelList[4].storySection = 4;
		LevelList[4].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green, CColor.Purple};
		LevelList[4].audioTrack = 4;
		LevelList[4].musicPosition = 140;
		LevelList[4].hasPowerUps = true;
		
		LevelList.Add(new Level_Object());
		LevelList[5].sceneryObjects = new List<string>();
		LevelList[5].sceneryObjects.Add("Prefabs/Levels/Level_006_Scenery");
		LevelList[5].metaObjects = new List<string>();
		LevelList[5].metaObjects.Add("Prefabs/Levels/Level_006_Meta_01");
		LevelList[5].metaObjects.Add("Prefabs/Levels/Level_006_Meta_02");
		LevelList[5].metaObjects.Add("Prefabs/Levels/Level_006_Meta_03");
		LevelList[5].metaObjects.Add("Prefabs/Levels/Level_006_Meta_04");
		LevelList[5].metaObjects.Add("Prefabs/Levels/Level_006_Meta_05");
		LevelList[5].hasStory = true;
		LevelList[5].storySection = 5;
		LevelList[5].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green, CColor.Purple};
		LevelList[5].audioTrack = 5;
		LevelList[5].musicPosition = 0;
		LevelList[5].hasPowerUps = true;
		
		LevelList.Add(new Level_Object());
		LevelList[6].sceneryObjects = new List<string>();
		LevelList[6].sceneryObjects.Add("Prefabs/Levels/Level_007_Scenery");
		LevelList[6].metaObjects = new List<string>();
		LevelList[6].metaObjects.Add("Prefabs/Levels/Level_007_Meta_01");
		LevelList[6].metaObjects.Add("Prefabs/Levels/Level_007_Meta_02");
		LevelList[6].metaObjects.Add("Prefabs/Levels/Level_007_Meta_03");
		LevelList[6].hasStory = true;
		LevelList[6].storySection = 6;
		LevelList[6].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green, CColor.Purple};
		// Levels 6 and 7 share track 5, starting at 0 and 78.
		LevelList[6].audioTrack = 5;
		LevelList[6].musicPosition = 78;
		LevelList[6].hasPowerUps = true;
		
		LevelList.Add(new Level_Object());
		LevelList[7].sceneryObjects = new List<string>();
		LevelList[7].sceneryObjects.Add("Prefabs/Levels/Level_008_Scenery");
		LevelList[7].metaObjects = new List<string>();
		LevelList[7].metaObjects.Add("Prefabs/Levels/Level_008_Meta");
		LevelList[7].hasStory = true;
		LevelList[7].storySection = 7;
		LevelList[7].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green, CColor.Purple};
		// Track 6 is shared by the last three levels, which start it at 0, 78 and 140 in turn.
		LevelList[7].audioTrack = 6;
		LevelList[7].musicPosition = 0;
		LevelList[7].hasPowerUps = true;
		
		LevelList.Add(new Level_Object());
		LevelList[8].sceneryObjects = new List<string>();
		LevelList[8].sceneryObjects.Add("Prefabs/Levels/Level_009_Scenery");
		LevelList[8].metaObjects = new List<string>();
		LevelList[8].metaObjects.Add("Prefabs/Levels/Level_009_Meta");
		LevelList[8].hasStory = true;
		LevelList[8].storySection = 8;
		LevelList[8].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green, CColor.Purple};
		LevelList[8].audioTrack = 6;
		LevelList[8].musicPosition = 78;
		LevelList[8].hasPowerUps = true;
		
		LevelList.Add(new Level_Object());
		LevelList[9].sceneryObjects = new List<string>();
		LevelList[9].sceneryObjects.Add("Prefabs/Levels/Level_010_Scenery");
		LevelList[9].metaObjects = new List<string>();
		LevelList[9].metaObjects.Add("Prefabs/Levels/Level_010_Meta");
		LevelList[9].hasStory = true;
		// storySection equals the entry's index in this table in every entry, from 0 to 9.
		LevelList[9].storySection = 9;
		LevelList[9].ActiveColors = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green, CColor.Purple};
		LevelList[9].audioTrack = 6;
		LevelList[9].musicPosition = 140;
		LevelList[9].hasPowerUps = true;
	}
}
