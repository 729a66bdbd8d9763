/*
 * Each fire registers with MeshRadar and with the static fireList when it starts, and clearList
 * destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fire : MonoBehaviour {

  public static List<Fire> fireList = new List<Fire>();

	// Use this for initialization
	void Start () {
    MeshRadar.registerTarget(gameObject, false);
    fireList.Add(this);

   }
	
	// Update is called once per frame
	void Update () {
	}

  public static void clearList () {
    // Skips entries whose objects are already gone, then swaps in a fresh list.
    for (int ii = fireList.Count -1 ; ii >= 0 ; ii --) {
      if (fireList[ii] != null) {
        Destroy(fireList[ii].gameObject);
      }
    } 
    fireList = new List<Fire>();
  }

}
