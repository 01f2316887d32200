/*
 * Switches the security camera objects on while the monster keeps flagging their zones, and keeps
 * each one on for 5 physics steps after its last flag. Nothing changes in the first 2 seconds or
 * while the player's z is 6 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cameras : MonoBehaviour {
  public Transform player;
  public GlobalVariables globalVariables;
  public GameObject[] cameraObj;

  [SerializeField]
  private GameObject cameras;

  private int[] camerasUpdateTimes = new int[5];
  private float time;

  void Update() {
    // The timer stops near 5; only the 2-second threshold is used.
    if (time < 5) {
      time += Time.deltaTime;
    }
  }

  void FixedUpdate() {
    if (time > 2 && player.position.z < 6) {
      for (int i = 0; i < 5; i++) {
        // A flag sets the counter to 5 and it drops by one per step, so the camera stays on for 5
        // steps before it switches off.
        if (globalVariables.needCameraUpdate[i] || camerasUpdateTimes[i] > 0) {
          if (globalVariables.needCameraUpdate[i])
            camerasUpdateTimes[i] = 5;
          cameraObj[i].SetActive(true);
          globalVariables.needCameraUpdate[i] = false;
          camerasUpdateTimes[i]--;
        } else {
          cameraObj[i].SetActive(false);
        }
      }
    }
  }
}
