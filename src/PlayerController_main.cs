/*
 * Drives a 2D platform character each frame from raw input. The right mouse button starts a timed
 * level dash, allowed once per airborne stretch. Held Space gives a variable-height jump, and
 * Space or W beside a wall kicks away from it. S halves the collider to crouch and, with the right
 * button while grounded, starts a timed slide. Movement sets Rigidbody2D velocity directly, and
 * ground and wall contact come from 0.1-unit box casts against GroundLayermask. Update's order
 * matters: contact and facing are read first, dash or walking sets x velocity, then jump, wall
 * kick, fall cap and slide adjust it.
 */
using UnityEngine;

public class PlayerController_main : MonoBehaviour
{
    [SerializeField]
    private float xSpeed;//横移動速度

    /// <summary>
    /// Kept between frames, so standing still leaves the last facing in place for the next dash or
    /// slide.
    /// </summary>
    private int playerdirection = 1;//プレイヤーの向き右を基準(xSpeedに負の値を掛ける)

    [SerializeField]
    private float dashSpeed;//ダッシュ中の横移動速度

    [SerializeField]
    private float dashTime;//ダッシュの持続時間

    private int playerdirection_dash;//プレイヤーのダッシュ始動時の向き右を基準(dashSpeedに負の値を掛ける)

    private float x_input;//横入力値

    private float y_input;//縦入力値

    private float dashTimer;//ダッシュの持続時間計測用タイマー

    private float dash_yCoordinate;//ダッシュ始動時のY座標

    private bool dash;//ダッシュ状態

    private bool dash_startInput;//ダッシュに移行する

    private bool dash_inair;//空中ダッシュの制御


    [SerializeField]
    private float jumpPower;//ジャンプ時に加わる力

    [SerializeField]
    private float xWallJumpPower;//壁キック時に横方向に加わる力

    [SerializeField]
    private float maxDownSpeed;//落下中の速度(負の値にすると上りに対応される)

    [SerializeField]
    private float jump_maxHold;//押し続けてジャンプし続ける時間

    [SerializeField]
    private float friction;//摩擦係数

    private float jump_presslength;//ジャンプキーが押されている時間

    /// <summary>
    /// Holds the Inspector fall cap; maxDownSpeed is overwritten during a wall slide and restored
    /// from this value.
    /// </summary>
    private float downspeed;//basemaxDownSpeedの値を保存する変数

    private bool jump_input;//ジャンプする

    private bool jump_inputdown;//瞬間ジャンプする

    private bool jump_inputw;//押した瞬間ジャンプする(デバッグ用)

    private bool isgrounded;//接地判定

    private bool jump_onaction;//ジャンプ中か

    [SerializeField]
    private LayerMask GroundLayermask;//地面の判定

    [SerializeField]
    private float slidingSpeed;//スライディング時の横移動速度

    [SerializeField]
    private float slidingTime;//スライディングの持続時間

    private Vector2 Colsize;//プレイヤーのColliderサイズ格納

    private Vector2 Coloffset;//プレイヤーのCollideroffest格納

    private int playerdirection_sliding;//プレイヤーのスライディング始動時の向き右を基準

    private float slidingTimer;//スライディングの持続時間計測用タイマー

    private bool squat;//しゃがみ状態

    private bool sliding;//スライディング状態

    [SerializeField]
    private BoxCollider2D Collider;//プレイヤーのコライダー

    private Rigidbody2D rb;//プレイヤーの速度

    /// <summary>
    /// Halving the height raises the bottom edge by a quarter of the original height, so a 0.25
    /// drop keeps the feet level only when that height is 1.
    /// </summary>
    private float Colposition = 0.25f;//Colliderの補正量


    // Start is called before the first frame update
    void Start()
    {
        downspeed = maxDownSpeed;
        rb = GetComponent<Rigidbody2D>();//プレイヤーの速度を取得
        Colsize = Collider.size;//プレイヤーのColliderのサイズを取得
        Coloffset = Collider.offset;//プレイヤーのColliderのoffsetを取得
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;//プレイヤーの座標を取得

        // Grounding is sampled once, before this frame's movement, while the wall checks below
        // cast afresh on each call.
        isgrounded = IsGrounded();//足元と設置可能物の当たり判定を取得

        x_input = Input.GetAxisRaw("Horizontal");//水平方向の入力を-1、0、1の整数で取得

        playerdirection = PlayerDirection();//プレイヤーの向きを判定

        dash_startInput = Input.GetMouseButtonDown(1);//ダッシュの押下状態を取得

        //ダッシュ状態で入力した場合
        if (dash_startInput && !sliding && !dash_inair)
        {
            // Starting a dash in the air marks the air dash as used; only landing or touching a
            // wall clears it, so there is one air dash per jump.
            if (!isgrounded)//接地していない場合
            {
                dash_inair = true;//空中ダッシュ判定 =true
            }
            dash = true;//ダッシュ状態にする

            dash_yCoordinate = pos.y;//ダッシュ前のY座標を保存
        }
        if (dash)//ダッシュ状態
        {
            // A zero timer marks the first dash frame, and the facing taken here holds for the
            // whole dash even if the input reverses.
            if (dashTimer == 0)
            {
                playerdirection_dash = playerdirection;//最初の一回だけダッシュした瞬間の向きを記憶
            }

            dashTimer += Time.deltaTime;//タイマー再生

            //壁にある場合ダッシュの継続を止める
            if (IsWalled())
            {
                dashTimer = 0;//タイマーを初期化
                dash = false;//ダッシュを止める
                dash_inair = false;//空中ダッシュ判定を偽に
            }
            else if (dashTimer < dashTime)//指定した時間よりも経っていない場合
            {
                Debug.Log("Dash");
                // Zeroing y velocity and snapping back to the start height keeps the dash level
                // against gravity; a dashTime of 0.2 gives about 0.2 s of straight travel.
                rb.velocity = new Vector2(playerdirection_dash * dashSpeed, 0);//右向きを基準にした速度を与える
                pos.y = dash_yCoordinate;//ダッシュ状態でのプレイヤーのY座標をダッシュ前に戻す
                transform.position = pos;//座標に適用する
            }
            else//指定した時間よりも時間が経過した場合
            {
                // dash_inair stays set on a timed finish, so after an air dash the next one waits
                // for landing or a wall.
                dashTimer = 0;//タイマーを初期化
                dash = false;//ダッシュ状態を解除
                Debug.Log("Dash Finished");

            }


        }
        else//ダッシュ以外の横移動
        {
            //壁に接しているときの判定
            if (IsRightWalled() && x_input > 0)
            {
                //入力を消して移動を止める
                x_input = 0;
                //落下中の場合
                if (rb.velocity.y <= 0)
                {
                    // Pressing into a wall while falling divides the fall cap by friction:
                    // downspeed 10 with friction 4 gives 2.5, and friction 0 makes the cap
                    // infinite.
                    maxDownSpeed = downspeed / friction;
                }
            }
            else if (IsLeftWalled() && x_input < 0)
            {
                //入力を消して移動を止める
                x_input = 0;
                //落下中の場合
                if (rb.velocity.y <= 0)
                {
                    maxDownSpeed = downspeed / friction;
                }
            }
            else
            {
                // Any frame that is not pressing into a wall restores the normal cap; pressing in
                // while rising leaves the cap unchanged.
                maxDownSpeed = downspeed;
            }

            rb.velocity = new Vector2(x_input * xSpeed, rb.velocity.y); // 入力値を移動速度に適用して物理演算(y速度はそのまま取得して格納)

        }

        if (isgrounded)
        {
            dash_inair = false;//空中ダッシュ判定を偽に
        }

        y_input = Input.GetAxisRaw("Vertical");//垂直方向の入力を-1、0、1の整数で取得

        jump_input = Input.GetKey("space");//ジャンプキーを押し続けたら(Spaceキー)
        jump_inputdown = Input.GetKeyDown("space");//ジャンプキーを押したら(Spaceキー)
        jump_inputw = Input.GetKeyDown("w");//ジャンプキーを押したら(wキー)

        if (jump_input)//ジャンプ入力がtrue
        {
            //押した瞬間地上にいた場合
            if (isgrounded && jump_presslength == 0)
            {
                // The press frame only arms the jump, and upward velocity starts on the next held
                // frame.
                jump_onaction = true;//ジャンプを有効にする
            }
            //ジャンプが有効かつ規定値までジャンプできる猶予があるとき
            else if (jump_onaction && jump_presslength <= jump_maxHold)
            {
                // Velocity is reset to 0.78 × jumpPower on every held frame until jump_maxHold
                // seconds, so longer holds rise higher; a jumpPower of 10 gives 7.8.
                rb.velocity = new Vector2(rb.velocity.x, jumpPower * 0.78f);//接地していればジャンプ(y速度を上昇)
            }
            // Time accumulates even when no jump was armed, so Space held while landing needs a
            // release and a new press before it jumps.
            jump_presslength += Time.deltaTime;//ジャンプまでの猶予加算
        }
        else//ジャンプ入力がfalse
        {
            jump_onaction = false;//ジャンプを無効にする
            jump_presslength = 0;//ジャンプまでの猶予初期化
        }

        //左に接しているとき
        if (IsLeftWalled())
        {
            //ジャンプボタンを押した瞬間
            if ((jump_inputdown || jump_inputw) && !jump_onaction)
            {
                // Kicks only on a press that did not arm a ground jump, so beside a wall on the
                // ground the normal jump wins; the left wall is checked first.
                rb.velocity = new Vector2(xWallJumpPower, jumpPower);//プレイヤーを右の方向へジャンプさせる
                Debug.Log("LeftWallKick");
            }
        }
        //右に接しているとき
        else if (IsRightWalled())
        {
            //ジャンプボタンを押した瞬間
            if ((jump_inputdown || jump_inputw) && !jump_onaction)
            {
                rb.velocity = new Vector2(-xWallJumpPower, jumpPower);//プレイヤーを左の方向へジャンプさせる
                Debug.Log("RightWallKick");
            }
        }

        // Here maxDownSpeed is a positive magnitude: 10 caps falling at -10, or at -2.5 during a
        // wall slide with friction 4.
        if (rb.velocity.y <= -maxDownSpeed)//下向きの速度が設定値以下の時
        {
            rb.velocity = new Vector2(rb.velocity.x, -maxDownSpeed);//下向きの速度を指定値に固定
        }


        squat = Input.GetKey("s");//しゃがむ入力

        //しゃがんだとき
        if (squat)
        {
            //プレイヤーのColliderのサイズ設定
            Collider.size = new Vector2(Colsize.x, Colsize.y / 2);
            // Size and offset are rebuilt from the stored originals every frame, so holding S does
            // not keep shrinking the collider.
            Collider.offset = new Vector2(Coloffset.x, Coloffset.y - Colposition);

            //しゃがんだ状態でダッシュ+接地している場合
            if (isgrounded & Input.GetMouseButtonDown(1))
            {
                // The same press also starts a dash earlier in Update, because the dash check
                // ignores crouching; while both run, the slide's later write sets x.
                sliding = true;//スライディング状態
            }
        }
        else
        {
            //Colliderサイズを元に戻す
            Collider.size = new Vector2(Colsize.x, Colsize.y);
            Collider.offset = new Vector2(Coloffset.x, Coloffset.y);
        }

        if (sliding)//スライディング状態の時
        {
            if (slidingTimer == 0)
            {
                playerdirection_sliding = playerdirection;//最初にプレイヤーの向きを記憶
            }

            // Leaving the ground ends the slide, so it carries on only while grounded; the run-out
            // timer ends it below, so the next slide starts afresh.
            if (!isgrounded)
            {
                sliding =false;
                slidingTimer = slidingTime;
            }

            slidingTimer += Time.deltaTime;//タイマー再生

            // After an airborne exit the timer already equals slidingTime, so this test fails and
            // the reset branch runs in the same frame.
            if (slidingTimer < slidingTime)//指定した時間経ってない場合
            {
                Debug.Log("Sliding");
                // Only x is forced, so gravity still acts during a slide, unlike during the dash.
                rb.velocity = new Vector2(playerdirection_sliding * slidingSpeed, rb.velocity.y);//スライディングの速度を適用
            }
            else
            {
                slidingTimer = 0;//タイマーを初期化
                sliding = false;//スライディング状態解除
                Debug.Log("Sliding Finished");
            }
        }
    }

    private bool IsGrounded()//接地しているかを返す
    {
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0, Vector2.down, 0.1f, GroundLayermask);//プレイヤー大きさの当たり判定で下方向に0.1の値で判定(地面であればtrue)
    }

    private bool IsLeftWalled()//左方向に設置しているかを返す
    {
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0, Vector2.left, 0.1f, GroundLayermask);
    }

    private bool IsRightWalled()//右方向に接地しているかを返す
    {
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0, Vector2.right, 0.1f, GroundLayermask);
    }

    private bool IsWalled()//どちらかの壁に触れているかを返す
    {
        return IsLeftWalled() || IsRightWalled();
    }

    private int PlayerDirection()//プレイヤーの向きを返す
    {
        // Any value other than exactly 1 or -1, including 0, keeps the previous facing.
        if (x_input == 1)
        {
            return 1;
        }
        else if (x_input == -1)
        {
            return -1;
        }
        else
        {
            return playerdirection;
        }
    }
}
