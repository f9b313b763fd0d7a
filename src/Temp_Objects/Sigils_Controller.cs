/*
 * Spawns sigils on grid tiles grouped into sections. FindUseableTiles takes the section lists from
 * Sigils_Database and creates one empty open-tile list per section, and SetUpSigils fills every
 * tile. Collected or removed sigils return their tile to the open list of the first section
 * containing it. NeedSigilsCheck records the sections whose open share exceeds a ratio, and
 * AddSigilGroup then refills up to three tiles in each. The class also holds the highlighted chain
 * reported by Sigil_Receiver, and clearing that chain resets the player's charge and colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sigils_Controller : MonoBehaviour
{
  private List<List<Vector2>> tileSections = new List<List<Vector2>>();
  private List<List<Vector2>> openTilesBySection = new List<List<Vector2>>();
  private List<Vector2> openTiles = new List<Vector2>();
  
  /// <summary>
  /// Section indices written by NeedSigilsCheck and read by AddSigilGroup.
  /// </summary>
  private List<int> groupsNeedingSigils = new List<int>();

  public bool hasPowerUps = true;

  public List<Sigil_Receiver> highLightedSigils = new List<Sigil_Receiver>();
  private List<CColor> activeColors = new List<CColor>();

  public void SetColors(List<CColor> _theseColors)
  {
    activeColors.Clear();
    // Keeps the caller's list object itself, so later changes the caller makes alter colour picks.
    activeColors = _theseColors;
  }

  public void UnHighLightSigils()
  {
    foreach(Sigil_Receiver sigil in highLightedSigils)
    {
      sigil.DeactivateSelf();
    }
    highLightedSigils.Clear();
    // Breaking the chain resets PlayerData charge to 0 and colour to None.
    PlayerData.SetCharge(0);
    PlayerData.SetColor(CColor.None);
  }

  public void HighLightSigil(Sigil_Receiver _receiver)
  {
    highLightedSigils.Add(_receiver);
    PlayerData.AddEffect(_receiver.sigilType);
  }

  public void RemoveHighLightedSigils()
  {
    foreach(Sigil_Receiver sigil in highLightedSigils)
    {
      // A tile found in several sections goes back only to the first. A tile found in none is not
      // returned, though its object is still destroyed.
      for(int i = 0; i < tileSections.Count; i++)
      {
        if(tileSections[i].Contains(sigil.xyPosition))
        {
          openTilesBySection[i].Add(sigil.xyPosition);
          break;
        }
      }
      Destroy(sigil.gameObject);
    }
    highLightedSigils.Clear();
  }

  /// <summary>
  /// Only tile bookkeeping here; the power-up destroys its own object.
  /// </summary>
  public void RemovePowerUpSigil(Vector2 xyPosition)
  {
    for(int i = 0; i < tileSections.Count; i++)
    {
      if(tileSections[i].Contains(xyPosition))
      {
        openTilesBySection[i].Add(xyPosition);
        break;
      }
    }
  }

  public void RemoveAllSigils()
  {
    RemoveHighLightedSigils();
    
    // Highlighted sigils go first, then every remaining object tagged Item.
    GameObject[] sigils = GameObject.FindGameObjectsWithTag("Item");
    foreach(GameObject sigil in sigils)
    {
      Destroy(sigil);
    }
    
    // Unlike ResetAllSigils, this also empties the database, leaving no sections to respawn from.
    tileSections = new List<List<Vector2>>();
    openTilesBySection = new List<List<Vector2>>();
    Sigils_Database.ClearSections();
  }
  
  public void ResetAllSigils()
  {
    RemoveHighLightedSigils();

    GameObject[] sigils = GameObject.FindGameObjectsWithTag("Item");
    foreach(GameObject sigil in sigils)
    {
      Destroy(sigil);
    }

    tileSections = new List<List<Vector2>>();
    openTilesBySection = new List<List<Vector2>>();
    FindUseableTiles();
    SetUpSigils();
  }
  
  public void FindUseableTiles()
  {
    // Lists are references, so this shares the database's list object rather than copying it. The
    // open lists start empty because SetUpSigils occupies every tile.
    tileSections = Sigils_Database.useableSections;
    for(int i = 0; i < tileSections.Count; i++)
    {
      openTilesBySection.Add(new List<Vector2>());
    }
  }
  
  // Check the amount of open tiles currently remaining.
  public bool NeedSigilsCheck(float _ratio)
  {
    bool getCheck = false;
    List<int> foundValues = new List<int>();
    
    for(int i = 0; i < tileSections.Count; i++)
    {
      // Example: 10 tiles with 4 open give 0.4, so with _ratio 0.3 the section is listed. An empty
      // section gives 0/0, which is NaN, so it is never listed.
      float totalTiles = tileSections[i].Count;
      float openTiles = openTilesBySection[i].Count;
      float currentRatio = openTiles/totalTiles;
      
      if(currentRatio > _ratio)
      {
        foundValues.Add(i);
        getCheck = true;
      }
    }
    
    // Replaced on every call, even when no section qualifies.
    groupsNeedingSigils = foundValues; 
    
    return getCheck;
  }
  
  public void AddSigilGroup()
  {
    for(int i = 0; i < groupsNeedingSigils.Count; i++)
    {
      // At most three tiles per section per call, fewer if the open list runs out.
      for(int j = 0; j < 3 && openTilesBySection[groupsNeedingSigils[i]].Count > 0; j++)
      {
        int sectionID = groupsNeedingSigils[i];
        int emergencyIter = 0;
        int itemIndex = 0;
        // Rerolls until the tile is at least 3 units from the player in the X-Z plane. After 100
        // tries it keeps the last pick even if it is close.
        do
        {
          itemIndex = Random.Range(0, openTilesBySection[sectionID].Count);
          emergencyIter++;
        }
        // Make it so sigils don't spawn way too close to the player.
        while(Vector2.Distance(openTilesBySection[sectionID][itemIndex], new Vector2(Player_Controller.playerPosition.x, Player_Controller.playerPosition.z)) < 3 
          && emergencyIter < 100);
        
        AddLoneSigil(openTilesBySection[sectionID][itemIndex], true);
        // The tile leaves the open list even when AddLoneSigil spawns nothing.
        openTilesBySection[sectionID].RemoveAt(itemIndex);
      }
      
    }
  }
  
  private void AddLoneSigil(Vector2 _location, bool _hasFlash)
  {
    // Rolls of 0.994 and above, about 0.6%, become power-ups. With hasPowerUps off the roll is
    // forced to 0, so the tile always gets a coloured sigil.
    float diceRoll = Random.value;
    if(!hasPowerUps)
    {
      diceRoll = 0f;
    }
    
    if(diceRoll < 0.994f)
    {
      CColor tempColor = CColor.None;
      float randColor = Random.value;
      // Splits [0,1] into equal slices per colour. Example with three colours: the interval is
      // 0.333, and randColor 0.5 fails the first bound of 0.333 and passes the second of 0.667, so
      // the second colour is chosen. With no colours the loop never runs and tempColor stays None.
      float interval = 1f/activeColors.Count;
      for(int i = 0; i < activeColors.Count; i++)
      {
        if(randColor <= interval+(interval*i))
        {
          tempColor = activeColors[i];
          break;
        }
      }
      
      // A None or White pick spawns nothing.
      if(tempColor != CColor.None && tempColor != CColor.White)
      {
        // The prefab path is built from the colour's enum name, so a prefab must exist under that
        // name.
        GameObject currentItem = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_"+tempColor.ToString()));
        currentItem.transform.position = new Vector3(_location.x, 0f, _location.y);
        Sigil_Receiver receive = currentItem.GetComponent<Sigil_Receiver>();
        receive.SetUpSigil(tempColor, new Vector2(_location.x, _location.y), 
          transform.GetComponent<Sigils_Controller>());
          
        // Flashes mark refills only; initial setup passes false.
        if(_hasFlash)
        {
          GameObject currentFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_"+tempColor.ToString()+"_Flash"));
          currentFlash.transform.position = new Vector3(_location.x, 0f, _location.y);
        }
      }
    }
    else
    {
      AddPowerUp(_location, _hasFlash);
    }
  }
  
  public void SetUpSigils()
  {
    foreach(List<Vector2> sectionList in tileSections)
    {
      foreach(Vector2 tile in sectionList)
      {
        // Fills every tile, and the open lists remain untouched.
        AddLoneSigil(tile, false);
      }
    }
  }

  void AddPowerUp(Vector2 _location, bool _hasFlash)
  {
    float diceRoll = Random.value;
    
    // Four equal quarters: up to 0.25 gives Shield, up to 0.5 BeamShot, up to 0.75 SpiralShot, and
    // the rest SpreadShot.
    if(diceRoll <= 0.25f)
    {
      GameObject currentItem = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_Shield"));
      currentItem.transform.position = new Vector3(_location.x, 0f, _location.y);
      Sigil_PowerUp powerUp = currentItem.GetComponent<Sigil_PowerUp>();
      powerUp.SetUpSigil(CColor.White, new Vector2(_location.x, _location.y), 
          transform.GetComponent<Sigils_Controller>());

      if(_hasFlash)
      {
        GameObject currentFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_Shield_Flash"));
        currentFlash.transform.position = new Vector3(_location.x, 0f, _location.y);
      }
    }
    else if(diceRoll <= 0.5f)
    {
      GameObject currentItem = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_BeamShot"));
      currentItem.transform.position = new Vector3(_location.x, 0f, _location.y);
      Sigil_PowerUp powerUp = currentItem.GetComponent<Sigil_PowerUp>();
      powerUp.SetUpSigil(CColor.White, new Vector2(_location.x, _location.y), 
          transform.GetComponent<Sigils_Controller>());

      if(_hasFlash)
      {
        GameObject currentFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_BeamShot_Flash"));
        currentFlash.transform.position = new Vector3(_location.x, 0f, _location.y);
      }
    }
    else if(diceRoll <= 0.75f)
    {
      GameObject currentItem = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_SpiralShot"));
      currentItem.transform.position = new Vector3(_location.x, 0f, _location.y);
      Sigil_PowerUp powerUp = currentItem.GetComponent<Sigil_PowerUp>();
      powerUp.SetUpSigil(CColor.White, new Vector2(_location.x, _location.y), 
          transform.GetComponent<Sigils_Controller>());

      if(_hasFlash)
      {
        GameObject currentFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_SpiralShot_Flash"));
        currentFlash.transform.position = new Vector3(_location.x, 0f, _location.y);
      }
    }
    else
    {
      GameObject currentItem = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_SpreadShot"));
      currentItem.transform.position = new Vector3(_location.x, 0f, _location.y);
      Sigil_PowerUp powerUp = currentItem.GetComponent<Sigil_PowerUp>();
      powerUp.SetUpSigil(CColor.White, new Vector2(_location.x, _location.y), 
          transform.GetComponent<Sigils_Controller>());

      if(_hasFlash)
      {
        GameObject currentFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_SpreadShot_Flash"));
        currentFlash.transform.position = new Vector3(_location.x, 0f, _location.y);
      }
    }
  }
}
