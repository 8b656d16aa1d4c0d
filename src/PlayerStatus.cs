using UnityEngine;

[System.Serializable]
public class PlayerStatus
{
    /// <summary>
    /// These field values are what a new PlayerStatus holds, and they are what PushSaveButton
    /// writes.
    /// </summary>
    public int playerLV = 1000000, playerEXP = 1000, playerHP = 100, playerATK = 50, playerDEF = 25, playerSPD = 10, playerJMP = 5;
    //プレイヤーのステータス
    //LV:プレイヤーの現在のレベル
    //EXP:プレイヤーの現在の経験値

    //HP:ヒットポイント（残りのHPに等しいダメージを受けると倒される数値）
    //ATK:攻撃力
    //DEF:防御力

    //SPD:素早さ…行動する順番に関係する数値
    //素早さが四捨五入で小数点第一位になるまで敵行動する回数と味方が行動する回数が合わないかもしれない
    //15.00　→　15
    //15.25　→　15
    //15.50　→　15
    //15.75　→　16
    //になると味方が少ない時に詰む

    //JMP:ジャンプ力

}
