/*
 * Holds the fixed catalogue of arenas in a static list that any code can read once the component
 * has woken. Awake clears the list and rebuilds it, so each entry's index matches its order of
 * insertion, from 0 for "The Mire" to 9 for "Ring Of Doom". Each entry is a plain Arena_Object
 * record of Resources paths, an ecosystem, an audio track number and flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arena_Database : MonoBehaviour {
	
	/// <summary>
	/// Static, so the list outlives the component and is shared by all instances; every Awake
	/// overwrites it with the same ten entries.
	/// </summary>
	public static List<Arena_Object> ArenaList = new List<Arena_Object> ();
	
	private void Awake () {
		
		// Clearing first stops a second Awake from appending duplicates after the existing
		// entries, which would shift lookups by index.
		ArenaList.Clear ();
		ArenaList.Add (new Arena_Object());
		// Each entry is filled through its index right after Add, so the number used on each line
		// must equal the current count minus one, or a different entry gets written.
		ArenaList[0].title = "The Mire";
		// The bitmap, scenery and preview strings are paths relative to a Resources folder, given
		// without file extensions, in the form Resources.Load accepts.
		ArenaList[0].bitmap = "Bitmaps/ArenaMaps/Arenamap_TheMire";
		ArenaList[0].ecosystem = Ecosystem.Swamp;
		ArenaList[0].hasScenery = true;
		ArenaList[0].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_TheMire";
		ArenaList[0].preview = "Bitmaps/Previews/Preview_TheMire";
		// In the numbering that Audio_AmbienceController.PlayTrack switches on, 3 selects the
		// swamp clip, 2 graveyard, 4 astral, 5 badlands and 6 chaos.
		ArenaList[0].audioTrack = 3;
		ArenaList[0].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[1].title = "Graveyard";
		ArenaList[1].bitmap = "Bitmaps/ArenaMaps/Arenamap_Graveyard";
		ArenaList[1].ecosystem = Ecosystem.Ruins;
		ArenaList[1].hasScenery = true;
		ArenaList[1].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_Graveyard";
		ArenaList[1].preview = "Bitmaps/Previews/Preview_Graveyard";
		ArenaList[1].audioTrack = 2;
		ArenaList[1].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[2].title = "Crossroads";
		ArenaList[2].bitmap = "Bitmaps/ArenaMaps/Arenamap_Crossroads";
		ArenaList[2].ecosystem = Ecosystem.Swamp;
		ArenaList[2].hasScenery = true;
		ArenaList[2].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_Crossroads";
		ArenaList[2].preview = "Bitmaps/Previews/Preview_Crossroads";
		ArenaList[2].audioTrack = 2;
		ArenaList[2].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[3].title = "Colonnade";
		ArenaList[3].bitmap = "Bitmaps/ArenaMaps/Arenamap_Colonnade";
		ArenaList[3].ecosystem = Ecosystem.Ruins;
		ArenaList[3].hasScenery = true;
		ArenaList[3].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_Colonnade";
		ArenaList[3].preview = "Bitmaps/Previews/Preview_Colonnade";
		ArenaList[3].audioTrack = 2;
		ArenaList[3].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[4].title = "Roadside";
		ArenaList[4].bitmap = "Bitmaps/ArenaMaps/Arenamap_Roadside";
		ArenaList[4].ecosystem = Ecosystem.Swamp;
		ArenaList[4].hasScenery = true;
		ArenaList[4].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_Roadside";
		ArenaList[4].preview = "Bitmaps/Previews/Preview_Roadside";
		ArenaList[4].audioTrack = 3;
		ArenaList[4].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[5].title = "Serpentine";
		ArenaList[5].bitmap = "Bitmaps/ArenaMaps/Arenamap_SRoad";
		ArenaList[5].ecosystem = Ecosystem.Swamp;
		ArenaList[5].hasScenery = true;
		ArenaList[5].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_SRoad";
		ArenaList[5].preview = "Bitmaps/Previews/Preview_SRoad";
		ArenaList[5].audioTrack = 3;
		ArenaList[5].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[6].title = "Cliffs";
		ArenaList[6].bitmap = "Bitmaps/ArenaMaps/Arenamap_Cliffs";
		ArenaList[6].ecosystem = Ecosystem.Ruins;
		ArenaList[6].hasScenery = true;
		ArenaList[6].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_Cliffs";
		ArenaList[6].preview = "Bitmaps/Previews/Preview_Cliffs";
		ArenaList[6].audioTrack = 5;
		ArenaList[6].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[7].title = "Parallel";
		ArenaList[7].bitmap = "Bitmaps/ArenaMaps/Arenamap_Causeways";
		ArenaList[7].ecosystem = Ecosystem.Ruins;
		ArenaList[7].hasScenery = true;
		ArenaList[7].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_Causeways";
		ArenaList[7].preview = "Bitmaps/Previews/Preview_Causeways";
		ArenaList[7].audioTrack = 5;
		ArenaList[7].isLocked = false;
		
		ArenaList.Add (new Arena_Object());
		ArenaList[8].title = "Concentric";
		ArenaList[8].bitmap = "Bitmaps/ArenaMaps/Arenamap_Concentric";
		// Chasm is the only non-Swamp, non-Ruins ecosystem in the list. Its enum name ends up in
		// the folder and file names that Arena_Builder builds its prefab paths from.
		ArenaList[8].ecosystem = Ecosystem.Chasm;
		ArenaList[8].hasScenery = true;
		ArenaList[8].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_Concentric";
		ArenaList[8].preview = "Bitmaps/Previews/Preview_Concentric";
		ArenaList[8].audioTrack = 6;
		ArenaList[8].isLocked = false;
		
		
		ArenaList.Add (new Arena_Object());
		ArenaList[9].title = "Ring Of Doom";
		ArenaList[9].bitmap = "Bitmaps/ArenaMaps/Arenamap_RingOfDoom";
		ArenaList[9].ecosystem = Ecosystem.Ruins;
		// Here hasScenery is false even though a scenery path is still filled in, so the flag and
		// the path carry separate information.
		ArenaList[9].hasScenery = false;
		ArenaList[9].scenery = "Prefabs/Scenery/_Backdrops/Backdrop_RingOfDoom";
		ArenaList[9].preview = "Bitmaps/Previews/Preview_RingOfDoom";
		ArenaList[9].audioTrack = 4;
		ArenaList[9].isLocked = false;
	}
	
	private void Update () {
		
	}
}


/// <summary>
/// A field-only record for one arena. hasTerrain and terrain are never assigned in the catalogue
/// above, so they keep their defaults of false and null.
/// </summary>
public class Arena_Object {
	public string title;
	public string bitmap;
	public string preview;
	
	public bool hasScenery;
	public string scenery;
	
	public bool hasTerrain;
	public string terrain;
	
	public Ecosystem ecosystem;
	public bool isLocked;
	
	public int audioTrack;
	
}
