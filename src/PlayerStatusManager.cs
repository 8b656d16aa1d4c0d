/*
 * Player status manager whose ReadyStaus gives nowhp the value 1000.
 */
using UnityEngine;

public class PlayerStatusManager : StatusManager
{
    //ステータスのセット
    public void ReadyStaus()
    {
        //ステータスの操作
        SetStatus("nowhp", 1000);
    }

}
