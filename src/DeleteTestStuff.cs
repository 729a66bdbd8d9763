/*
 * Destroys its own object at start unless a level was picked in the menu. Otherwise, on its first
 * LateUpdate, it registers the level load and sets the time limit.
 */
using UnityEngine;

public class DeleteTestStuff : MonoBehaviour {

  bool didSet;

  // Use this for initialization
  void Start () {
    if (!Menu_LevelSelect.has_selected_one_level) {
      Destroy(this.gameObject);
    }
  }
  
  void LateUpdate () {
    if (!didSet) {
      didSet = true;

      Menu_LevelSelect.RegisterLevelDidLoad();

      // Level IDs start at 1, so ID 3 reads timeArray[2]; an ID outside that range keeps the
      // current timeAllowed.
      if (Menu_LevelSelect.currentLevelID > 0 && Menu_LevelSelect.currentLevelID <= Motorcycle_Controller.timeArray.Length) {
        Motorcycle_Controller.timeAllowed = Motorcycle_Controller.timeArray[Menu_LevelSelect.currentLevelID-1];
      }
      Motorcycle_Controller.timeLeft = Motorcycle_Controller.timeAllowed;
    }
  }
}
