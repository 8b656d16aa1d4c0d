/*
 * Destroys its game object once the Animator's current base-layer state has had time to play,
 * using that state's length as read at Start.
 */
using UnityEngine;

public class DestroyEffectOncePlay : MonoBehaviour 
{
    Animator _animator;


    void Start()
    {
        _animator = GetComponent<Animator>(); //アニメーターを取得
        Destroy(this.gameObject, _animator.GetCurrentAnimatorStateInfo(0).length); //アニメーションの再生時間を取得して破壊
    }
}
