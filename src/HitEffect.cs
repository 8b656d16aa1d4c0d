/*
 * Fires the Animator's _hit trigger whenever a collider tagged Bullet enters this object's 2D
 * trigger.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour
{
    Animator _anim;

    void Start()
    {
        _anim = this.gameObject.GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Bullet")
        {
            _anim.SetTrigger("_hit");
        }
    }

 }
