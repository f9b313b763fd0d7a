/*
 * Builds an arena in the scene from a level texture whose pixels each stand for one grid cell, and
 * tears it down again. SetUpArena reads the bitmap twice. The first pass uses the red channel to
 * fill the shared ArenaData tile list, the player spawn and the enemy spawn points. The second
 * pass uses the blue channel to choose a placer method and the green channel to choose the prefab
 * variant. The first pass must finish before the second, because the "standard" tile variants turn
 * themselves by looking up neighbours in ArenaData.tileList. DestroyArena removes the tagged
 * objects and empties those lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arena_Builder : MonoBehaviour {
	
	private int currentArena;
	
	private string arenaString;
	
	/// <summary>
	/// Kept as a field so both passes and the block neighbour checks read the same texture.
	/// </summary>
	private Texture2D levelBitmap;

	/// <summary>
	/// Its enum name goes twice into every prefab path, so Ecosystem.Swamp gives paths like
	/// Prefabs/Scenery/_Swamp/Tile1x1_Swamp_001. It must be set before any placer runs.
	/// </summary>
	private Ecosystem currentEco;
	
	/// <summary>
	/// Loads the bitmap named by _arena, spawns the _scenery backdrop, then runs the two pixel
	/// passes. Pixel (i, j) becomes world position (i, 0, j), so texture x maps to world x and
	/// texture y maps to world z. Calling it again without DestroyArena adds to the existing
	/// ArenaData lists.
	/// </summary>
	public void SetUpArena (string _arena, Ecosystem _ecosystem, Sigils_Controller _sigilsController, string _scenery) {
		arenaString = _arena;
		// The "as" cast gives null when the resource is missing or is not a Texture2D, and the
		// check below catches both cases.
		levelBitmap = Resources.Load(arenaString) as Texture2D;
		
		// Returning here places nothing, not even the backdrop, and leaves ArenaData untouched.
		if (levelBitmap == null)  {
			Debug.LogError("Whoops!  No Bitmap!");
			return;
		}
		
		GameObject background = (GameObject)Instantiate(Resources.Load(_scenery));
		
		// Assigned before the second pass because every placer method builds its prefab path from
		// this field.
		currentEco = _ecosystem;
		
		
		// First pass, red channel only. It records where walkable cells are, so the second pass
		// can query neighbours no matter the order in which it visits cells.
		for (int i = 0; i < levelBitmap.width; i++) {
			for (int j = 0; j < levelBitmap.height; j++) {
				float pixelR = levelBitmap.GetPixel(i, j).r;
				// The channel is matched by exact float equality. A red value that equals none of
				// the five constants is skipped, so that cell records nothing.
				if (pixelR == 1.0f) {	// place 1x1 tile, helpers ok
					ArenaData.tileList.Add(new Vector2(i, j));
					Sigils_Database.AddUseableTile(1, new Vector2(i, j));
				} else if (pixelR == 0.8f) {	// place 2x2 tile
					ArenaData.tileList.Add(new Vector2(i, j));
				} else if (pixelR == 0.6f) {	// place 3x3 tile
					ArenaData.tileList.Add(new Vector2(i, j));
				} else if (pixelR == 0.4f) {	// place player start point
					ArenaData.tileList.Add(new Vector2(i, j));
					// The spawn is placed slightly above the floor at y = 0.05. If several pixels
					// carry this code, the last one scanned wins; the scan runs column by column,
					// i outer and j inner.
					ArenaData.playerSpawn = new Vector3(i, 0.05f, j);
				} else if (pixelR == 0.2f) {	// place enemy spawn point
					// Enemy spawn cells are not added to tileList, so the standard tile rotation
					// checks do not treat them as tiles.
					ArenaData.enemySpawnPoints.Add(new Vector2(i, j));
				} else {
				}
			}
		} // end loop for checking tile colors
		
		// Second pass, blue channel. The blue code is read on its own, apart from the red code, so
		// one pixel can both record a tile above and place a prefab here.
		for (int i = 0; i < levelBitmap.width; i++) {
			for (int j = 0; j < levelBitmap.height; j++) {
				float pixelR = levelBitmap.GetPixel(i, j).r;
				float pixelG = levelBitmap.GetPixel(i, j).g;
				float pixelB = levelBitmap.GetPixel(i, j).b;
				if (pixelB == 1.0f) {	// place 1x1 tile, helpers ok
					place1x1Tile(i, j, pixelR, pixelG, pixelB);
				} else if (pixelB == 0.8f) {	// place 2x2 tile
					place2x2Tile(i, j, pixelR, pixelG, pixelB);
				} else if (pixelB == 0.6f) {	// place 3x3 tile
					place3x3Tile(i, j, pixelR, pixelG, pixelB);
				} else if (pixelB == 0.4f) {	// place scenery
					placeScenery(i, j, pixelR, pixelG, pixelB);
				} else if (pixelB == 0.2f) {	// place block
					// hasBlockX is true when the block has a blue 0.2 neighbour to its left or
					// right, meaning it sits in a horizontal run. Vertical and single blocks stay
					// false, and placeBlocks turns them.
					bool hasBlockX = false;
					// The edge checks keep neighbour lookups inside the texture width. For
					// example, in a 10-pixel-wide map a block at i = 9 only checks i = 8.
					if (i > 0) {
						if (levelBitmap.GetPixel(i-1, j).b == 0.2f) {
							hasBlockX = true;
						}
					}
					if (i < levelBitmap.width - 1) {
						if (levelBitmap.GetPixel(i+1, j).b == 0.2f) {
							hasBlockX = true;
						}
					}
					placeBlocks(i, j, pixelR, pixelG, pixelB, hasBlockX);
				}
			}
		} // end loop for placing all tiles, scenery and blocks
	}
	
	/// <summary>
	/// Instantiates one 1x1 tile prefab at (i, 0, j). Green chooses the variant: 1.0, 0.8, 0.6, 0.4
	/// and 0.2 give suffixes _001 to _005. Any other green value places nothing. The red and blue
	/// arguments are not read here.
	/// </summary>
	private void place1x1Tile(int i, int j, float _r, float _g, float _b) {
		
		// The integer Random.Range excludes its upper bound, so rotNo is 0 to 3 and the tile is
		// turned by 0, 90, 180 or 270 degrees.
		int rotNo = Random.Range(0, 4);
		
		if (_g == 1.0f) {	// place rim
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile1x1_" + currentEco.ToString () + "_001"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.8f) {	// place cache
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile1x1_" + currentEco.ToString () + "_002"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.6f) {	// place deco
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile1x1_" + currentEco.ToString () + "_003"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.4f) {	// place pillar
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile1x1_" + currentEco.ToString () + "_004"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.2f) {	// place standard
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile1x1_" + currentEco.ToString () + "_005"));
			tempTile.transform.position = new Vector3(i, 0, j);
			if(ArenaData.tileList.Contains(new Vector2(i - 1, j))){
				tempTile.transform.Rotate(new Vector3(0, 90, 0));
			}
		} else {	// failsafe
		}		
		return;
	}
	
	
	/// <summary>
	/// Same green-to-suffix mapping as the 1x1 placer, using Tile2x2 prefabs. None of the 2x2
	/// variants gets a random rotation, so only the standard one ever turns.
	/// </summary>
	private void place2x2Tile (int i, int j, float _r, float _g, float _b) {
		
		if (_g == 1.0f) {	// place rim
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile2x2_" + currentEco.ToString () + "_001"));
			tempTile.transform.position = new Vector3(i, 0, j);
		} else if (_g == 0.8f) {	// place cache
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile2x2_" + currentEco.ToString () + "_002"));
			tempTile.transform.position = new Vector3(i, 0, j);
		} else if (_g == 0.6f) {	// place deco
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile2x2_" + currentEco.ToString () + "_003"));
			tempTile.transform.position = new Vector3(i, 0, j);
		} else if (_g == 0.4f) {	// place pillar
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile2x2_" + currentEco.ToString () + "_004"));
			tempTile.transform.position = new Vector3(i, 0, j);
		} else if (_g == 0.2f) {	// place standard
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile2x2_" + currentEco.ToString () + "_005"));
			tempTile.transform.position = new Vector3(i, 0, j);
			// Like the 1x1 case, the standard tile turns when the cell at i - 1 is in tileList.
			if(ArenaData.tileList.Contains(new Vector2(i - 1, j))){
				tempTile.transform.Rotate(new Vector3(0, 90, 0));
			}
		} else {	// failsafe
		}		
		return;
	}
	
	
	/// <summary>
	/// Places Tile3x3 prefabs with the same green mapping and the same random quarter-turn as the
	/// 1x1 placer.
	/// </summary>
	private void place3x3Tile (int i, int j, float _r, float _g, float _b) {
		
		int rotNo = Random.Range(0, 4);
		
		if (_g == 1.0f) {	// place rim
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile3x3_" + currentEco.ToString () + "_001"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.8f) {	// place cache
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile3x3_" + currentEco.ToString () + "_002"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.6f) {	// place deco
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile3x3_" + currentEco.ToString () + "_003"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.4f) {	// place pillar
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile3x3_" + currentEco.ToString () + "_004"));
			tempTile.transform.position = new Vector3(i, 0, j);
			tempTile.transform.Rotate(new Vector3(0, (90 * rotNo), 0));
		} else if (_g == 0.2f) {	// place standard
			GameObject tempTile = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Tile3x3_" + currentEco.ToString () + "_005"));
			tempTile.transform.position = new Vector3(i, 0, j);
			// For 3x3 standard tiles the neighbour test looks two cells to the left, (i - 2, j),
			// instead of one.
			if(ArenaData.tileList.Contains(new Vector2(i - 2, j))){
				tempTile.transform.Rotate(new Vector3(0, 90, 0));
			}
		} else {	// failsafe
		}		
		return;
	}
	
	
	/// <summary>
	/// Places Scenery prefabs chosen by green, the same way as the tile placers. The 0.4 and 0.2
	/// variants also pick one of five numbered sub-prefabs.
	/// </summary>
	private void placeScenery (int i, int j, float _r, float _g, float _b) {
		
		float rotNo = 0f;
		// The float roll splits into quarters: below 0.25 gives 90, below 0.5 gives 180, below
		// 0.75 gives 270, and the rest keeps 0. A roll of 0.6, for example, gives 270 degrees.
		float rotRndm = Random.Range(0f, 1f);
		
		if (rotRndm < 0.25f) {	// rotate
			rotNo = 90;
		} else if  (rotRndm < 0.50f) {
			rotNo = 180;
		} else if  (rotRndm < 0.75f) {
			rotNo = 270;
		}
		
		if (_g == 1.0f) {	// place rim
			GameObject tempScenery = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Scenery_" + currentEco.ToString () + "_001"));
			tempScenery.transform.position = new Vector3(i, 0, j);
			tempScenery.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.8f) {	// place cache
			GameObject tempScenery = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Scenery_" + currentEco.ToString () + "_002"));
			tempScenery.transform.position = new Vector3(i, 0, j);
			tempScenery.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.6f) {	// place deco
			GameObject tempScenery = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Scenery_" + currentEco.ToString () + "_003"));
			tempScenery.transform.position = new Vector3(i, 0, j);
			tempScenery.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.4f) {	// place pillar
			// Integer Random.Range(1, 6) yields 1 to 5, so with subType 3 the path ends in _004_3.
			int subType = Random.Range(1, 6);
			GameObject tempScenery = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Scenery_" + currentEco.ToString () + "_004_" + subType));
			tempScenery.transform.position = new Vector3(i, 0, j);
			tempScenery.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.2f) {	// place standard;
			// The standard scenery variant gets a sub-prefab but no rotation, so rotNo is not used
			// for it.
			int subType = Random.Range(1, 6);
			GameObject tempScenery = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Scenery_" + currentEco.ToString () + "_005_" + subType));
			tempScenery.transform.position = new Vector3(i, 0, j);
		} else {	// failsafe
		}
		return;
	}
	
	
	/// <summary>
	/// Places Block prefabs chosen by green. The 0.4 variant draws a random sub-prefab and
	/// rotation, as in placeScenery. The standard variant instead takes its orientation from
	/// _hasBlockX.
	/// </summary>
	private void placeBlocks(int i, int j, float _r, float _g, float _b, bool _hasBlockX) {
		
		float rotNo = 0f;
		float rotRndm = Random.Range(0f, 1f);
		
		if (rotRndm < 0.25f) {	// rotate
			rotNo = 90;
		} else if  (rotRndm < 0.50f) {
			rotNo = 180;
		} else if  (rotRndm < 0.75f) {
			rotNo = 270;
		}
		
		if (_g == 1.0f) {	// place rim
			GameObject tempBlock = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Block_" + currentEco.ToString () + "_001"));
			tempBlock.transform.position = new Vector3(i, 0, j);
			tempBlock.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.8f) {	// place cache
			GameObject tempBlock = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Block_" + currentEco.ToString () + "_002"));
			tempBlock.transform.position = new Vector3(i, 0, j);
			tempBlock.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.6f) {	// place deco
			GameObject tempBlock = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Block_" + currentEco.ToString () + "_003"));
			tempBlock.transform.position = new Vector3(i, 0, j);
			tempBlock.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.4f) {	// place pillar
			int subType = Random.Range(1, 6);
			GameObject tempBlock = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString() + "/Block_" + currentEco.ToString () + "_004_" + subType));
			tempBlock.transform.position = new Vector3(i, 0, j);
			tempBlock.transform.Rotate(new Vector3(0, rotNo, 0));
		} else if (_g == 0.2f) {	// place standard;
			GameObject tempBlock = (GameObject)Instantiate(Resources.Load ("Prefabs/Scenery/_" + currentEco.ToString () + "/Block_" + currentEco.ToString () + "_005"));
			tempBlock.transform.position = new Vector3(i, 0, j);
			// Blocks without a left or right block neighbour are turned 90 degrees, so blocks in
			// vertical runs line up with each other while horizontal runs keep the prefab
			// rotation.
			if (!_hasBlockX) {
				tempBlock.transform.Rotate(new Vector3(0, 90, 0));
			}
		} else {	// failsafe
		}
		return;
	}
	
	
	/// <summary>
	/// Removes every object tagged "Terrain" or "Block", so this relies on the placed prefabs
	/// carrying those tags. Unity's Destroy takes effect at the end of the frame, so the objects
	/// are still found until then.
	/// </summary>
	public void DestroyArena () {
		GameObject[] tileList = GameObject.FindGameObjectsWithTag("Terrain");
		for(int i = 0; i < tileList.Length; i++) {
			Destroy(tileList[i]);
		}
		GameObject[] blockList = GameObject.FindGameObjectsWithTag("Block");
		for(int i = 0; i < blockList.Length; i++) {
			Destroy(blockList[i]);
		}
		// New empty lists replace the old ones, so any other code holding a reference to the old
		// lists keeps the stale contents. ArenaData.playerSpawn is not reset here.
		ArenaData.tileList = new List<Vector2>();
		ArenaData.enemySpawnPoints = new List<Vector2>();
	}
}
