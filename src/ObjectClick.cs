/*
 * Shows a sprite marker over the object in globalVariables.getObject while one is targeted. The
 * marker faces the player camera and is moved 2 units toward it. Otherwise the sprite's alpha is
 * set to 0.
 */
using UnityEngine;

public class ObjectClick : MonoBehaviour
{
    public GlobalVariables globalVariables;
    public Transform playerCameraTr;

    private SpriteRenderer spriteRenderer;
    private Transform tr;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        tr = GetComponent<Transform>();
    }

    void Update()
    {
        // A distance under 90 excludes the value 100 that Object uses for "no target". While an
        // item is held, the marker stays hidden for objects on layer 11.
        if (globalVariables.objectDistance < 90 && (!globalVariables.handItem || globalVariables.getObject.layer != 11))
        {
            spriteRenderer.color = new Vector4(1, 1, 1, 1);
            // For layer 13 objects, the marker sits at the Shelf's lockerTr instead of at the
            // object itself.
            if (globalVariables.getObject.layer == 13)
            {
                Shelf locker = globalVariables.getObject.GetComponent<Shelf>();
                tr.position = new Vector3(locker.lockerTr.position.x, locker.lockerTr.position.y, locker.lockerTr.position.z);
            }
            else
            {
                tr.position = new Vector3(globalVariables.getObject.transform.position.x, globalVariables.getObject.transform.position.y,
                globalVariables.getObject.transform.position.z);
            }

            tr.LookAt(playerCameraTr);
            // After LookAt, local z points at the camera, so this moves the marker 2 units toward
            // it.
            tr.Translate(0, 0, 2);
        }
        else
        {
            spriteRenderer.color = new Vector4(1, 1, 1, 0);
        }
    }
}
