/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class EnemyEffectController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
