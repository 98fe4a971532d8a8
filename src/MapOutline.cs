/*
 * Outline variant that, lacking an effect, uses the OutlineEffect on the MapCamera-tagged object
 * at Awake, warning if that object is absent.
 */
using UnityEngine;

public class MapOutline : Outline {

  private void Awake()
  {
    if (outlineEffect == null)
    {
        var mapCamera = GameObject.FindWithTag("MapCamera");
        if (mapCamera != null)
        {
          outlineEffect = mapCamera.GetComponent<OutlineEffect>();
        }
        else
        {
            Debug.LogWarning(" No MapCamera tag found.");
        }
    }
    
    
  }
    private void OnEnable()
    {
        
    }
}
