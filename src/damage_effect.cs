/*
 * Makes a sprite blink while _isFlash is set. Update starts a timed coroutine once per flash, and
 * while it runs each frame switches the sprite's alpha between 1 and 0 and plays the particle on
 * the first frame. After _flashTime seconds, the alpha returns to 1 and the flags reset for the
 * next hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class damage_effect : MonoBehaviour
{
    [SerializeField] private float _flashSpeed; // 白く光る感覚
    [SerializeField] private float _flashTime; // 白い時間
    [SerializeField] private bool _isFlash; // 攻撃されたか

    [SerializeField] private ParticleSystem _particle; // 被ダメパーティクル

    SpriteRenderer _sprite;
    private float _flashAlpha;
    private bool _isParticle = true;
    private bool _availableCoroutine = true;
    private bool _isCoroutine = false;

    void Start()
    {
        _sprite = transform.GetComponent<SpriteRenderer>();
        _flashAlpha = 1f;
    }

    void Update()
    {
        if(_isFlash)
        {
            if(_availableCoroutine)
            {
                // The coroutine runs _StartCoroutine before its first yield, inside this call, so
                // _availableCoroutine is already false on the next frame and only one coroutine
                // starts per flash.
                StartCoroutine("_ColDamageFlash");
            }

            if(_isCoroutine)
            {
                _DamageFlash();
            }
        }

        Debug.Log(_availableCoroutine);
    }

    private IEnumerator _ColDamageFlash()
    {
        _StartCoroutine();

        yield return new WaitForSeconds(_flashTime);

        _EndCoroutine();
    }

    private void _StartCoroutine()
    {
        _availableCoroutine = false;
        _isCoroutine = true;
    }

    private void _EndCoroutine()
    {
        _EndDamageFlash();
    }

    private void _DamageFlash()
    {
        // sin/2 + 0.5 ≥ 0.5 is the same as sin ≥ 0, so the sprite is visible for half of each
        // 2π/_flashSpeed period; a speed of 20 gives a blink about every 0.31 s.
        if(Mathf.Sin(Time.time * _flashSpeed) / 2 + 0.5f >= 0.5f)
        {
            _flashAlpha = 1f;
        }
        else
        {
            _flashAlpha = 0f;
        }

        Color spriteColor = _sprite.color;
        spriteColor.a = _flashAlpha;
        _sprite.color = spriteColor;

        if(_isParticle)
        {
            _OutParticle();
        }  
    }

    private void _OutParticle()
    {
        _particle.Play();
        // Cleared so the particle plays once per flash; _EndDamageFlash sets it again.
        _isParticle = false;
    }

    private void _EndDamageFlash()
    {
        Color spriteColor = _sprite.color;
        spriteColor.a = 1f;
        _sprite.color = spriteColor;
        // Clearing this stops Update's blinking, and setting it again starts a new flash.
        _isFlash = false;
        _isParticle = true;
        _availableCoroutine = true;
    }
}
