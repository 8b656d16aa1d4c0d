using UnityEngine;

public class SwingDown : MonoBehaviour
{
    [SerializeField]
    private int atk = 10;
    [SerializeField]
    private float attackTime = 1f;
    Rigidbody2D rb;
    /// <summary>
    /// Set from code only; it stays 0 unless something assigns it, leaving damage equal to atk.
    /// </summary>
    [System.NonSerialized]
    public int playerattack;
    Transform attackPosition;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("hitPlayer");
            // Example: playerattack 5 and atk 10 deal 15.
            var total_atk = playerattack + atk;
            other.gameObject.GetComponent<IDamageable>().Attacked(gameObject, total_atk);
        }
    }
}
