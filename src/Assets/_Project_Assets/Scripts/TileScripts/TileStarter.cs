/*
 * On creation, rounds its x/z position to a tile coordinate, adds it to ArenaData.tileList,
 * optionally registers it as a sigil tile, then destroys itself.
 */
using UnityEngine;

public class TileStarter : MonoBehaviour {
	
	public bool isSigilTile;
	public int section;
	
	void Awake()
	{
		float xPos = Mathf.RoundToInt(transform.position.x);
		float zPos = Mathf.RoundToInt(transform.position.z);
		
		Vector2 tileCoord = new Vector2(xPos, zPos);
		
		ArenaData.tileList.Add(tileCoord);
		
		if(isSigilTile)
			Sigils_Database.AddUseableTile(section, tileCoord);
		
		Destroy(gameObject);
	}
}
