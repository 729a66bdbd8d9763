using UnityEngine;

public class CopyCat : MonoBehaviour {
 
  public Transform target;
  
 
  	// Use this for initialization
  	void Start () {
  		
  	}
  	
  	// Update is called once per frame
  	void Update () {
    // Only the world rotation is copied; position is left alone. Without a target nothing changes.
    if (target) {
      transform.rotation = target.transform.rotation;
    }
  	}
}
