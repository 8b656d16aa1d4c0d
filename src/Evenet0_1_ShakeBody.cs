/*
 * Runs a timed body-shake event and is meant to be called once per frame through
 * ShakeBodyHandlingForGraph, which returns true while the event is still running. Each accepted
 * Space press spends one of three shakes and queues six steps, spaced 0.05 s apart, that nudge
 * playerObject left and right by moveWidth. Meanwhile the TextMeshPro text waits five seconds and
 * then fades toward full opacity. Once all shakes and steps are spent, the object deactivates
 * itself.
 */
using UnityEngine;
using TMPro;


public class Evenet0_1_ShakeBody : MonoBehaviour
{
    [SerializeField]
    private GameObject playerObject;//関数実行時にPlayer移動するため
    /// <summary>
    /// Starts at 3 and drops by one on each accepted press. Reaching 0 is one of the conditions
    /// IsFinished checks.
    /// </summary>
    private int leftShakeBodyTimes = 3;//残りx秒揺れる回数
    /// <summary>
    /// Set to 6 on each press. Even values step left and odd values step right, so 6..1 gives left,
    /// right, left, right, left, right, and the player ends where it started.
    /// </summary>
    private int leftMoveTimes = 0;//残りの移動回数(移動一回につき50ms)
    private Vector3 moveWidth = new Vector3(0.1f, 0.0f, 0.0f);//Playerの移動する幅
    private float moveTimeInterval = 0.0f;//移動するまでの時間を計算
    private const float intervalValue = 0.05f;//移動する間隔(単位：["sec"])
    private float waitForDisplayTextTime = 5.0f;//5秒間テキストを表示しつづける(単位：["sec"])
    [SerializeField]
    private TextMeshProUGUI textMeshPro;//演出に必要


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }



    // イベント発生させる用の関数
    public bool ShakeBodyHandlingForGraph()
    {
        // テキストの表示が100%になるまで表示する時間を伸ばす、満タンになるまで加算する
        if(textMeshPro.color.a < 0.99f)
        {
            // テキスト表示時間が過ぎるまで不透明に変更させる
            if(waitForDisplayTextTime < 0.0f)
            {
                // Runs only after waitForDisplayTextTime has gone below zero. Alpha then grows by
                // 0.4 per second, so from 0 it passes 0.99 after about 2.5 seconds and the fade
                // stops.
                textMeshPro.color += new Color(0.0f, 0.0f, 0.0f, 0.4f * Time.deltaTime);
            }
            // 時間が経過する
            else
            {
                waitForDisplayTextTime -= Time.deltaTime;
            }

        }



        // 一定時間経たないと移動しないようにする（50[ms]経たないと移動しない）
        if (moveTimeInterval >= 0.0f)
        {
            // Counts down in seconds and may end slightly below zero. The <= 0 checks here and in
            // canShake treat that as elapsed.
            moveTimeInterval -= Time.deltaTime;//frame-rateに依存しないようにする
        }

        // 移動することが可能か確認する
        if (leftMoveTimes > 0 && moveTimeInterval <= 0.0f)
        { 
            // 左右に移動させるために
            if (leftMoveTimes % 2 == 0)
            {
                // While leftShakeBodyTimes is 1, the second press has been used, and every step of
                // that shake is doubled to 0.2 units. The doubling applies to both directions, so
                // the net displacement still returns to zero.
                playerObject.transform.position -= moveWidth;
                // 移動しすぎないように調整
                if(leftShakeBodyTimes == 1)
                {
                    playerObject.transform.position -= moveWidth;
                }
            }
            else
            {
                playerObject.transform.position += moveWidth;
                // 移動しすぎないように調整
                if (leftShakeBodyTimes == 1)
                {
                    playerObject.transform.position += moveWidth;
                }

            }
            leftMoveTimes--;
            // Resetting the interval after every step keeps steps at least 0.05 s apart, whatever
            // the frame rate.
            moveTimeInterval = intervalValue; // インターバルを作動させて治す
        }

        // Runs after the step logic. After the sixth step the interval is still running, so
        // canShake rejects presses until it elapses.
        ShakeBody();

        //全て揺らし終わったら、非表示にする
        if (IsFinished() == true)
        {
            // After deactivating, the return below is false, which tells the caller the event has
            // ended.
            this.gameObject.SetActive(false);
        }
        
        return !IsFinished();
    }

    // GameObjectを揺らす
    public void ShakeBody()
    {
        // 揺らすことが可能か確認する
        if (canShake() == true)
        {
            // SPACE KEYが押されたら実行する
            if (Input.GetKeyDown(KeyCode.Space) == true)
            {
                // A press is counted only when canShake allows it, so presses during a running
                // shake are dropped.
                leftShakeBodyTimes--;
                // 奇数回は右から始めて左に移動させるために
                leftMoveTimes = 6;
                
                
            }
        }
    }

    // 揺らすことが可能か確認する
    private bool canShake()
    {
        // A new shake needs shakes remaining, all six previous steps done, and their final
        // interval elapsed.
        if (leftShakeBodyTimes > 0 && leftMoveTimes <= 0 && moveTimeInterval <= 0.0f)
            return true;
        return false;
    }

    // 揺らし終わっているかの確認
    public bool IsFinished()
    {
        // Becomes true only after the third shake's last step and interval have finished.
        if(leftShakeBodyTimes == 0 && 
            leftMoveTimes == 0 && moveTimeInterval <= 0.0f)
            return true;

        return false;
    }


}
