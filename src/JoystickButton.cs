/*
 * Records pressed and pointer-over state from EventSystem pointer callbacks, so other scripts can
 * poll them.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class JoystickButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{

  public bool isPressed = false, isMouseOn = false;

  /// <summary>
  /// Clears only isMouseOn; isPressed keeps its value while the object is inactive.
  /// </summary>
  public void Deactivate() {
    isMouseOn = false;
    gameObject.SetActive(false);
  }

  public void OnPointerDown(PointerEventData eventData) {
    isPressed = true;
  }

  public void OnPointerUp(PointerEventData eventData) {
    isPressed = false;
  }

  public void OnPointerEnter(PointerEventData eventData) {
    isMouseOn = true;
  }

  public void OnPointerExit(PointerEventData eventData) {
    isMouseOn = false;
  }
}
