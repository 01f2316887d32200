using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalVariables : MonoBehaviour {

  public bool isAndroid;
  public LanguageDictionary dictionary;
  public int points;
  public int targetPoints;
  public bool isPaused;
  public bool handItem;  // true if object checked
  public bool playerMoving;
  public bool sprintOn;  // is player runs now
  public bool slowWalkingOn;
  public bool canPlayerMove;
  public bool canPlayerRotate;
  public int cam;        // number of current camera
  public int language;
  public float sensitivity;  // mouse sensitivity
  public bool[] switches;  // light switches
  public bool[] needCameraUpdate;  // need update camera depending on player coordinates
  public bool isMouseOnShelf;
  public int lightBreakMax; // max breaking light time out
  public int lightBreakMin; // min breaking light time out
  
  public bool canMonsterSeePlayer = true;   // if player use transformator then monster can't see him
  public float timeMonsterSeePlayer = -1f;
  public float moveAxisX;   // joystick X,Y axis for mobile devices
  public float moveAxisY;
  public bool shift;        // left shift key: slow walking
  public bool control;      // run button for mobile devices or left control key
  public float volume = 0.5f;         // game audio volume
  public float fear;        // main progress bar
  public bool mouseDown;    // left mouse button or tap screen
  public bool gameOver;

  // booster variables

  public float trackerActive = 20;
  public bool isLightOn = true;
  public GameObject getObject; // if object checked
  public float objectDistance;  // distance to the object
  /// <summary>
  /// One flag per shelf; the array holds 8 entries, so at most 8 shelves can be used.
  /// </summary>
  private bool[] freeShelfs = { true, true, true, true, true, true, true, true };

  // widget variables
  private int fps;
  private int fps1 = 5;
  private int fps2 = 10;
  private int fps3 = 15;
  private int fps4 = 20;
  private int fps5 = 25;
  private bool widgetOn = true;
  private bool canUpdateFPS = true;

  [SerializeField]
  private Text widgetText;          // widget with FPS
  [SerializeField]
  private Text pointsText;          // text with current points that player have
  // draw shadow for points text
  [SerializeField]
  private Text pointsShadowText;
  [SerializeField]
  private Text addPointsText;       // object "+ %d points", which show on screen when player add new points
  [SerializeField]
  private Text versionText;         // shows current game version
  [SerializeField]
  private Text fearText;            // localized label
  [SerializeField]
  private Text volumeText;          // localized label
  [SerializeField]
  private Text sensitivityText;     // localized label
  [SerializeField]
  private Text languageText;        // localized label
  [SerializeField]
  private Text backToMenuText;      // localized label
  [SerializeField]
  private Text backToGameText;      // localized label
  [SerializeField]
  private Image fearProgressBar;    // show fear level to player
  [SerializeField]
  private Transform fearObject;     // moving object on progress bar
  [SerializeField]
  private Dropdown languageDropdown;// drop down menu for changing game language
  [SerializeField]
  private GameObject[] shelfs;      // contains all booster shelfs
  [SerializeField]
  private GameObject[] boosters;    // contains all booster types (TRACKER, CHOCOLATE, TRANSFORMATOR)
  [SerializeField]
  private Transform pointsFolder;   // contains active add points objects
  [SerializeField]
  private Image transformator;      // indicator that player is using transformator booster
  [SerializeField]
  private Image gameOverPanel;      // covering screen on game over
  [SerializeField]
  private Text gameOverPoints;      // show points gained at the end of the game
  [SerializeField]
  private Text gameOverText;        // GAME OVER word

  private float fearLocalPosX;  // original position of moving object on progress bar
  private float time;  // animation time of moving object on progress bar

  private bool _mouseDown;  // saves last frame mouse touch

  private void Awake() {
    if (Application.platform == RuntimePlatform.Android) {
      isAndroid = true;
    }
  }

  void Start() {
    StartCoroutine(UpdateFPS());
    // Caps the frame rate at 200.
    Application.targetFrameRate = 200;
    versionText.text = "v " + Application.version;

    // Language defaults to index 0 on first launch.
    if (!PlayerPrefs.HasKey("Language")) {
      PlayerPrefs.SetInt("Language", 0);
    }
    language = PlayerPrefs.GetInt("Language");
    languageDropdown.value = language;
    fearLocalPosX = fearObject.localPosition.x;
    playerMoving = false;
    sprintOn = false;
    canPlayerMove = true;
    canPlayerRotate = true;
    cam = 0;

    // run corutines

    StartCoroutine(LightBreakStart());
    StartCoroutine(BoostersGenerator());
  }

  /**
   * UPDATE
   */
  void Update() {
    // player lost and see animated
    if (fear >= 1) {
      gameOver = true;
    }

    // player lost
    if (gameOver) {
      canPlayerMove = false;
      canPlayerRotate = false;
      gameOverPanel.gameObject.SetActive(true);
      gameOverPoints.gameObject.SetActive(true);
      gameOverText.gameObject.SetActive(true);
      string cPoints = points.ToString();
      // Puts a space before the last three digits, for example 12500 becomes "12 500"; only one
      // separator is ever added.
      if (cPoints.Length > 3) {
        cPoints = cPoints.Insert(cPoints.Length - 3, " ");
      }
      gameOverPoints.text = cPoints;
      // The panel gains 0.25 alpha per second, so starting from clear the menu loads after about 2
      // seconds.
      gameOverPanel.color = new Vector4(gameOverPanel.color.r, gameOverPanel.color.g, gameOverPanel.color.b, gameOverPanel.color.a + Time.deltaTime / 4);
      if (gameOverPanel.color.a >= 0.5f) {
        Application.LoadLevel("Menu");
      }
      return;
    }

    // click check
    mouseDown = _mouseDown;
    _mouseDown = false;
    if (!isAndroid)
      mouseDown = Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E);

    // calculate fps
    if (!isPaused && canUpdateFPS) {
      fps1 = fps2;
      fps2 = fps3;
      fps3 = fps4;
      fps4 = fps5;
      // Averages the last five frame rates, sampled at most once per 0.1 seconds.
      fps5 = Mathf.RoundToInt(1 / Time.deltaTime);
      fps = (fps1 + fps2 + fps3 + fps4 + fps5) / 5;
      canUpdateFPS = false;
    }

    // update progress bar
    if (!isLightOn) {
      // In the dark fear fills in 150 seconds; with all lights on it drains in 500.
      fear += Time.deltaTime / 150f;
      time += Time.deltaTime * 7;
    } else {
      fear = Mathf.Max(0, fear - Time.deltaTime / 500f);
      time = 0;
    }
    // A triangle wave on time swings the marker between -5 and +5 around its start position while
    // lights are out.
    fearObject.localPosition = new Vector3(-Mathf.Abs(time % 2 - 1) * 10 + 5 + fearLocalPosX, fearObject.localPosition.y, fearObject.localPosition.z);
    fearProgressBar.fillAmount = fear;

    // Every one of the five switches has to be on for the lights to count as on.
    isLightOn = switches[0] && switches[1] && switches[2] && switches[3] && switches[4];
    if (Input.GetKeyUp(KeyCode.F3)) {
      widgetOn = !widgetOn;
    }
    if (widgetOn) {
      widgetText.text = fps.ToString() + " FPS";
    } else {
      widgetText.text = "";
    }

    // trackerActive stops counting at 20, past the end of the highlight timeline.
    if (trackerActive < 20) {
      trackerActive += Time.deltaTime;
    }
    if (timeMonsterSeePlayer > 0) {
      timeMonsterSeePlayer -= Time.deltaTime;
    }
    if (timeMonsterSeePlayer <= 0) {
      canMonsterSeePlayer = true;
    }
    // During the last 1 to 4 seconds of the transformator the indicator blinks with alpha between
    // about 0.17 and 0.5.
    if (timeMonsterSeePlayer > 1 && timeMonsterSeePlayer <= 4) {
      transformator.color = new Vector4(1, 1, 1, -Mathf.Abs((timeMonsterSeePlayer * 2 + 1) % 2 - 1) / 3 + 0.5f);
    } else
    if (timeMonsterSeePlayer > 0) {
      transformator.color = new Vector4(1, 1, 1, 0.5f);
    } else {
      transformator.color = new Vector4(1, 1, 1, 0);
    }
  }

  void FixedUpdate() {
    // points increasing logic
    string cPoints = targetPoints.ToString();
    if (cPoints.Length > 3) {
      cPoints = cPoints.Insert(cPoints.Length - 3, " ");
    }
    pointsText.text = cPoints;
    pointsShadowText.text = cPoints;
    // The shown score climbs 10 per physics step toward points, then snaps to it.
    if (targetPoints < points) {
      targetPoints += 10;
    }
    if (targetPoints > points) {
      targetPoints = points;
    }

    // Each monster keeps its own record key, formed from "RecordPoints" plus the chosen monster
    // index.
    if (!PlayerPrefs.HasKey("RecordPoints" + PlayerPrefs.GetInt("Monster"))) {
      PlayerPrefs.SetInt("RecordPoints" + PlayerPrefs.GetInt("Monster"), 0);
    }
    if (points > PlayerPrefs.GetInt("RecordPoints" + PlayerPrefs.GetInt("Monster"))) {
      PlayerPrefs.SetInt("RecordPoints" + PlayerPrefs.GetInt("Monster"), points);
    }
    PlayerPrefs.SetInt("Points", points);
  }

  /**
   * add point and show it on screen, points = count of point
   */
  public void AddPoints(int addPoints) {
    GameObject pointsObj = Instantiate(addPointsText.gameObject, addPointsText.gameObject.transform.position, Quaternion.identity, pointsFolder);
    Text text = pointsObj.GetComponent<Text>();
    pointsObj.SetActive(true);
    string cPoints = addPoints.ToString();
    if (cPoints.Length > 3) {
      cPoints = cPoints.Insert(cPoints.Length - 3, " ");
    }
    text.text = "+ " + cPoints;
    points += addPoints;
  }

  IEnumerator UpdateFPS() {  // each 0.1 second calculating FPS
    yield return new WaitForSeconds(0.1f);
    canUpdateFPS = true;
    StartCoroutine(UpdateFPS());
  }

  IEnumerator LightBreakStart() {
    // The first break comes sooner, at a third of the usual delay; integer division drops any
    // fraction.
    yield return new WaitForSeconds(Random.Range(lightBreakMin, lightBreakMax + 1) / 3);
    switches[Random.Range(0, 5)] = false;
    StartCoroutine(LightBreak());
  }

  IEnumerator LightBreak() {     // every time break random light 
    // Int Random.Range excludes its max, so +1 makes lightBreakMax reachable; each run schedules
    // the next break.
    yield return new WaitForSeconds(Random.Range(lightBreakMin, lightBreakMax + 1));
    switches[Random.Range(0, 5)] = false;
    StartCoroutine(LightBreak());
  }

  IEnumerator BoostersGenerator() {
    int boosterI = Random.Range(0, boosters.Length);
    int shelfI = Random.Range(0, shelfs.Length);
    // Waits a frame per try until a free shelf is found; with every shelf taken this waits until
    // a booster is taken.
    while (!freeShelfs[shelfI]) {
      shelfI = Random.Range(0, shelfs.Length);
      yield return null;
    }
    freeShelfs[shelfI] = false;
    // The booster follows its Shelf through place; taking it sets its shelf flag back to free.
    Instantiate(boosters[boosterI], shelfs[shelfI].transform.position, Quaternion.identity).GetComponent<Booster>().place
        = shelfs[shelfI].GetComponent<Shelf>();

    yield return new WaitForSeconds(45f);
    StartCoroutine(BoostersGenerator());
  }

  public void FreeShelf(Shelf shelf) {
    freeShelfs[System.Array.IndexOf(shelfs, shelf.gameObject)] = true;
  }

  public void OnGameButtonDown() {  // mobile game button
    _mouseDown = true;
  }

  public void OnLanguageChanged() { // change language to rus or back to en
    language = languageDropdown.value;
    PlayerPrefs.SetInt("Language", language);
    // Every dictionary array needs an entry for each dropdown index.
    fearText.text = dictionary.fear[language];
    volumeText.text = dictionary.volume[language];
    sensitivityText.text = dictionary.sensitivity[language];
    languageText.text = dictionary.language[language];
    backToMenuText.text = dictionary.goToMenu[language];
    backToGameText.text = dictionary.backToGame[language];
    gameOverText.text = dictionary.gameOver[language];
  }
}
