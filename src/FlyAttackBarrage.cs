/*
 * Moves one projectile along its own local up axis at BarrageSpeed per second once
 * BarrageMoveStart is called. LookAtPlayer tilts the existing rotation by the angle between the
 * horizontal and the line joining barrage and target, and takes the sign from the stored
 * direction. BarrageEnd deactivates the object.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]


public class FlyAttackBarrage : MonoBehaviour
{
    private Vector3 PlayerPosition;
    private Vector3 BarragePosition;
    private bool BarrageAvailable;
    private int BarrageDirection;
    private float BarrageSpeed;
    // Start is called before the first frame update
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
        if (BarrageAvailable) {
            BarrageMove();
        }
      
    }

    void BarrageMove() {

        Vector3 MoveDistances = new Vector3(0, BarrageSpeed*Time.deltaTime, 0);
        transform.Translate(MoveDistances, Space.Self);

       }

    public void LookAtPlayer()
    {
        //原則
        //プレイヤーからbulletへの向きベクトル　
        //ベクトルPB(i,j) = bullet(x:Bx,Y:By) - PlayerPosition(x:Px,y:Py) = (Bx-Px, By-Py)

        //ある向きをなす方向ベクトルCはQuaternionを用いて求める。
        //通常の2Dでは右向きベクトルを基本と考えるので
        //arctan2(Bx-Px ,By-Py)  ⇔  By-Py cosθ = Bx-Px sinθ
        //    反時計回りをθ軸正方向,時計回りθ軸負方向となるので
        //    Bx-Px/ By-Py = tanθを変形してθ = Arctan(By-Py/Bx-Px)
        //    方向ベクトルC = Quaternion.euler(0,0,θ) * ベクトルPBでPB方向のθ回転させた方向ベクトルを算出する。
        //    Quaternion cは依然として2ベクトルの外積で求まるが、回転によるZ軸方向の修正値に該当する。
        //    なので、cを求められるが、そのままz軸成分を求めることが出来ないためcを求める意味がない
        //    そのためオイラー角度であるθ(rad)を求め分解するのが一番わかりやすく実装できる。


        BarragePosition = transform.position;
        Debug.Log("BarragePosition is x=" + BarragePosition.x +" , y=" + BarragePosition.y);
        Debug.Log("PlayerPosition is x=" + PlayerPosition.x + " , y=" + PlayerPosition.y);
        Vector2 LookVector = new Vector2((BarragePosition.x - PlayerPosition.x), (BarragePosition.y - PlayerPosition.y));
        Debug.Log("LookVector is x = " + LookVector.x + ", y = " + LookVector.y);

   

        Debug.Log("LookVector.sqrMagnitude :" + LookVector.sqrMagnitude);
        // Cos2 is the squared cosine of the angle to the vertical, so acos(1 - 2*Cos2) is twice
        // the angle to the horizontal, and theta is that angle in degrees, 0 to 90, signed by
        // BarrageDirection. Example: a LookVector of (3, 3) gives a Cos2 of 0.5 and a theta of 45.
        float Cos2 = Mathf.Pow(LookVector.y, 2) / LookVector.sqrMagnitude;


        float theta = BarrageDirection * 180 * Mathf.Acos(1 - 2 * Cos2) / (2f * Mathf.PI);

        Debug.Log("theta :" + theta);

        Quaternion deltaRotation = Quaternion.Euler(0, 0, theta);
        // Composed onto the rotation from BarrageSetPosition: boss direction 1 gives z -90 and a
        // BarrageDirection of -1, so a 45-degree line ends at z -135, with local up pointing down
        // and to the right.
        transform.rotation *= deltaRotation;

    }

    public void PlayerPointSetting(Vector3 playerposition) { 
        PlayerPosition = playerposition;
        LookAtPlayer();
    }

    public void BarrageMoveStart() { 
        BarrageAvailable = true;
    }

    public void BarrageEnd()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void BarrageSpeedSetting(float barrageSpeed) {
        BarrageSpeed = barrageSpeed;
    }

    public void BarrageDirectionSetting(int direction) { 
        BarrageDirection = -1 * direction;
    }
}
