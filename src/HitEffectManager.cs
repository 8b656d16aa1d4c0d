/*
 * Destroys its own game object when HitEffectDestory is called.
 */
using UnityEngine;

public class HitEffectManager : MonoBehaviour
{
   public void HitEffectDestory()
    {
        Destroy(this.gameObject);
    }
}
