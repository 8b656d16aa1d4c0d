/*
 * Keeps a list of enemy stat records in a ScriptableObject asset and exposes it through a static
 * Entity that is loaded from Resources by the name in PATH. EnemyStatus keeps its fields
 * serialized for the Inspector and exposes them through read-only properties.
 */
using System.Collections.Generic;
using UnityEngine;
 
[CreateAssetMenu(fileName = "EnemyStatusData", menuName = "ScriptableObject/EnemyStatusData", order = 0)]
public class EnemyStatusData : ScriptableObject
{
    public List<EnemyStatus> EnemyStatusList = new List<EnemyStatus>();

    private static EnemyStatusData _entity;
    public static EnemyStatusData Entity
    {
        get
        {
            // Loads on first access and then caches the result; a missing asset logs an error and
            // returns null, so the next access tries to load it again.
            if (_entity == null)
            {
                _entity = Resources.Load<EnemyStatusData>(PATH);
                if (_entity == null)
                {
                    Debug.LogError(PATH + "not found. You should check it.");
                }
            }
            return _entity;
        }
    }
    private static string PATH = "EnemyStatusData";
}
[System.Serializable]
public class EnemyStatus
{
    [SerializeField]
    private string NAME = "name";

    //HP:ヒットポイント（残りのHPに等しいダメージを受けると倒せる数値）
    [SerializeField]
    private int HP;

    //ATK:攻撃力

    [SerializeField]
    private int ATK;

    //DEF:防御力

    [SerializeField]
    private int DEF;

    //SPD:素早さ…行動する順番に関係する数値
    //素早さが四捨五入で小数点第一位になるまで敵行動する回数と味方が行動する回数が合わないかもしれない
    //15.00　→　15
    //15.25　→　15
    //15.50　→　15
    //15.75　→　16
    //になると味方が少ない時に詰む
    [SerializeField]
    private int SPD;

    //EXP:倒したときに得られる経験値
    [SerializeField]
    private int EXP;


    public string name => NAME;
    public int hp => HP;
    public int atk => ATK;
    public int def => DEF;
    public int spd => SPD;
    public int exp => EXP;
}
