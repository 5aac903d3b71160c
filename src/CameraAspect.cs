/*
 * Letterboxes or pillarboxes the camera so its viewport keeps targetaspect, using the window ratio
 * read once in Start and reapplied every frame.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour {

    public float targetaspect = 16.0f / 9.0f;
    private float windowaspect;
    private float scaleheight;
    private Camera myCam;

    void Start() {
        windowaspect = (float)Screen.width / Screen.height;
        scaleheight = windowaspect / targetaspect;
        myCam = GetComponent<Camera>();
    }
    
    void  Update () {
    // Example: a 4:3 window gives scaleheight 0.75, so the viewport is full width, 0.75 high and
    // centered at y 0.125.
    if (scaleheight < 1.0f)  {
           Rect rect = myCam.rect;

           rect.width = 1.0f;
           rect.height = scaleheight;
           rect.x = 0;
           rect.y = (1.0f - scaleheight) / 2.0f;

           myCam.rect = rect;
       } else  {
           // Wider windows get side bars instead: a ratio of 2.333 gives scaleheight 1.3125 and a
           // width of about 0.762.
           float scalewidth = 1.0f / scaleheight;

           Rect rect = myCam.rect;

           rect.width = scalewidth;
           rect.height = 1.0f;
           rect.x = (1.0f - scalewidth) / 2.0f;
           rect.y = 0;

           myCam.rect = rect;
       }
   }
}
