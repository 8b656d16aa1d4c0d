/*
 * Runs a 2D platformer player. Each frame, Update either handles death, when the status manager
 * reports the player killed, or reads keys into direction and button flags. When not paused by the
 * system, by knockback or by an event stop, it applies movement and then attacks. Movement sets
 * velocity and animator state from input, then adds dash, squat and slide, jumps, wall slides and
 * wall kicks, and a fall-speed cap, with ground and wall contact taken from short box casts.
 * Attacks wait on a cooldown and either fire a bullet from a fixed pool or enable a sword hitbox,
 * while damage received through IDamageable starts invulnerability and knockback coroutines.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour, IDamageable
{

    /// <summary>
    /// Facing: 1 for right, -1 for left. Horizontal input sets it unless a swing is running, and
    /// dash, slide, bullet and sword direction all read it.
    /// </summary>
    private int playerdirection = 1;

    [SerializeField] private float xWallJumpPower = 1;

    [SerializeField] private BoxCollider2D Collider;
    [SerializeField] private LayerMask GroundLayermask;

    private int preMove = 0;
    private int nowMove = 0;
    private int sustainFrame = 0;
    /// <summary>
    /// Last resolved left/right state (-1, 0 or 1); when both keys are held, KeyInput uses it to
    /// decide which key wins.
    /// </summary>
    private int leftRightInput = 0;
    private int upDownInput = 0;


    [SerializeField] private float dashspeed_ratio;
    [SerializeField] private float dashTime;
    private int playerdirection_dash;
    /// <summary>
    /// Seconds into the current dash; 0 marks a dash whose first frame has not run yet, which is
    /// when its direction is chosen.
    /// </summary>
    private float dashTimer;
    /// <summary>
    /// World y captured when the dash starts; every dash frame snaps the player back to this
    /// height.
    /// </summary>
    private float dash_yCoordinate;
    private bool dash;
    private bool dash_startInput;
    /// <summary>
    /// Set by a dash started in the air; it blocks another air dash until the player lands or
    /// clings to a wall.
    /// </summary>
    private bool dash_inair;

    [SerializeField] private float maxDownSpeed;

    [SerializeField] private float jump_maxHold;
    /// <summary>
    /// Grows only in a frame where the ground-jump branch runs and is zeroed in every other frame.
    /// A wall kick requires 0, so a press already used as a ground jump cannot also kick off a
    /// wall.
    /// </summary>
    private float jump_presslength = 0;
    /// <summary>
    /// Counts down after a wall kick. While it is positive, Movement leaves x velocity alone so
    /// input does not cancel the kick's push. It starts at 0.1, so the first 0.1 s behave the same
    /// way.
    /// </summary>
    private float wall_jump_time = 0.1f;

    /// <summary>
    /// Divisor for the fall cap while clinging to a wall; maxDownSpeed 10 with friction 4 caps the
    /// fall at 2.5.
    /// </summary>
    [SerializeField] private float friction;

    /// <summary>
    /// Pool size and so the number of bullets that can be alive at once. It is read in Start, where
    /// the pool is built.
    /// </summary>
    [SerializeField] private int bullet_lim = 3;

    /// <summary>
    /// Multiplier on horizontal speed while a ground sword swing has attackSlowing set.
    /// </summary>
    [SerializeField] private float attack_slow;
    /// <summary>
    /// Cooldown in seconds started by a bullet shot.
    /// </summary>
    [SerializeField] private float attack1Interval = 1;
    /// <summary>
    /// Cooldown in seconds started by a sword swing.
    /// </summary>
    [SerializeField] private float attack2Interval = 0.2f;
    [SerializeField] private float downAttackBouncePower = 0.5f;
    [SerializeField] private float atk_bounce_pow = 0.5f;

    [SerializeField] private float dmg_inv_time = 0.5f;
    [SerializeField] private float kb_pow = 20f;
    [SerializeField] private float knockback_time = 0.2f;


    [SerializeField] private float slidingspeed_ratio;
    [SerializeField] private float slidingTime;
    private Vector2 Colsize, Coloffset;
    private int playerdirection_sliding;
    private float Colposition;
    private float slidingTimer;
    private bool sliding;
    private bool wallJumping;

    [SerializeField] private GameObject bullet_obj;
    [SerializeField] private Transform bullet_spos;

    /// <summary>
    /// Pool filled in Start; BulletAttack reuses inactive entries and replaces any that were
    /// destroyed.
    /// </summary>
    System.Collections.Generic.List<GameObject> bullet_list;


    [SerializeField] private GameObject sword_obj;
    [SerializeField] private GameObject sword_up_obj;
    [SerializeField] private GameObject sword_down_obj;

    /// <summary>
    /// Remaining attack cooldown in seconds; a new attack needs it at 0 or less.
    /// </summary>
    float currentAttackTime;
    /// <summary>
    /// Facing captured when a swing starts. Attack forces playerdirection back to it during the
    /// swing, and a horizontal air bounce pushes the opposite way.
    /// </summary>
    private int atk_dir;
    private int atk_dir_vert;
    private bool attacking;
    private bool air_attacking;
    private bool air_up_attacking;
    private bool air_down_attacking;
    private bool attackSlowing;
    private bool horizonal_attack;
    private bool damaged;
    private bool knockback;
    public int getPlayerDirection()
    {
        return playerdirection;
    }
    //入力フラグ 
    float x_input;
    float y_input;
    bool jump_input;
    bool attack_input;
    bool bullet_attack_input;
    bool attack1_input;
    bool attack2_input;
    bool action_input;
    bool menu_input;

    //各種コンポーネント
    private Rigidbody2D rb;
    private Animator animator;
    private PlayerStatusManager psm;
    private KeyConfig keyconfig;

    /// <summary>
    /// Starts true, so the player cannot move or attack until UnlockStopForEvent is called.
    /// </summary>
    private bool stopFlagForEvent = true; //イベントなどによる停止

    private bool enable_dash;
    public bool EnableDash
    {
        get { return enable_dash; }
        set { enable_dash = value; }
    }
    
    private bool enable_walljump;
    public bool EnableWalljump
    {
        get { return enable_walljump; }
        set { enable_walljump = value; }
    }
    
    private bool enable_bulletattack;
    public bool EnableBulletattack
    {
        get { return enable_bulletattack; }
        set { enable_bulletattack = value; }
    }

    /// <summary>
    /// Mirrors damaged: true during the invulnerability window after a hit.
    /// </summary>
    private bool _isAttacked = false;
    public bool IsAttacked
    {
        get { return _isAttacked; }
        set { _isAttacked = value; }
    }

    private bool _isDeath = false;
    public bool IsDeath
    {
        get { return _isDeath; }
        set { _isDeath = value; }
    }

    
    [SerializeField] AudioClip _slashSE;
    [SerializeField] AudioClip _deathSE;
    [SerializeField] AudioClip _damagedSE;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        psm = GetComponent<PlayerStatusManager>();
        animator = GetComponent<Animator>();
        // The enum's integer is what reaches the animator, not its name.
        animator.SetInteger("AnimationNum", (int)PlayerState.Idle);

        // BoxCollider2Dサイズを取得
        Colsize = Collider.size;
        Coloffset = Collider.offset;
        
        // A quarter of the collider height: a size y of 2 gives 0.5.
        Colposition = Colsize.y / 4;

        bullet_list = new System.Collections.Generic.List<GameObject>();
        // Bullets are created up front and parked inactive, so firing only toggles activity.
        for (int i = 0; i < bullet_lim; i++)
        {
            GameObject bullet = Instantiate(bullet_obj, bullet_spos.position, Quaternion.identity);
            bullet_list.Add(bullet);
            bullet.SetActive(false);
        }

        // Hitboxes start hidden; SwordAttack enables one, and its SwordController hides it again
        // when its timer runs out.
        sword_obj.SetActive(false);
        sword_up_obj.SetActive(false);
        sword_down_obj.SetActive(false);

        keyconfig = GetComponent<KeyConfig>();
    }

    // Update is called once per frame
    void Update()
    {

        // Death is checked before input. Death disables the GameObject, which stops Update until
        // Init reactivates it.
        if (psm.IsKilled())
        {
            Death();
        }
        else
        {

            // Input is read even while movement is locked, so the flags are current on the frame
            // CanMove turns true.
            KeyInput();

            if (CanMove())
            {

                // Movement runs before Attack, so attackSlowing set by this frame's swing first
                // slows velocity on the next frame.
                Movement();

                Attack();

            }

        }

    }

    /// <summary>
    /// Each value is the integer written to the animator's AnimationNum parameter.
    /// </summary>
    enum PlayerState
    {
        Init = -1,
        Idle = 0,
        Walk = 1,
        Dash = 2,
        Squat = 3,
        Sliding = 4,
        Jump = 5,
        Fall = 6,
        OnWall = 7,
        WallJump = 8,
        damaged = 9,
        SwordAttack1 = 10,
        SwordAttack2 = 11,
        SwordUpAttack = 15,
        SwordAirAttack1 = 20,
        SwordAirUpAttack = 23,
        SwordAirDownAttack = 26,
        BulletAttack1 = 30,
        Lying = 51,
        LookUp = 52,

        Killed = 100
    };

    private PlayerState nowstate;

    //移動可否判定
    public bool CanMove() {
        // Movement and attacks stop while FlagManager reports the system active, during knockback,
        // or during an event stop.
        return !FlagManager.instance.OnSystem() && !knockback && !stopFlagForEvent;
    }

    /// <summary>
    /// Counterpart to Death: it readies the status, clears all state and reactivates the object. It
    /// uses components fetched in Start, so Start must have run.
    /// </summary>
    public void Init()
    {
        animator.SetInteger("AnimationNum", (int)PlayerState.Init);
        psm.SetIsKilled(false);
        psm.ReadyStaus();

        ResetState();

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears every movement and attack flag and hides the hitboxes. Timers such as dashTimer,
    /// slidingTimer, currentAttackTime and wall_jump_time keep their values.
    /// </summary>
    public void ResetState() {
        rb.velocity = new Vector2(0, 0);
        ChangePlayerAnimatorState((int)(PlayerState.Idle));
        attacking = false;
        air_attacking = false;
        air_up_attacking = false;
        air_down_attacking = false;
        attackSlowing = false;
        knockback = false;

        damaged = false;
        sliding = false;
        wallJumping = false;
        dash = false;
        dash_startInput = false;
        dash_inair = false;

        IsAttacked = false;
        IsDeath = false;


        sword_obj.SetActive(false);
        sword_up_obj.SetActive(false);
        sword_down_obj.SetActive(false);

    }

    //操作停止
    public void StopForEvent() {
        // Input is cleared so nothing carries over. Update still calls KeyInput, which refills
        // these, but Movement and Attack are skipped.
        stopFlagForEvent = true;

        leftRightInput = 0;
        x_input = 0;

        //待機アニメーション
        ChangePlayerAnimatorState((int)PlayerState.Init);
    }

    //操作停止解除
    public void UnlockStopForEvent() {
        stopFlagForEvent = false;
    }

    public void ChangePlayerAnimatorState(int stateId) {
        animator.SetInteger("AnimationNum", stateId);
    }

    private void KeyInput()
    {

        action_input = Input.GetKeyDown(keyconfig.ActionKey);
        menu_input = Input.GetKeyDown(keyconfig.MenuKey);

        //左右のキー入力状態のチェック
        if (Input.GetKey(keyconfig.LeftKey) && !Input.GetKey(keyconfig.RightKey))
        { //左のみ入力
            leftRightInput = -1;
            x_input = -1;
        }
        else if (!Input.GetKey(keyconfig.LeftKey) && Input.GetKey(keyconfig.RightKey))
        { //右のみの入力
            leftRightInput = 1;
            x_input = 1;
        }
        else if (Input.GetKey(keyconfig.LeftKey) && Input.GetKey(keyconfig.RightKey))
        {
            //左右両方入力
            //ストック情報を使って入力方向を更新
            if (leftRightInput == 0)
            {
                // Both keys went down with nothing stored: right (1) is chosen.
                leftRightInput = 1;
                x_input = leftRightInput;
            }
            else
            {
                // leftRightInput keeps the key held first, so the newer key wins: holding left
                // (-1) and then adding right gives x_input 1.
                x_input = -leftRightInput;
            }

        }
        else
        {
            //入力無し
            leftRightInput = 0;
            x_input = 0;
        }

        //＊＊＊　下方向キーの入力チェックは左右とほぼ同じ　＊＊＊
        if (Input.GetKey(keyconfig.UpKey) && !Input.GetKey(keyconfig.DownKey))
        {
            upDownInput = 1; y_input = 1;
        }
        else if (!Input.GetKey(keyconfig.UpKey) && Input.GetKey(keyconfig.DownKey))
        {
            upDownInput = -1; y_input = -1;
        }
        else if (Input.GetKey(keyconfig.UpKey) && Input.GetKey(keyconfig.DownKey))
        {
            if (upDownInput == 0)
            {
                upDownInput = 1; y_input = upDownInput;
            }
            else
            {
                y_input = -upDownInput;
            }
        }
        else
        {
            upDownInput = 0;
            y_input = 0;
        }

        //その他ボタンの入力方法
        dash_startInput = Input.GetKeyDown(keyconfig.DashKey); //ダッシュ
        jump_input = Input.GetKeyDown(keyconfig.JumpKey); //ジャンプ
        attack_input = Input.GetKeyDown(keyconfig.SwordAttackKey); //攻撃
        // The other buttons use GetKeyDown and are true only on the press frame; the bullet key
        // uses GetKey, so it works as a held modifier for the sword key.
        bullet_attack_input = Input.GetKey(keyconfig.BulletAttackKey); //必殺技

        /*** 入力終了 ***/
    }

    private void Movement()
    {
        Transform tr = this.transform;
        Vector3 pos = tr.position;

        OnGround();
        
        //速度取得
        float speed = psm.GetStatus("spd");

        //ジャンプ力取得
        float jumpPower = psm.GetStatus("jmp");

        //落下速度
        float downSpeed = maxDownSpeed;

        wallJumping = false;

        if (wall_jump_time > 0)
        {
            wallJumping = true;
        }

        // This is a default for the frame. Later branches overwrite AnimationNum, so the last
        // SetInteger call made in Movement or Attack decides what plays.
        if (OnGround())
        {
            animator.SetInteger("AnimationNum", (int)PlayerState.Idle);
        }
        else
        {
            animator.SetInteger("AnimationNum", (int)((PlayerState.Fall)));
        }

        // Horizontal control priority: attack slowdown, then a running wall kick, which leaves x
        // velocity untouched while counting down, then plain input. With spd 6, attack_slow 0.3
        // and input 1, the slowed speed is 1.8.
        if (attackSlowing)
        {
            rb.velocity = new Vector2(x_input * speed * attack_slow, rb.velocity.y);
        }
        else if (wallJumping)
        {
            wall_jump_time -= Time.deltaTime;
        }
        else
        {
            rb.velocity = new Vector2(x_input * speed, rb.velocity.y);
        }

        //X軸方向の移動 右移動 && 
        if (x_input > 0 && !sliding && !dash)
        {

            if (OnGround() && y_input >= 0)
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.Walk));
            }
            else if (OnGround() && y_input < 0 && !OnRightWall())
            {
                // Holding down on the ground stops horizontal motion so the player squats in
                // place.
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            else if (!OnGround())
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.Fall));
            }

            // Facing is frozen during swings so a swing cannot turn around.
            if (!attacking && !air_attacking)
            {
                //右向きの角度に変更
                this.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                playerdirection = 1;
            }

            //左移動 &&
        }
        else if (x_input < 0 && !sliding && !dash)
        {
            if (OnGround() && y_input >= 0 && !OnLeftWall())
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.Walk));
            }
            else if (OnGround() && y_input < 0)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            else if (!OnGround())
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.Fall));
            }

            if (!attacking && !air_attacking)
            {
                //左向きの角度に変更
                this.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                playerdirection = -1;
            }
        }

   

        

        //ダッシュ
        if (enable_dash && dash_startInput && !sliding && !dash_inair && !attacking)
        {

            if (!OnGround() ) //空ダッシュ1回限定
            {
                dash_inair = true;
            }
            // An air dash always starts and uses up the single air dash. On the ground, a dash
            // starts only when down is not held, since down on the ground is the squat and slide
            // input.
            if (!OnGround() || !(y_input < 0))
            {
                dash = true;
                dash_yCoordinate = pos.y;
            }
        }

        if (dash)
        {
            /* dash_state */

            if (dashTimer == 0)
            {     //最初だけ
                Debug.Log("Dash");
                // Dashing into a wall while airborne turns the player around and dashes away from
                // it, so the dash direction is the opposite of playerdirection.
                if (OnLeftWall() && x_input < 0 && !OnGround() || OnRightWall() && x_input > 0 && !OnGround())
                {
                    if (this.transform.localRotation == Quaternion.Euler(0f, 0f, 0f))
                    {
                        //左向きの角度に変更
                        this.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    }
                    else if (this.transform.localRotation == Quaternion.Euler(0f, 180f, 0f))
                    {
                        //右向きの角度に変更
                        this.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    playerdirection_dash = -playerdirection;
                }
                else
                {
                    playerdirection_dash = playerdirection;
                }
            }


            dashTimer += Time.deltaTime;

            // Once past 0.1 s, touching any wall ends the dash and gives back the air dash. The
            // grace period lets a dash that starts against a wall get clear of it.
            if (OnWall() && dashTimer > 0.1f)
            {
                dashTimer = 0;
                dash = false;
                dash_inair = false;
            }
            else if (dashTimer < dashTime)
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.Dash));
                // Vertical velocity is zeroed and y is snapped to the start height every frame, so
                // the dash stays level; spd 6 with ratio 2 gives 12 units per second.
                rb.velocity = new Vector2(playerdirection_dash * dashspeed_ratio * speed, 0);
                pos.y = dash_yCoordinate; //縦座標のみ変更
                tr.position = pos;
            }
            else
            {
                // Returning the timer to 0 makes the next dash run its first-frame direction check
                // again.
                dashTimer = 0;
                dash = false;
                Debug.Log("Dash Finished");
            }
        }

        // Landing gives back the air dash.
        if (OnGround())
        {
            dash_inair = false;
        }
        //スライディング
        if (y_input < 0 && OnGround() || sliding)
        {
            if (!dash)
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.Squat));

                // The slide starts on a right mouse button press, read straight from Input rather
                // than from KeyConfig.
                if (Input.GetMouseButtonDown(1))
                {
                    sliding = true;
                }
            }
        }

        if (sliding)
        {
            if (slidingTimer == 0)
            {     //最初だけ
                // Slide direction is locked at the start and does not follow later facing changes.
                playerdirection_sliding = playerdirection;
            }

            // Jumping cancels the slide; the run-out timer ends it below, so the next slide starts
            // afresh.
            if (jump_input)
            {
                sliding = false;
                slidingTimer = slidingTime;
            }

            slidingTimer += Time.deltaTime;

            if (slidingTimer < slidingTime)
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.Sliding));
                // Unlike the dash, the slide keeps y velocity, so it can slide off ledges.
                rb.velocity = new Vector2(playerdirection_sliding * slidingspeed_ratio * speed, rb.velocity.y);
            }
            else
            {
                slidingTimer = 0;
                sliding = false;
            }
        }

        //ジャンプ
        if (jump_input && OnGround() && !attacking)
        {
            // jump_input comes from GetKeyDown, and the else branch zeroes the counter, so the
            // counter is 0 on a normal press. With jump_maxHold at 0 or more, the jump fires.
            if (jump_presslength <= jump_maxHold)
            {

                animator.SetInteger("AnimationNum", (int)(PlayerState.Jump));
                // A ground jump uses 0.78 of the jmp status (jmp 10 gives 7.8), while wall kicks
                // use the full value.
                rb.velocity = new Vector2(rb.velocity.x, jumpPower * 0.78f);

            }
            jump_presslength += Time.deltaTime;
        }
        else
        {
            jump_presslength = 0;
        }

        //落下速度制限
        if (OnLeftWall() && x_input < 0 && !OnGround())
        {
            // Pushing toward a wall while airborne counts as clinging. It gives back the air dash,
            // and when not rising it divides the fall cap by friction.
            dash_inair = false;

            if (rb.velocity.y <= 0)
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.OnWall));
                downSpeed /= friction;
            }

            if (enable_walljump)
            {
                if (jump_input && jump_presslength == 0)
                {

                    animator.SetInteger("AnimationNum", (int)(PlayerState.WallJump));
                    // The kick pushes away from the wall: positive x off a left wall, negative x
                    // off a right wall.
                    rb.velocity = new Vector2(xWallJumpPower, jumpPower);
                    // Restarts the 0.1 s window in which Movement keeps the kick's x velocity
                    // instead of applying input.
                    wall_jump_time = 0.1f;
                    wallJumping = true;
                    Debug.Log("LeftWallKick");
                }
            }

        }
        else if (OnRightWall() && x_input > 0 && !OnGround())
        {
            dash_inair = false;

            if (rb.velocity.y <= 0)
            {
                animator.SetInteger("AnimationNum", (int)(PlayerState.OnWall));
                downSpeed /= friction;
            }

            if (enable_walljump)
            {
                if (jump_input && jump_presslength == 0)
                {
                    animator.SetInteger("AnimationNum", (int)(PlayerState.WallJump));
                    rb.velocity = new Vector2(-xWallJumpPower,jumpPower);
                    wall_jump_time = 0.1f;
                    wallJumping = true;
                    Debug.Log("RightWallKick");
                }
            }
        }

        // The cap is applied last, so it also clamps velocities set above; downSpeed 2.5 turns a
        // -8 fall into -2.5.
        if (rb.velocity.y <= -downSpeed)
        {
            rb.velocity = new Vector2(rb.velocity.x, -downSpeed);
        }
    }

    private void Attack()
    {
        // The cooldown ticks only while Attack runs, that is while CanMove is true, so it pauses
        // during knockback and event stops.
        if (currentAttackTime > 0)
        {
            currentAttackTime -= Time.deltaTime;
            if (attacking || air_attacking)
            {
                // Keeps the facing captured at swing start for the whole cooldown.
                playerdirection = atk_dir;
            }
            // Slowdown ends once less than 0.13 s of cooldown remains; attack2Interval 0.2 leaves
            // about 0.07 s of slowed movement.
            if ((currentAttackTime - 0.13f) < 0)
            {
                attackSlowing = false;
            }
        }

        // After the cooldown, all attack flags are cleared every frame, even with no new press,
        // which ends the previous swing's state.
        if (CanAttack())
        {
            attacking = false;
            air_attacking = false;
            air_up_attacking = false;
            air_down_attacking = false;
            attackSlowing = false;
            horizonal_attack = false;

            // Sword press with the bullet key held fires a bullet. If the bullet ability is
            // disabled, that combination does nothing, because the sword branch needs the bullet
            // key released.
            if (enable_bulletattack && attack_input && bullet_attack_input)
            {
                BulletAttack();

                currentAttackTime = attack1Interval;
            }
            else if (attack_input && !bullet_attack_input)
            {
                // Captures facing for the facing lock and for the horizontal bounce direction.
                atk_dir = playerdirection;
                atk_dir_vert = 0;
                SwordAttack();


                currentAttackTime = attack2Interval;
            }
            else
            {
                return;
            }


        }

    }

    private bool CanAttack()
    {
        // No attack while sliding, dashing, cooling down, or squatting (down held on the ground).
        return !sliding && !dash && currentAttackTime <= 0 && !((y_input < 0) && OnGround());

    }


    private void BulletAttack()
    {
        // Walks the pool in order and fires the first inactive bullet. If every bullet is active
        // nothing fires, but the caller still starts the cooldown.
        for (int i = 0; i < bullet_lim; i++)
        {

            // A destroyed pool entry compares equal to null in Unity and is replaced with a new
            // inactive bullet before the activity check.
            if (bullet_list[i] == null)
            {
                GameObject bullet = Instantiate(bullet_obj, bullet_spos.position, Quaternion.identity);
                bullet_list[i] = bullet;
                bullet.gameObject.GetComponent<BulletController>().playerattack = psm.GetStatus("atk");
                bullet.SetActive(false);
            }


            if (!bullet_list[i].activeInHierarchy)
            {
                bullet_list[i].SetActive(true);
                // The position is reset on reuse, so the bullet starts from the spawn point, not
                // where it was last disabled.
                bullet_list[i].transform.position = bullet_spos.position;
                BulletController bc = bullet_list[i].gameObject.GetComponent<BulletController>();
                bc.playerattack = psm.GetStatus("atk");

                if (playerdirection == 1)
                {
                    bc.isLeft = false;
                    return;
                }
                else if (playerdirection == -1)
                {
                    bc.isLeft = true;
                    return;
                }
                else
                {
                    break;
                }
            }


        }
    }

    private void SwordAttack()
    {
        sword_obj.gameObject.GetComponent<SwordController>().playerattack = psm.GetStatus("atk");
        SoundEffectController.instance.add_SEs(_slashSE);
        // Ground swings offer up or front and set attackSlowing. Air swings add down and set
        // air_attacking, so a hit can bounce the player through Hit.
        if (OnGround())
        {
            if (y_input > 0)
            {
                Debug.Log("Up");
                atk_dir_vert = 1;
                sword_up_obj.SetActive(true);
                animator.SetInteger("AnimationNum", ((int)PlayerState.SwordUpAttack));
            }
            else
            {
                Debug.Log("Front");
                atk_dir_vert = 0;
                sword_obj.SetActive(true);
                animator.SetInteger("AnimationNum", ((int)PlayerState.SwordAttack1));
            }

            attacking = true;
            attackSlowing = true;
        }
        else
        {
            if (y_input > 0)
            {
                Debug.Log("AirUp");
                atk_dir_vert = 1;
                sword_up_obj.SetActive(true);
                animator.SetInteger("AnimationNum", ((int)PlayerState.SwordAirUpAttack));
                // The up and down flags pick the bounce direction in AttackBounce; an air front
                // swing sets neither.
                air_up_attacking = true;
            }
            else if (y_input < 0)
            {
                Debug.Log("AirDown");

                atk_dir_vert = -1;
                sword_down_obj.SetActive(true);
                animator.SetInteger("AnimationNum", ((int)PlayerState.SwordAirDownAttack));
                air_down_attacking = true;
            }
            else
            {
                Debug.Log("AirFront");
                atk_dir_vert = 0;
                sword_obj.SetActive(true);
                animator.SetInteger("AnimationNum", ((int)PlayerState.SwordAirAttack1));
            }


            air_attacking = true;
        }

    }

    //攻撃HIT時の挙動
    public void Hit(GameObject obj)
    {
      
        // Only air swings bounce; a hit from a ground swing changes nothing here.
        if (air_attacking)
        {
            AttackBounce(air_up_attacking, air_down_attacking);
        }
    }

    // 攻撃ダメージ
    public void Attacked(GameObject obj, float atk, System.Collections.Generic.List<string> par)
    {
        //ダメージ処理
        if (!damaged && psm.Attacked(atk, par) > 0)
        {
            // Damage lands only outside invulnerability and when psm.Attacked returns more than 0.
            // Both coroutines are started by name, so renaming the methods breaks these calls.
            SoundEffectController.instance.add_SEs(_damagedSE);
            StartCoroutine("DamagedInv");
            StartCoroutine("KnockBackInv");
            KnockBack(obj,kb_pow);
        }
    }

    private IEnumerator DamagedInv()
    {
        // While true, further hits are ignored for dmg_inv_time seconds.
        damaged = true;
        _isAttacked = true;
        yield return new WaitForSeconds(dmg_inv_time);
        damaged = false;
        _isAttacked = false;
        Debug.Log("無敵時間終了");
    }

    private IEnumerator KnockBackInv()
    {
        // While true, CanMove fails, so the knockback velocity is not overwritten by input.
        knockback = true;
        animator.SetInteger("AnimationNum", (int)(PlayerState.damaged));
        yield return new WaitForSeconds(knockback_time);
        knockback = false;
        Debug.Log("ノックバック終了");
    }

    public void KnockBack(GameObject obj,float kb_pow)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // Unit vector from the attacker toward the player; only its x and the sign of its y are
        // used.
        Vector2 ang = (transform.position - obj.transform.position).normalized;

        // On the ground the player is always lifted by kb_pow. In the air the vertical push
        // follows the relative position: an attacker above the player gives negative y and a
        // downward push.
        if (OnGround())
        {
            rb.velocity = new Vector2(ang.x * kb_pow, kb_pow);
        }
        else
        {
            rb.velocity = new Vector2(ang.x * kb_pow, Mathf.Sign(ang.y) * kb_pow);
        }

        Debug.Log("ノックバック:" + rb.velocity);
    }

    public void AttackBounce(bool up, bool down)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        Debug.Log("rb.velocity:" + rb.velocity);
        float jumpPower = psm.GetStatus("jmp");

        // An up swing pushes the player down by atk_bounce_pow, a down swing pushes up by
        // downAttackBouncePower, and a front swing pushes away from atk_dir. The other velocity
        // component is kept.
        if (up)
        {
            Debug.Log("air_up_atk");
            rb.velocity = new Vector2(rb.velocity.x, -atk_bounce_pow);
        }
        else if (down)
        {
            Debug.Log("air_down_atk");
            rb.velocity = new Vector2(rb.velocity.x, downAttackBouncePower);

        }
        else
        {
            Debug.Log("air_hor_atk");
            rb.velocity = new Vector2(-atk_bounce_pow * atk_dir, rb.velocity.y);
        }
        
        Debug.Log("AttackBounce:" + rb.velocity);
    }

    public void Healed(GameObject obj, float hp, System.Collections.Generic.List<string> par)
    {
        // Only hp is passed on; obj and par are not used.
        psm.Healed(hp, 0f);
    }

    public void Death()
    {
        SoundEffectController.instance.add_SEs(_deathSE);
        Debug.Log("gameover");
        _isDeath = true;
        // Deactivation stops Update and any running coroutines. Init, through ResetState, clears
        // the damaged and knockback flags those coroutines would have cleared.
        this.gameObject.SetActive(false);
    }

    private bool OnGround()
    {
        // Each check casts the whole collider box a short way against GroundLayermask: 0.15 units
        // down or left, and 0.5 units right.
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0, Vector2.down, .15f, GroundLayermask);
    }
    private bool OnLeftWall()
    {
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0, Vector2.left, .15f, GroundLayermask);
    }
    private bool OnRightWall()
    {
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0, Vector2.right, .5f, GroundLayermask);
    }

    private bool OnWall()
    {
        return OnLeftWall() || OnRightWall();
    }
}
