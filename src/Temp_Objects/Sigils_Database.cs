/*
 * Static store of tile positions per section, numbered from 1 and stored at index section minus 1.
 * Duplicate tiles are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sigils_Database : MonoBehaviour
{
  public static List<List<Vector2>> useableSections = new List<List<Vector2>>();
  
  public static void ClearSections()
  {
    useableSections = new List<List<Vector2>>();
  }
  
  public static void AddUseableTile(int _section, Vector2 _location)
  {
    // At most one list is added per call, so sections must first appear in order.
    if(useableSections.Count < _section)
    {
      useableSections.Add(new List<Vector2>());
    }
    if(!useableSections[_section-1].Contains(_location))
    {
      useableSections[_section-1].Add(_location);
    }
  }
}
