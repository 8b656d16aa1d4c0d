/*
 * Moves a pooled projectile sideways each frame and spins it, in the direction given by isLeft. On
 * hitting an Enemy it deals playerattack plus atk damage and shows a hit effect at the contact
 * point. It deactivates rather than destroys itself on an Enemy hit, a Ground hit or leaving the
 * camera view, so the owner can reuse it.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    [SerializeField] private float xSpeed = 5f;    // 速度
    [SerializeField] private float atk = 10f;
    [SerializeField] private float rotateSpeed =5f;    
    private Rigidbody2D rb;

    [System.NonSerialized]
    public float playerattack;

    [System.NonSerialized]
    public bool isLeft;

    // Start is called before the first frame update
    void Start()
    {
        hitcon = this.GetComponent<HitEffectController>();
        rb = GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
       
        Transform tr = this.transform;

        // Spin follows travel: positive Z rotation when moving left, negative when moving right.
        if (isLeft == true)
        {
            // Only x is overwritten each frame; y velocity is kept, so vertical forces still act.
            rb.velocity = new Vector2(-xSpeed, rb.velocity.y);

            tr.Rotate(0, 0, rotateSpeed);
        }
        else
        {
            rb.velocity = new Vector2(xSpeed, rb.velocity.y);

            tr.Rotate(0, 0, -rotateSpeed);
        }
    }

    HitEffectController hitcon;
    private Vector3 hitpos;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            Debug.Log("hitEnemy");

            float damage = playerattack + atk;
            hitpos = other.ClosestPoint(this.transform.position);

            // Effect faces travel: 0 degrees for positive x velocity, 180 otherwise, including
            // zero.
            float rotationZ = (rb.velocity.x > 0) ? 0f : 180f;
            Quaternion rotation = Quaternion.Euler(0f, 0f, rotationZ);

            hitcon.HitEffectGenerate(hitpos, rotation);
            // A target without IDamageable still gets the effect and still removes the bullet, but
            // takes no damage.
            IDamageable damageable = other.gameObject.GetComponent<IDamageable>();
            if (damageable != null)
            {
                damageable.Attacked(this.gameObject, damage, null);
            }
            this.gameObject.SetActive(false);
        }
        else if (other.CompareTag("Ground"))
        {
            Debug.Log("hitGround");
            this.gameObject.SetActive(false);
        }
    }

    // カメラの視界から出たら
    void OnBecameInvisible()
    {
        // 弾を破棄
        this.gameObject.SetActive(false);
    }
}
