/*
 * Damages a Player-tagged collider entering this trigger by atk, which the tutorial boss sets
 * before each slash.
 */
using UnityEngine;

public class TutorialBossSlash : MonoBehaviour
{
    public float atk { get; set; }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("hitPlayer");
            other.gameObject.GetComponent<IDamageable>().Attacked(gameObject, atk);
        }
    }
}
