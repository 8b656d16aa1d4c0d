/*
 * Lets an animation event destroy the game object this component sits on.
 */
using UnityEngine;


//アニメーションイベントでフレームで呼び出すため用
public class AnimSymbolEffect : MonoBehaviour
    {
        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }
     
    }
