/*
 * Scales the joystick and the fear widget to the screen height, then writes movement input into
 * GlobalVariables each unpaused frame. On-screen joystick or run-button input takes priority;
 * otherwise the keyboard axes and the Ctrl and Shift keys are used.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Gui;

public class Joystick : MonoBehaviour {

  [SerializeField]
  private GlobalVariables globalVariables;
  [SerializeField]
  private LeanJoystick walkJoystick;
  [SerializeField]
  private Image runButton;
  [SerializeField]
  private Transform joystick;
  [SerializeField]
  private Transform fear;

  bool isRuning = false;

  void Start() {
    float height = Screen.height;
    // With a reference height of 550, a 1100-pixel-high screen gives scale 2.
    joystick.localScale = new Vector3(height / 550f, height / 550f, 1);
    fear.localScale = new Vector3(height / 500f, height / 500f, 1);
  }

  void Update() {
    if (globalVariables.isPaused) {
      return;
    }
    // The run button counts as held only while its alpha is above 0.51.
    if (runButton.color.a > 0.51f) {
      isRuning = true;
    } else {
      isRuning = false;
    }
    if (walkJoystick.ScaledValue.x != 0 || walkJoystick.ScaledValue.y != 0 || isRuning) {
      globalVariables.moveAxisX = walkJoystick.ScaledValue.x * 1.2f;
      globalVariables.moveAxisY = walkJoystick.ScaledValue.y * 1.2f;
      globalVariables.control = isRuning;
      // Running forces straight-ahead movement at 1.3 and ignores the stick's x.
      if (isRuning) {
        globalVariables.moveAxisY = 1.3f;
        globalVariables.moveAxisX = 0;
      }
    } else {
      globalVariables.moveAxisX = Input.GetAxisRaw("Horizontal");
      globalVariables.moveAxisY = Input.GetAxisRaw("Vertical");
      globalVariables.control = Input.GetKey(KeyCode.LeftControl);
      // Only this keyboard branch writes shift, so joystick input leaves its last value unchanged.
      globalVariables.shift = Input.GetKey(KeyCode.LeftShift);
    }
  }
}
