/*
 * Scrolls the renderer's main texture sideways by ScrollSpeed units per second.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {
   float offset=0;
   
   public float ScrollSpeed = 0.5f;
   
   void Update () {

	   offset+=Time.deltaTime*ScrollSpeed;
   
   renderer.material.mainTextureOffset = new Vector2(offset,0);
   
   }
}
