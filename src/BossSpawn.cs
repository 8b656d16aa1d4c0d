using UnityEngine;

/// <summary>
/// Brings the stage's boss in when the Player enters this trigger, and reports once that boss is
/// killed.
/// </summary>
public class BossSpawn : MonoBehaviour
{
    [SerializeField]
    private GameObject boss; // シーンに非アクティブで置いたボス
    private EnemyStatusManager bossStatus;
    private bool spawned;

    public bool bossdefeated { get; private set; }

    void Start()
    {
        bossStatus = boss.GetComponent<EnemyStatusManager>();
    }

    void Update()
    {
        // ボスが倒されたらステージクリア
        if (spawned && bossStatus.IsKilled())
        {
            bossdefeated = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!spawned && collision.CompareTag("Player"))
        {
            spawned = true;
            boss.SetActive(true);
        }
    }
}
