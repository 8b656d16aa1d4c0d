/*
 * Trigger that moves the player horizontally to the x of a target transform while keeping its y
 * and z, and swaps the assigned confiner's bounding shape when a new range is set.
 */
using UnityEngine;
using Cinemachine;

public class WarpkaiOnlyx : MonoBehaviour
{
    [SerializeField]
    private Transform WarpPositionx;
    [SerializeField]
    private CompositeCollider2D NextStageCameraRange;
    [SerializeField]
    private CinemachineConfiner chi_confiner;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("WarpArea");
            Vector3 newposition = collision.gameObject.transform.position;
            newposition.x = WarpPositionx.position.x;
            collision.gameObject.transform.position = newposition;
            if (NextStageCameraRange != null)
            {
                chi_confiner.m_BoundingShape2D = NextStageCameraRange;
            }
        }
    }
}
