using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anything an attack can hurt: the player and the enemies.
/// </summary>
public interface IDamageable
{
    // objは攻撃してきたオブジェクト、atkは攻撃力、parは攻撃の種別
    void Attacked(GameObject obj, float atk, List<string> par = null);
}
