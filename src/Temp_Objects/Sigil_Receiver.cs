/*
 * Coloured sigil that lights up when the player walks onto it. Awake caches the MediumMesh and
 * BrightMesh renderers, shows the dim one and finds the GameController object. On the first Player
 * entry it reports itself through SendMessage and swaps to the bright mesh. DeactivateSelf
 * restores the dim mesh and re-arms it.
 */
using UnityEngine;

public class Sigil_Receiver : MonoBehaviour
{
  private GameObject gameController;
  
  public CColor sigilType = CColor.None;
  
  private Renderer medRenderer;
  private Renderer brightRenderer;
  
  public Vector2 xyPosition;

  public bool isActivated = false;

  void Awake()
  {
    medRenderer = transform.Find("MediumMesh").GetComponent<Renderer>();
    medRenderer.enabled = true;
    
    brightRenderer = transform.Find("BrightMesh").GetComponent<Renderer>();
    brightRenderer.enabled = false;
    
    gameController = GameObject.Find("GameController");
  }
  
  public void SetUpSigil(CColor _type, Vector2 _xyPosition, Sigils_Controller _controller)
  {
    brightRenderer.enabled = false;
    medRenderer.enabled = true;
    sigilType = _type;
    xyPosition = _xyPosition;
  }
  
  public void DeactivateSelf()
  {
    brightRenderer.enabled = false;
    medRenderer.enabled = true;
    isActivated = false;
  }
  
  void OnTriggerEnter(Collider other)
  {
    if(other.tag == "Player")
    {
      // An already lit sigil ignores repeat entries until DeactivateSelf clears the flag.
      if(isActivated == true)
      {
        return;
      }
      
      // On a colour mismatch with the player, the existing highlighted chain is cleared before
      // this sigil is added.
      if(sigilType != PlayerData.GetColor())
      {
        isActivated = true;
        gameController.SendMessage("UnHighLightSigils");
        gameController.SendMessage("HighLightSigil", gameObject.GetComponent<Sigil_Receiver>());
      }
      else
      {
        isActivated = true;
        gameController.SendMessage("HighLightSigil", gameObject.GetComponent<Sigil_Receiver>());
      }
      
      brightRenderer.enabled = true;
      medRenderer.enabled = false;
    }
  }
}
