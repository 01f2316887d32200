/*
 * Hides the player in a cupboard when it is clicked and brings them out on the next click, using
 * coroutines that swing two doors and move and turn the player in small timed steps. Both
 * coroutines lock player movement and rotation through GlobalVariables, and isEnded blocks new
 * clicks until a sequence finishes. The door angles cancel out over a full open and close, so the
 * doors end where they started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cupboard : MonoBehaviour {

  public GlobalVariables globalVariables;
  public bool playerInCupboard = false;
  public bool checkingForClick = false;
  public bool isEnded = false;

  public Transform door1, door2, cupboard, player;
  private Vector3 pointDoor1, pointDoor2;

  void Start() {
    // isEnded starts true so the first click is accepted.
    isEnded = true;
    // Hinge points sit 0.55 units to each side of the doors, in world space for RotateAround.
    pointDoor1 = new Vector3(door1.position.x + 0.55f, door1.position.y, door1.position.z);
    pointDoor2 = new Vector3(door2.position.x - 0.55f, door2.position.y, door2.position.z);
  }

  void Update() {
    checkingForClick = false;
  }
  
  void OnMouseUpAsButton() {
    if (Input.GetMouseButtonUp(0) && isEnded) {
      playerInCupboard = !playerInCupboard;
      if (playerInCupboard)
        StartCoroutine(DoorsOpen());
      else
        StartCoroutine(DoorsClose());
    }
  }

  IEnumerator DoorsOpen() {
    float angle = 80;
    float playerPositionX = player.position.x;
    float playerPositionZ = player.position.z;
    float maxI = 5, i;
    globalVariables.canPlayerMove = false;
    globalVariables.canPlayerRotate = false;
    isEnded = false;

    for (i = 0; i < maxI; i++) {
      // Five steps of 16 degrees each, in opposite directions, while the player's x closes in on
      // the cupboard's by (i+1)/5 per step.
      door1.RotateAround(pointDoor1, new Vector3(0, -1, 0), angle / maxI);
      door2.RotateAround(pointDoor2, new Vector3(0, -1, 0), -angle / maxI);
      player.position = new Vector3((cupboard.position.x - playerPositionX) / maxI * (i + 1) + playerPositionX, player.position.y, player.position.z);
      yield return new WaitForSeconds(0.01f);
    }

    playerPositionX = player.position.x;
    playerPositionZ = player.position.z;
    maxI = 7;
    for (i = 0; i < maxI; i++) {
      // Abs makes z always increase, over 7 steps, while rotX turns a total of -180 degrees so the
      // player faces out.
      player.position = new Vector3(player.position.x, player.position.y, Mathf.Abs(cupboard.position.z - 1 - playerPositionZ) / maxI * (i + 1) + playerPositionZ);
      player.GetComponent<Player>().rotX += -180f / maxI;
      yield return new WaitForSeconds(0.01f);
    }
    maxI = 7;
    for (i = 0; i < maxI; i++) {
      // Door1 closes back by 50 degrees and door2 by the full 80, leaving door1 30 degrees ajar
      // while the player is inside.
      door1.RotateAround(pointDoor1, new Vector3(0, -1, 0), -(angle - 30) / maxI);
      door2.RotateAround(pointDoor2, new Vector3(0, -1, 0), angle / maxI);
      yield return new WaitForSeconds(0.01f);
    }
    
    globalVariables.canPlayerMove = true;
    globalVariables.canPlayerRotate = true;
    isEnded = true;
  }

  IEnumerator DoorsClose() {
    float angle = 80;
    float playerPositionX = player.position.x;
    float playerRotX = player.GetComponent<Player>().rotX;
    float maxI = 3, i;
    globalVariables.canPlayerMove = false;
    globalVariables.canPlayerRotate = false;
    isEnded = false;

    for (i = 0; i < maxI; i++) {
      // Door1 opens 50 more, to 80, and door2 opens 80 over 3 steps; the final rotations below
      // return both to 0.
      door1.RotateAround(pointDoor1, new Vector3(0, -1, 0), (angle - 30) / maxI);
      door2.RotateAround(pointDoor2, new Vector3(0, -1, 0), -angle / maxI);
      // Interpolates rotX from its stored value to -180; at step i = 2, -(r + 180) + r equals
      // -180.
      player.GetComponent<Player>().rotX = -(playerRotX + 180f) / maxI * (i + 1) + playerRotX;
      player.position = new Vector3((cupboard.position.x - playerPositionX) / maxI * (i + 1) + playerPositionX, player.position.y, player.position.z);
      yield return new WaitForSeconds(0.01f);
    }

    maxI = 7;
    for (i = 0; i < maxI; i++) {
      // Steps the player 3 units back along z over 7 steps.
      player.position = new Vector3(player.position.x, player.position.y, player.position.z - 3f / maxI);
      yield return new WaitForSeconds(0.01f);
    }

    door1.RotateAround(pointDoor1, new Vector3(0, -1, 0), -angle);
    door2.RotateAround(pointDoor2, new Vector3(0, -1, 0), angle);

    globalVariables.canPlayerMove = true;
    globalVariables.canPlayerRotate = true;
    isEnded = true;
  }
}
