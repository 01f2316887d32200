/*
 * Gives a sprite one of six random colours and three random spin rates when it starts. Then, on
 * each physics step, it lowers the object in `me` by 0.05 and turns it by the accumulated Euler
 * angles. The movement is a fixed amount per step, so its speed depends on the physics timestep.
 */
using UnityEngine;

public class ParticleClone : MonoBehaviour
{
    public GameObject me;

    private SpriteRenderer spriteRenderer;
    private float rotationX;
    private float rotationY;
    private float rotationZ;
    private float rotationSpeedX;
    private float rotationSpeedY;
    private float rotationSpeedZ;

    void Start()
    {
        // The integer Random.Range excludes its maximum, so the values are -50 to 49. Divided by
        // 10, this gives -5.0 to 4.9 degrees per physics step on each axis.
        rotationSpeedX = Random.Range(-50, 50) / 10.0f;
        rotationSpeedY = Random.Range(-50, 50) / 10.0f;
        rotationSpeedZ = Random.Range(-50, 50) / 10.0f;
        spriteRenderer = GetComponent<SpriteRenderer>();

        // The result is 0 to 5, which matches the six colour cases, so the default branch is never
        // reached.
        switch (Random.Range(0, 6))
        {
            case 0:
                spriteRenderer.color = Color.blue;
                break;
            case 1:
                spriteRenderer.color = Color.green;
                break;
            case 2:
                spriteRenderer.color = Color.red;
                break;
            case 3:
                spriteRenderer.color = Color.yellow;
                break;
            case 4:
                spriteRenderer.color = Color.magenta;
                break;
            case 5:
                spriteRenderer.color = Color.cyan;
                break;
            default:
                break;
        }
    }

    private void FixedUpdate()
    {
        float x = me.transform.position.x;
        float y = me.transform.position.y;
        float z = me.transform.position.z;
        // It drops by a fixed 0.05 units per physics step, with no gravity or Rigidbody involved.
        me.transform.position = new Vector3(x, y - 0.05f, z);
        rotationX += rotationSpeedX;
        rotationY += rotationSpeedY;
        rotationZ += rotationSpeedZ;
        // The angles keep growing. Quaternion.Euler takes any value, so no wrapping is needed.
        me.transform.rotation = Quaternion.Euler(rotationX, rotationY, rotationZ);
    }
}
