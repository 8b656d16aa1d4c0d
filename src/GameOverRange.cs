/*
 * Logs and destroys any Player-tagged object that enters this trigger.
 */
using UnityEngine;

public class GameOverRange : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("OutofStage");
            Destroy(collision.gameObject);
        }
    }
}
