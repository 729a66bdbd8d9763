/*
 * Stretches this object's GUITexture over the whole screen once; it does nothing without a
 * GUITexture.
 */
using UnityEngine;

public class Fullscreen : MonoBehaviour {

 	void Start () {
    if (GetComponent<GUITexture>() != null) {
      GetComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
    }
 	}
 	void Update () {
 	}
}
