/*
 * Power-up pickup that acts while the Player stays inside its trigger. It applies the effect
 * chosen by thisPower, spawns a white flash at its grid position, and has the controller return
 * its tile to that section's open list. Then it destroys itself. SetUpSigil must run before any
 * pickup, because every Add method uses the stored controller and position.
 */
using UnityEngine;

public class Sigil_PowerUp : MonoBehaviour
{
  public PowerUp thisPower;
  
  private Sigils_Controller sigilsController;
  
  /// <summary>
  /// Grid position: x maps to world X and y to world Z, with the flash placed at height 0.
  /// </summary>
  public Vector2 xyPosition;

  public bool isActivated = false;

  void Awake()
  {
  }
  
  /// <summary>
  /// The _type argument is not stored; the effect comes only from thisPower.
  /// </summary>
  public void SetUpSigil(CColor _type, Vector2 _xyPosition, Sigils_Controller _controller)
  {
    sigilsController = _controller;
    xyPosition = _xyPosition;
  }
  
  public void OnTriggerStay(Collider other)
  {
    if(other.tag == "Player")
    {
      // A thisPower value outside these four does nothing, and the sigil stays in place.
      if(thisPower == PowerUp.Shield)
      {
        AddShield();
      }
      else if(thisPower == PowerUp.SpreadShot)
      {
        AddSpreadShot();
      }
      else if(thisPower == PowerUp.BeamShot)
      {
        AddBeamShot();
      }
      else if(thisPower == PowerUp.SpiralShot)
      {
        AddSpiralShot();
      }
    }
  }
  
  void AddShield()
  {
    // Health rises by one only below maxHealth, but at full health the flash, tile return and
    // destroy still happen, so the sigil is used up.
    if(PlayerData.GetHealth() < PlayerData.maxHealth)
    {
      PlayerData.SetHealth(PlayerData.GetHealth() + 1);
    }
    GameObject whiteFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_Flash"));
    whiteFlash.transform.position = new Vector3(xyPosition.x, 0f, xyPosition.y);
    sigilsController.RemovePowerUpSigil(xyPosition);
    Destroy(gameObject);
  }
  
  void AddSpreadShot()
  {
    PlayerData.SetPowerUp(PowerUp.SpreadShot);
    GameObject whiteFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_Flash"));
    whiteFlash.transform.position = new Vector3(xyPosition.x, 0f, xyPosition.y);
    sigilsController.RemovePowerUpSigil(xyPosition);
    Destroy(gameObject);
  }
  
  void AddSpiralShot()
  {
    PlayerData.SetPowerUp(PowerUp.SpiralShot);
    GameObject whiteFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_Flash"));
    whiteFlash.transform.position = new Vector3(xyPosition.x, 0f, xyPosition.y);
    sigilsController.RemovePowerUpSigil(xyPosition);
    Destroy(gameObject);
  }
  
  void AddBeamShot()
  {
    PlayerData.SetPowerUp(PowerUp.BeamShot);
    GameObject whiteFlash = (GameObject)Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_Flash"));
    whiteFlash.transform.position = new Vector3(xyPosition.x, 0f, xyPosition.y);
    sigilsController.RemovePowerUpSigil(xyPosition);
    Destroy(gameObject);
  }
}
