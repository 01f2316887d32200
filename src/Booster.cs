/*
 * Places a booster pickup on a Shelf and follows that shelf each frame. While the shelf is open,
 * the booster claims globalVariables.getObject when the camera is within 6 units, facing it within
 * about 18 degrees, and has a clear line to it. objectDistance 0 marks the booster as reachable
 * and 100 as not. Activate applies the booster's effect, frees the shelf, adds 1000 points and
 * destroys the booster.
 */
using UnityEngine;

public class Booster : MonoBehaviour {

  public TypeOfBooster typeOfBooster;
  public PlayerCamera playerCamera;
  public Transform playerTr;
  public GlobalVariables globalVariables;
  public Shelf place;

  private Transform tr;
  private const float MAX_DISTANCE = 6f;

  void Start() {
    tr = GetComponent<Transform>();
  }

  void Update() {
    // place stays null until BoostersGenerator assigns a shelf and is cleared again in Activate.
    if (place == null) {
      return;
    }
    tr.position = place.transform.position;
    if (place.isOpen) {     // if shelf with booster is opened
      // looks for a chance to take a booster by clicking on it
      float allowedAngleCos = 0.95f;
      float directionRange = 1f;
      float xDirection = tr.position.x - playerCamera.transform.position.x;
      float yDirection = tr.position.y - playerCamera.transform.position.y;
      float zDirection = tr.position.z - playerCamera.transform.position.z;
      // range holds the squared distance, compared below with MAX_DISTANCE squared, which is 36.
      float range = xDirection * xDirection + yDirection * yDirection + zDirection * zDirection;
      int layer = 1 << 3 | 1 << 0;
      bool checkHit;
      float angleCos;

      if (range != 0) {
        // Camera forward is a unit vector, so dividing the dot product by the distance gives the
        // cosine; 0.95 allows about 18 degrees off-centre.
        angleCos = (playerCamera.transform.forward.x * xDirection +
            playerCamera.transform.forward.y * yDirection +
            playerCamera.transform.forward.z * zDirection) / Mathf.Sqrt(range);
      } else {
        // At zero distance the booster is treated as straight ahead, which also avoids dividing by
        // zero.
        angleCos = 1f;
      }

      // The selected booster rechecks itself each frame and keeps getObject even when out of
      // reach; any other booster claims it only when every condition holds, and only then does it
      // pay for a linecast.
      if (globalVariables.getObject == tr.gameObject) {
        checkHit = !Physics.Linecast(playerCamera.transform.position, tr.position, layer);
        if (range < MAX_DISTANCE * MAX_DISTANCE && checkHit && angleCos <= directionRange && angleCos >= allowedAngleCos) {
          globalVariables.objectDistance = 0;
        } else {
          globalVariables.objectDistance = 100;
        }
      } else {
        if (range < MAX_DISTANCE * MAX_DISTANCE && angleCos <= directionRange && angleCos >= allowedAngleCos) {
          checkHit = !Physics.Linecast(playerCamera.transform.position, tr.position, layer);
          if (checkHit) {
            globalVariables.getObject = tr.gameObject;
            globalVariables.objectDistance = 0;
          }
        }
      }
    } else {
      // When its shelf closes, the selected booster marks itself unreachable.
      if (globalVariables.getObject == tr.gameObject) {
        globalVariables.objectDistance = 100;
      }
    }
  }

  public void Activate() {
    if (typeOfBooster == TypeOfBooster.CHOCOLATE) {
      // Chocolate lowers fear by 0.2, with a floor of 0; tracker restarts the monster highlight
      // window; transformator hides the player from the monster for 10 seconds.
      globalVariables.fear = Mathf.Max(0, globalVariables.fear - 0.2f);
    }
    if (typeOfBooster == TypeOfBooster.TRACKER) {
      globalVariables.trackerActive = 0;
    }
    if (typeOfBooster == TypeOfBooster.TRANSFORMATOR) {
      globalVariables.timeMonsterSeePlayer = 10f;
      globalVariables.canMonsterSeePlayer = false;
    }
    globalVariables.objectDistance = 100;
    // Must run before place is cleared, because FreeShelf looks the shelf up by place.
    globalVariables.FreeShelf(place);
    place = null;
    globalVariables.AddPoints(1000);
    Destroy(tr.gameObject);
  }

  public enum TypeOfBooster {
    CHOCOLATE,
    TRACKER,
    TRANSFORMATOR
  }
}
