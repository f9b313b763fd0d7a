/*
 * Registers the nine tiles of a 3x3 block centred on its rounded x/z position, the same way the
 * single-tile starter does, then removes itself.
 */
using UnityEngine;

public class TileStarter_3x3 : MonoBehaviour {
	
	public bool isSigilTile;
	public int section;
	
	void Awake()
	{
		
		// Example: a position of (4.2, 0, 1.7) rounds to centre (4, 2), giving tiles with x from 3
		// to 5 and z from 1 to 3.
		float xPos = Mathf.RoundToInt(transform.position.x);
		float zPos = Mathf.RoundToInt(transform.position.z);
		
		// Center Tile
		Vector2 tileCoord_A = new Vector2(xPos, zPos);
		
		// Top Row Tiles
		Vector2 tileCoord_B1 = new Vector2(xPos-1, zPos);
		Vector2 tileCoord_C1 = new Vector2(xPos-1, zPos-1);
		Vector2 tileCoord_C2 = new Vector2(xPos-1, zPos+1);
		// Middle Row Tiles
		Vector2 tileCoord_D1 = new Vector2(xPos, zPos-1);
		Vector2 tileCoord_D2 = new Vector2(xPos, zPos+1);
		// Bottom Row Tiles
		Vector2 tileCoord_E1 = new Vector2(xPos+1, zPos);
		Vector2 tileCoord_E2 = new Vector2(xPos+1, zPos-1);
		Vector2 tileCoord_E3 = new Vector2(xPos+1, zPos+1);
		
		
		// List.Add does not check for duplicates, so overlapping blocks add the same coordinate
		// more than once; lookups with Contains still work.
		ArenaData.tileList.Add(tileCoord_A);
		ArenaData.tileList.Add(tileCoord_B1);
		ArenaData.tileList.Add(tileCoord_C1);
		ArenaData.tileList.Add(tileCoord_C2);
		ArenaData.tileList.Add(tileCoord_D1);
		ArenaData.tileList.Add(tileCoord_D2);
		ArenaData.tileList.Add(tileCoord_E1);
		ArenaData.tileList.Add(tileCoord_E2);
		ArenaData.tileList.Add(tileCoord_E3);
		
		if(isSigilTile)
		{
			Sigils_Database.AddUseableTile(section, tileCoord_A);
			Sigils_Database.AddUseableTile(section, tileCoord_B1);
			Sigils_Database.AddUseableTile(section, tileCoord_C1);
			Sigils_Database.AddUseableTile(section, tileCoord_C2);
			Sigils_Database.AddUseableTile(section, tileCoord_D1);
			Sigils_Database.AddUseableTile(section, tileCoord_D2);
			Sigils_Database.AddUseableTile(section, tileCoord_E1);
			Sigils_Database.AddUseableTile(section, tileCoord_E2);
			Sigils_Database.AddUseableTile(section, tileCoord_E3);
		}
		
		// Registration happens in Awake, so the tiles are listed as soon as the object is
		// instantiated, before later code reads the list.
		Destroy(gameObject);
	}
}
