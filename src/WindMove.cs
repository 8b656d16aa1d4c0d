/*
 * Applies windX and windY as a force to each Rigidbody2D inside the trigger, once per
 * OnTriggerStay2D call.
 */
using UnityEngine;

public class WindMove : MonoBehaviour
{
    public float windX;
    public float windY;
    public float windZ;

    void OnTriggerStay2D(Collider2D other)
    {
        Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            Debug.Log("wind object:" + other);
            rb.AddForce(new Vector2(windX, windY));
        }
    }
}
