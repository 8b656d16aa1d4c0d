/*
 * Keeps a pool of barrage objects, one per offset in BarragePositionAtBoss, and passes the boss's
 * commands on to every one. Start builds the pool inactive and collects each FlyAttackBarrage
 * component into a list parallel to AttackBarrages. The boss calls BarrageSetPosition,
 * BarrageSpeedSetting and FlyAttackInAir in that order, then BarragesMoveStart each frame and
 * BarragesIsEnd when the attack ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class Area1BossFlyAttack : MonoBehaviour
{
    [SerializeField]
    private GameObject _barragePrefab;


    [SerializeField]
    private List<GameObject> AttackBarrages = new List<GameObject>();


    [SerializeField]
    private List<Vector3> BarragePositionAtBoss = new List<Vector3>();


    private List<FlyAttackBarrage> flyattackbarrages = new List<FlyAttackBarrage>();

    private float BarrageSpeed;

    void Start()
    {
        BarrageInstant();
        foreach (GameObject AttackBarrage in AttackBarrages)
        {
            FlyAttackBarrage flyAttackBarrage = AttackBarrage.GetComponent<FlyAttackBarrage>();
            flyattackbarrages.Add(flyAttackBarrage);
        }

    }

    void BarrageInstant()
    {
        for (int i = 0; i < BarragePositionAtBoss.Count ; i++)
        {
            // Clones start inactive, so they stay hidden until FlyAttackInAir shows them.
            GameObject barrage = Instantiate(_barragePrefab);
            barrage.SetActive(false);
            AttackBarrages.Add(barrage);
        }
    }

    // Update is called once per frame
    void Update()
    {





    }

    /// <summary>
    /// Aims each barrage at the given point before activating it, so the barrages appear already
    /// turned.
    /// </summary>
    public void FlyAttackInAir(Vector3 playerPosition)
    {

        foreach (FlyAttackBarrage flyAttackBarrage in flyattackbarrages) { 
            
            flyAttackBarrage.PlayerPointSetting(playerPosition);
            flyAttackBarrage.BarrageSpeedSetting(BarrageSpeed);

        }

        foreach (GameObject AttackBarrage in AttackBarrages)
        {

            AttackBarrage.SetActive(true);

        }

    }


    public void BarrageSetPosition(int direction) {
        for (int i = 0; i < BarragePositionAtBoss.Count; i++)
        {

            AttackBarrages[i].transform.position = BarragePositionAtBoss[i] + transform.position;
            // Replaces the rotation rather than adding to it: direction 1 gives z -90, which turns
            // the barrage's local up to the right, and -1 gives +90, which turns it to the left.
            AttackBarrages[i].transform.rotation = Quaternion.Euler(0, 0, -1*direction*90);
            flyattackbarrages[i].BarrageDirectionSetting(direction);

        }
    }


    public void BarrageSpeedSetting(float barrageSpeed) {

        BarrageSpeed = barrageSpeed;

        foreach (FlyAttackBarrage flyattackbarrage in flyattackbarrages)
        {

            flyattackbarrage.BarrageSpeedSetting(BarrageSpeed);
        }
    }


    public void BarragesMoveStart() {

        foreach (FlyAttackBarrage flyAttackBarrage in flyattackbarrages)
        {

            flyAttackBarrage.BarrageMoveStart();

        }

    }


    public void BarragesIsEnd() {

        foreach (FlyAttackBarrage flyAttackBarrage in flyattackbarrages)
        {

            flyAttackBarrage.BarrageEnd();

        }


    }
}
