/*
 * At Start, logs the name of the first enemy in the loaded EnemyStatusData list.
 */
using UnityEngine;

public class ReadEnemystatusdata_Test : MonoBehaviour
{
    EnemyStatusData enemystatusdata;

    void Start()
    {
        enemystatusdata = EnemyStatusData.Entity;

        Debug.Log(enemystatusdata.EnemyStatusList[0].name);
    }
}
