/*
 * Controls a sword hitbox that disables itself attackTime seconds after activation. On touching an
 * Enemy, it deals playerattack plus atk damage, shows a hit effect, plays a sound, and calls the
 * Player-tagged object's PlayerController.Hit so air swings bounce. Start runs only once, so the
 * timer is reset to attackTime on expiry and when leaving the camera, which gives each later
 * activation a full window.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwordController : MonoBehaviour
{
    [SerializeField] private float attackTime = 1f;

    [SerializeField] private float atk;

    float currentAttackTime;

    GameObject player;

    [System.NonSerialized]
    public float playerattack;

    [System.NonSerialized]
    public bool isLeft;


    // Start is called before the first frame update
    void Start()  
    {
        hitcon = this.GetComponent<HitEffectController>();
        currentAttackTime = attackTime;  //攻撃開始

        player = GameObject.FindGameObjectWithTag("Player");
        Debug.Log(player);
    }

    // Update is called once per frame
    void Update()
    {

        if (currentAttackTime > 0)
        {
            currentAttackTime -= Time.deltaTime;
            return;
        }

        currentAttackTime = attackTime;

        this.gameObject.SetActive(false);
        
    }

    HitEffectController hitcon;

    [SerializeField] AudioClip _hitSE;
    private Vector3 hitpos;

    private void OnTriggerEnter2D(Collider2D other)
    {
       if(other.CompareTag("Enemy"))
        {
            Debug.Log("hitEnemy");

            float damage = playerattack + atk;
            hitpos = other.ClosestPoint(this.transform.position);
            hitcon.HitEffectGenerate(hitpos);
            SoundEffectController.instance.add_SEs(_hitSE);
            other.gameObject.GetComponent<IDamageable>().Attacked(this.gameObject, damage, null);
            // The player is looked up once in Start; Hit only bounces during air swings.
            player.GetComponent<PlayerController>().Hit(other.gameObject);
        }
    }

    // カメラの視界から出たら
    void OnBecameInvisible()
    {
        // Resetting here gives the next activation a full attackTime even when the swing ended
        // early.
        currentAttackTime = attackTime;
        this.gameObject.SetActive(false);
    }
}
