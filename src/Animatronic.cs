/*
 * Drives one monster: the instance whose monsterI matches the stored "Monster" choice stays
 * active, patrols random destinations with its NavMeshAgent and chases the player once seen.
 * FixedUpdate decides visibility with linecasts and raises camera flags in
 * GlobalVariables.needCameraUpdate for the zone the monster is in. Update then reads that
 * visibility to steer, switch between Walk and Run, end the game on contact and pick body
 * materials. It shares gameOver, trackerActive and canMonsterSeePlayer with GlobalVariables.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;

public class Animatronic : MonoBehaviour {

  public float bonusTimeSpeed;
  public int monsterI;
  public int speed;
  public int runSpeed;
  public bool gameOver;
  public float bonusMonsterSpeed;

  [SerializeField]
  private GlobalVariables globalVariables;

  // monster path and destinations

  [SerializeField]
  private Transform player;
  [SerializeField]
  private Transform playerRightEye;
  [SerializeField]
  private Transform playerLeftEye;
  [SerializeField]
  private Transform[] destinations;
  private int destinationNumber;
  private string nowAnimStr = "Walk", animStr = "Walk";
  private Animation anim;                        // animation control
  private Transform tr;
  private Transform myDestination;              // get random destination
  private NavMeshAgent navMeshAgent;            // find path
  private bool cantMonsterSeePlayer = true;
  private bool isPlayerFindByMonster;

  // monster details

  [SerializeField]
  private MeshRenderer[] bodyDetails;
  [SerializeField]
  private Material[] bodyMaterial;
  [SerializeField]
  private Material[] redMaterial;
  [SerializeField]
  private Material trackerMaterial;

   // start method

  void Awake() {
    // PlayerPrefs.GetInt returns 0 for a missing key, so with no stored choice only the monster
    // with monsterI 0 stays active.
    if (monsterI != PlayerPrefs.GetInt("Monster")) {
      gameObject.SetActive(false);
    }
  }
  void Start () {
    anim = GetComponent<Animation>();
    tr = GetComponent<Transform>();
    navMeshAgent = GetComponent<NavMeshAgent>();

    destinationNumber = Random.Range(0, destinations.Length);
    // A fresh object holds the target so the patrol transforms in destinations are never moved by
    // the chase or by SetDestination.
    myDestination = new GameObject("Destination").transform;
    myDestination.position = destinations[destinationNumber].position;
    navMeshAgent.destination = myDestination.position;
    anim.Play("Walk");
  }

  /**
   * UPDATE
   */
  void Update() {
    if (globalVariables.gameOver) {
      navMeshAgent.isStopped = true;
      return;
    }

    // Replays when the clip has finished as well as when it changed, so Walk and Run keep looping.
    if (animStr != nowAnimStr || !anim.isPlaying) {
      nowAnimStr = animStr;
      anim.Play(nowAnimStr);
    }

    // While the player is seen, the monster's own destination transform is dragged onto the player.
    if (!cantMonsterSeePlayer || gameOver) {
      myDestination.position = new Vector3(player.position.x, player.position.y, player.position.z);
      navMeshAgent.destination = myDestination.position;
      // Squared horizontal distance below 20, about 4.47 units, with height ignored; for example
      // dx 3 and dz 3 give 18, which ends the game.
      if (Mathf.Pow(tr.position.x - player.position.x, 2) + Mathf.Pow(tr.position.z - player.position.z, 2) < 20) {
        globalVariables.gameOver = true;
      }
    }
    // Latches to true on sight and is cleared only when the agent comes within 3 units of its
    // target, so the chase lasts until that point is reached.
    if (!isPlayerFindByMonster) {
      isPlayerFindByMonster = !cantMonsterSeePlayer;
    }
    // Within 3 units of the current target a new random patrol point is chosen, and after a chase
    // the latch is cleared first.
    if (navMeshAgent.remainingDistance < 3) {
      if (isPlayerFindByMonster) {
        destinationNumber = Random.Range(0, destinations.Length);
        isPlayerFindByMonster = false;
        SetDestination(destinations[destinationNumber]);
      } else {
        destinationNumber = Random.Range(0, destinations.Length);
        if (destinationNumber == destinations.Length) {
          destinationNumber = 0;
        }
        SetDestination(destinations[destinationNumber]);
      } 
    }
    if (isPlayerFindByMonster) {
      animStr = "Run";
      // Run speed is scaled by bonusMonsterSpeed + 1; with bonus -0.5 and runSpeed 8 the agent
      // moves at 4. The next line lets the bonus rise with time but never above 0.
      navMeshAgent.speed = (bonusMonsterSpeed + 1) * runSpeed;
      bonusMonsterSpeed = Mathf.Min(0, bonusMonsterSpeed + Time.deltaTime);
      navMeshAgent.angularSpeed = runSpeed * 20;
    } else {
      // A negative bonus left over after a chase sends the monster once to the player's current
      // position, then the bonus resets to 0.
      if (bonusMonsterSpeed < 0) {
        myDestination.position = new Vector3(player.position.x, player.position.y, player.position.z);
        navMeshAgent.destination = myDestination.position;
        bonusMonsterSpeed = 0;
      }
      animStr = "Walk";
      navMeshAgent.speed = speed;
      navMeshAgent.angularSpeed = speed * 60;
    }
    // While bonusTimeSpeed is positive, red materials replace the body materials index by index,
    // so redMaterial must be at least as long as bodyDetails; the timer then counts down to a
    // floor of -0.1.
    if (bonusTimeSpeed > 0) {
      for (int i = 0; i < bodyDetails.Length; i++) {
        bodyDetails[i].material = redMaterial[i];
      }
      bonusTimeSpeed = Mathf.Max(-0.1f, bonusTimeSpeed - Time.deltaTime);
    } else {
      // Booster sets trackerActive to 0 and GlobalVariables counts it up to 20; the tracker
      // material holds from 0 to 12 and then blinks in the half-second windows 12.5–13, 13.5–14
      // and 14.5–15.
      if ((globalVariables.trackerActive > 0 && globalVariables.trackerActive < 12) ||
          (globalVariables.trackerActive > 12.5f && globalVariables.trackerActive < 13) ||
          (globalVariables.trackerActive > 13.5f && globalVariables.trackerActive < 14) ||
          (globalVariables.trackerActive > 14.5f && globalVariables.trackerActive < 15)) {
        for (int i = 0; i < bodyDetails.Length; i++) {
          bodyDetails[i].material = trackerMaterial;
        }
      } else {
        for (int i = 0; i < bodyDetails.Length; i++) {
          bodyDetails[i].material = bodyMaterial[i];
        }
      }
    }
  }

  /**
   * FIXED UPDATE
   */
  void FixedUpdate() {
    // The player counts as hidden when either eye line is blocked or the transformator booster has
    // switched off canMonsterSeePlayer.
    cantMonsterSeePlayer = MonsterLinecastCheck(playerRightEye) || MonsterLinecastCheck(playerLeftEye) || !globalVariables.canMonsterSeePlayer;
    // Five x/z boxes, one per camera index; Cameras clears each flag after reading it.
    NeedCameraUpdateCheck(-28, 9, 36, 54, 0);
    NeedCameraUpdateCheck(-28, 9, 12, 37, 1);
    NeedCameraUpdateCheck(-12, 11, 19, 50, 2);
    NeedCameraUpdateCheck(8.5f, 28, 11, 47, 3);
    NeedCameraUpdateCheck(12, 28, 28, 54, 4);
  }

  /// <summary>
  /// Both ends are raised 2 units and only layers 0 and 3 are tested; true means something blocks
  /// the line to the given eye.
  /// </summary>
  bool MonsterLinecastCheck(Transform monsterEye) {
    Vector3 pointA = new Vector3(monsterEye.position.x, monsterEye.position.y + 2f, monsterEye.position.z);
    Vector3 pointB = new Vector3(tr.position.x, tr.position.y + 2f, tr.position.z);
    int mask = 1 << 3 | 1 << 0;
    return Physics.Linecast(pointB, pointA, mask);
  }

  /// <summary>
  /// Copies the position into myDestination, the monster's own target that the chase logic also
  /// moves; the patrol points stay where they are.
  /// </summary>
  void SetDestination(Transform destination) {
    myDestination.position = new Vector3(destination.position.x, destination.position.y, destination.position.z);
    navMeshAgent.destination = myDestination.position;
  }

  /// <summary>
  /// Bounds are strict, so a monster exactly on an edge raises no flag; this method only ever sets
  /// flags to true.
  /// </summary>
  void NeedCameraUpdateCheck(float minPositionX, float maxPositionX, float minPositionZ, float maxPositionZ, int cameraNumber) {
    bool check1 = tr.position.x > minPositionX;
    bool check2 = tr.position.x < maxPositionX;
    bool check3 = tr.position.z > minPositionZ;
    bool check4 = tr.position.z < maxPositionZ;
    if (check1 && check2 && check3 && check4) {
      globalVariables.needCameraUpdate[cameraNumber] = true;
    }
  }
}
