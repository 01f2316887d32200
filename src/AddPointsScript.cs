/*
 * Fades the attached Text by 0.01 alpha and lifts it 0.45 units each physics step, destroying its
 * object once fully transparent; from alpha 1 that takes 100 steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddPointsScript : MonoBehaviour {

  private Text text;

  void Start() {
    text = GetComponent<Text>();
  }
  void FixedUpdate() {
    text.color = new Vector4(text.color.r, text.color.g, text.color.b, text.color.a - 0.01f);
    text.transform.position = new Vector3(text.transform.position.x, text.transform.position.y + 0.45f, text.transform.position.z);
    if (text.color.a <= 0) {
      Destroy(gameObject);
    }
  }
}
