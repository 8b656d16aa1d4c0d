/*
 * Runs the tutorial boss as a state machine. Each frame, SetAi may force the Killed state. If
 * nextState then differs from nowState, that state's one-time start method runs, and after that
 * the per-frame method of nowState runs. SetState also writes the state's number to the animator's
 * animation_num, and several states end once the animator is back in tutorial_boss_idle.
 * OnAreaFlagWithTag helpers added in Start report whether the player is close and whether walls
 * lie in front or behind; these drive walking, attacking and the needle phase. Damage is taken
 * through IDamageable with a short invulnerability window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tutorial_boss_controller : MonoBehaviour, IDamageable
{
    [SerializeField]
    private float maxDownSpeed;
    /// <summary>
    /// Sign of the horizontal velocity: -1 when walking forward, 1 when backing away or running
    /// before the needle attack.
    /// </summary>
    int direction = -1;
    [SerializeField]
    private BoxCollider2D Collider;
    [SerializeField]
    private LayerMask GroundLayermask;
    /// <summary>
    /// Read only in FrontWalkStart, for the horizontal gap to the player.
    /// </summary>
    [SerializeField]private Transform head;//����̕����������v���C���[�̕����������悤��

    //�X���O�_�E���֘A
    [SerializeField]
    private GameObject SwingDownTrigger;

    //�؂艺�낵�֘A
    [SerializeField]
    private GameObject CutTrigger;

    //�_���W�Q�C�������W��
    [SerializeField]
    private float slash_add_dmg;
    /// <summary>
    /// These read the TutorialBossSlash components on the two attack triggers. Their atk is set in
    /// Start and refreshed at the start of each attack.
    /// </summary>
    TutorialBossSlash swingdown_slash;
    TutorialBossSlash cut_slash;

    //�ߋ����U���g���K�[
    [SerializeField]
    private GameObject CloseAttackTrigger;
    /// <summary>
    /// Added at run time in Start rather than taken from the trigger object.
    /// </summary>
    OnAreaFlagWithTag onareacheck;

    //�ǔ���p�g���K�[
    [SerializeField]
    private GameObject FrontWallTrigger;
    OnAreaFlagWithTag frontwallcheck;
    [SerializeField]
    private GameObject BackWallTrigger;
    OnAreaFlagWithTag backwallcheck;

    //����֘A
    [SerializeField]
    private GameObject needle_orig;

    //�ꏊ�͈͔͈�
    [SerializeField]
    Transform needle_range1;
    [SerializeField]
    Transform needle_range2;

    //���Ƃ��ꏊ
    [SerializeField]
    List<GameObject> needle_array=new List<GameObject>();

    /// <summary>
    /// Euler angles applied to the needle with the same index as needle_array. Every index passed
    /// to NeedleSpawn must exist in this list, in needle_array and in needles.
    /// </summary>
    [SerializeField]
    List<Vector3> needle_rotate = new List<Vector3>();

    //���ۂɐ����������
    List<GameObject> needles = new List<GameObject>();

    private Rigidbody2D rb;
    private EnemyStatusManager statusmanager;

    private Animator animator;

    /// <summary>
    /// Found once in Start by tag; FrontWalkStart reads its position.
    /// </summary>
    private GameObject player;
    PlayerController playercont;

    private bool isAiStateRunning;
    [SerializeField] private ParticleSystem _destroy_particle;

    //�_���[�W�֘A
    private bool damaged;
    /// <summary>
    /// Seconds during which further hits are ignored after a hit that starts DamagedInv.
    /// </summary>
    [SerializeField]
    float dmg_inv_time=0.5f;

    [SerializeField]
    GameObject slashEffect;
    [SerializeField]
    GameObject impactEffect;
    private GameObject rightFrontLegAttack; // �E�O�A�U���I�u�W�F�N�g
    /// <summary>
    /// Whether rightFrontLegAttack was active on the previous Cut frame, used to detect the frame
    /// it turns on.
    /// </summary>
    bool wasActive;

    //�X�e�[�g�֘A
    enum BossState
    {
        /// <summary>
        /// Each value is sent to the animator as animation_num, so renumbering a state changes what
        /// the animator receives. The gaps group the walking, melee, needle and death states.
        /// </summary>
        Start = -1,
        Idle = 0,
        FrontWalk,
        BackWalk,
        RandomWait,
        SwingDown = 10,
        Cut,
        Needle = 20,
        NeedleWait,
        NeedleReady,
        Killed = 100,
    };
    //�J�n���ɂǂ���
    BossState nowState;
    /// <summary>
    /// Both fields start at the enum default, Idle (0). SetState(BossState.Start) in Start makes
    /// them differ, so the first Update runs StartActionStart.
    /// </summary>
    BossState nextState;


    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();

        statusmanager = GetComponent<EnemyStatusManager>();

        // Each helper is given the tags it reacts to: Player for close range, and Ground or Wall
        // for the front and back wall checks.
        onareacheck = CloseAttackTrigger.AddComponent<OnAreaFlagWithTag>();
        onareacheck.Tag.Add("Player");

        frontwallcheck = FrontWallTrigger.AddComponent<OnAreaFlagWithTag>();
        frontwallcheck.Tag.Add("Ground");
        frontwallcheck.Tag.Add("Wall");

        backwallcheck = BackWallTrigger.AddComponent<OnAreaFlagWithTag>();
        backwallcheck.Tag.Add("Ground");
        backwallcheck.Tag.Add("Wall");

        swingdown_slash = SwingDownTrigger.GetComponent<TutorialBossSlash>();
        cut_slash=CutTrigger.GetComponent<TutorialBossSlash>();

        // Slash damage is slash_add_dmg plus the atk status; for example, 5 plus 20 gives 25.
        // SwingDownStart and CutStart recompute it, so later status changes are picked up.
        swingdown_slash.atk = slash_add_dmg + statusmanager.GetStatus("atk");
        cut_slash.atk= slash_add_dmg + statusmanager.GetStatus("atk");

        
        // One inactive needle copy is pooled per entry of needle_array, so needles[i] pairs with
        // needle_array[i] in NeedleSpawn. Here needle_array supplies only positions.
        foreach (GameObject needle_s in needle_array)
        {
            GameObject needle_d = Instantiate(needle_orig);
            needle_d.SetActive(false);
            needles.Add(needle_d);
        }

        // Only queues the state; its start method runs in the first Update.
        SetState(BossState.Start);

        //�ꏊ
        player = GameObject.FindGameObjectWithTag("Player");

        //�U���q�b�g�̃I�u�W�F�N�g���擾
        Transform rightFrontLegTransform = transform.Find("右前足攻撃");
        // Without this child, the component disables itself and returns, so Update never runs and
        // rightFrontLegAttack stays null.
        if (rightFrontLegTransform == null)
        {
            Debug.LogError("子オブジェクト「右前足攻撃」が見つかりませんでした。");
            enabled = false;
            return;
        }
        rightFrontLegAttack = rightFrontLegTransform.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        //�G��ai
        SetAi();

        //�X�e�[�g�ؑ�
        if (nextState != nowState)
        {
            // Start methods run only on the frame the state changes. Setting the state that is
            // already current runs nothing new, and a state set in a coroutine or per-frame method
            // takes effect on the next Update.
            switch (nextState)
            {
                case BossState.Start:
                    {
                        StartActionStart();
                        break;
                    }
                case BossState.Idle:
                    {
                        IdleStart();
                        break;
                    }
                case BossState.RandomWait:
                    {
                        RandomWaitStart();
                        break;
                    }
                case BossState.FrontWalk:
                    FrontWalkStart();
                    break;
                case BossState.BackWalk:
                    BackWalkStart();
                    break;
                case BossState.SwingDown:
                    {
                        SwingDownStart();
                        break;
                    }
                case BossState.Cut:
                    {
                        CutStart();
                        break;
                    }
                case BossState.NeedleReady:
                    {
                        NeedleReadyStart();
                        break;
                    }
                case BossState.Needle:
                    {
                        NeedleStart();
                        break;
                    }
                case BossState.NeedleWait:
                    {
                        NeedleWaitStart();
                        break;
                    }
                case BossState.Killed:
                    {
                        KilledStart();
                        break;
                    }
                default:
                    break;
            }
            nowState = nextState;
        }

        //���ʔ������s��
        switch (nowState)
        {
            // Per-frame behaviour of the current state, which may call SetState for the next
            // frame.
            case BossState.Start:
                {

                    StartAction();
                    break;
                }
            case BossState.Idle:
                {
                    Idle();
                    break;
                }
            case BossState.RandomWait:
                {
                    RandomWait();
                    break;
                }
            case BossState.FrontWalk:
                {
                    FrontWalk();
                    break;
                }
            case BossState.BackWalk:
                {
                    BackWalk();
                    break;
                }
            case BossState.SwingDown:
                {
                    SwingDown();
                    break;
                }
            case BossState.Cut:
                {
                    Cut();
                    break;
                }
            case BossState.Needle:
                {
                    Needle();
                    break;
                }
            case BossState.NeedleWait:
                {
                    NeedleWait();
                    break;
                }
            case BossState.NeedleReady:
                {
                    NeedleReady();
                    break;
                }
            case BossState.Killed:
                {
                    Killed();
                    break;
                }
            default:
                break;
        }
    }

    //============================================================
    //===============　AI処理
    //============================================================
    private void SetAi()
    {
        //倒される処理
        if (statusmanager.IsKilled())
        {
            // Killed is requested every frame while IsKilled holds, but KilledStart runs only once
            // because the state no longer changes.
            SetState(BossState.Killed);
            return;
        }

        if (isAiStateRunning)
        {
            Debug.Log("isAiStateRunning");
            return;
        }

       

    }
    //============================================================
    //===============　スタートアクション
    //============================================================

    private void StartActionStart()
    {
        Debug.Log("StartAction");
    }

    private void StartAction()
    {
        //アニメーションが終わったら処理終了
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("tutorial_boss_start") == false)
        {
            // Leaves Start as soon as base layer 0 is not in tutorial_boss_start. That includes
            // the first frame, if the animator has not entered that state yet.
            SetState(BossState.Idle);
        }
    }

    //============================================================
    //===============　待機
    //============================================================

    private void IdleStart()
    {
        Debug.Log("Idle");
    }

    private void Idle()
    {
        //Rigidbody2Dを使った移動
        rb.velocity = new Vector2(0, 0);

        //プレイヤーに近づいたときの処理
        if (onareacheck.OnArea())
        {
            Debug.Log(frontwallcheck.OnArea());
            //下がれる場所にいたら下がって攻撃を仕掛ける
            if (frontwallcheck.OnArea())
            {
                // With the player close and the front wall trigger touching Ground or Wall, the
                // boss backs away before attacking.
                SetState(BossState.BackWalk);
                return;
            }
            
            //下がれる場所じゃなかったら攻撃を仕掛ける
            switch (UnityEngine.Random.Range(1, 3))
            {
                //上から攻撃
                case 1:
                    {
                        // Integer Random.Range excludes its upper bound, so Range(1, 3) gives 1 or
                        // 2 with equal chance and one case always returns. FrontWalk is reached
                        // only when the player is not close.
                        SetState(BossState.SwingDown);
                        return;
                    }
                //振り下ろし
                case 2:
                    {
                        SetState(BossState.Cut);
                        return;
                    }
            }
        }
        //プレイヤーから遠い場合は近づく
        SetState(BossState.FrontWalk);

    }

    private void RandomWaitStart()
    {
        Debug.Log("RandomWait");
        // The integer range gives a whole 1 or 2 seconds.
        var _sec =  UnityEngine.Random.Range(1, 3);
        Debug.Log("sec:" + _sec);

        StartCoroutine(Wait(_sec));
    }

    private IEnumerator Wait(float _sec)
    {
        yield return new WaitForSeconds(_sec);

        // After the wait, the boss picks Idle or the needle phase with equal chance.
        switch (UnityEngine.Random.Range(1, 3))
        {
            case 1:
                {
                    SetState(BossState.Idle);
                    break;
                }
            case 2:
                {
                    SetState(BossState.NeedleReady);
                    break;
                }
        }
    }

    private void RandomWait()
    {
        
    }
    //============================================================
    //===============　前歩き
    //============================================================
    float mag_dis;//magnitude distance
    void FrontWalkStart()
    {
        Debug.Log("FrontWalk");
        // Horizontal gap from head to player, taken once when the walk starts.
        float xDistance = Mathf.Abs(head.position.x - player.transform.position.x);
        Debug.Log(xDistance);
        // Distance covered at spd over one play of whichever state layer 0 is in on this frame.
        var dis = animator.GetCurrentAnimatorStateInfo(0).length * statusmanager.GetStatus("spd");

        Debug.Log(dis);

        // Speed factor capped at 1. A gap of 3 with dis 6 gives 0.5, while a gap of 10 gives 1. If
        // dis is 0, the quotient is infinite or NaN, and Mathf.Min still returns 1.
        mag_dis = Mathf.Min(xDistance / dis , 1);

        Debug.Log(mag_dis);
    }

    void FrontWalk()
    {

        // Forward is negative x; the existing y velocity is kept, so vertical motion is
        // unaffected.
        direction = -1;

        rb.velocity = new Vector2(direction * statusmanager.GetStatus("spd") * mag_dis, rb.velocity.y);

        //アニメーションが終わったら処理終了
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("tutorial_boss_idle") == true)
        {
            // The walk ends when the animator returns to tutorial_boss_idle, not when the player
            // is reached.
            SetState(BossState.Idle);
        }
    }
    //============================================================
    //===============　後ろ歩き
    //============================================================
    void BackWalkStart()
    {
        Debug.Log("BackWalk");

    }

    IEnumerator BackWalkEnd(float _sec)
    {

        yield return new WaitForSeconds(_sec);

        SetState(BossState.Idle);
    }

    void BackWalk()
    {

        // Backs up at full spd in +x until the front wall trigger no longer touches Ground or
        // Wall, then goes straight to Cut.
        direction = 1;
        float speed_rate=1;

        rb.velocity = new Vector2(direction * statusmanager.GetStatus("spd") * speed_rate, rb.velocity.y);
        //後ろ歩き途中でなくなったら切り攻撃を開始する
        if (!frontwallcheck.OnArea())
        {
            SetState(BossState.Cut);
            return;
        }
    }

    //============================================================
    //===============　振り下ろし
    //============================================================
    private void SwingDownStart()
    {
        Debug.Log("SwingDown");

        // Stops horizontal motion. The attack's per-frame method never sets velocity, so it stays
        // zero until another state writes it.
        rb.velocity = new Vector2(0, 0);

        // Damage is refreshed from the current atk status at each swing.
        swingdown_slash.atk = slash_add_dmg + statusmanager.GetStatus("atk");
    }

    private void SwingDown()
    {
        
        //āAājāüü[āVāŗāōé¬ÅIé‹ émÉFÅIŚ╣
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("tutorial_boss_idle") == true)
        {
            // Both melee attacks end in RandomWait once the animator is back in
            // tutorial_boss_idle.
            SetState(BossState.RandomWait);
        }
    }
    //============================================================
    //===============　切り裂き攻撃
    //============================================================
    void CutStart()
    {
        // Reset so that a hitbox already active when Cut starts still spawns an effect on the
        // first frame.
        wasActive = false;
        Debug.Log("Cut");

        rb.velocity = new Vector2(0, 0);

        cut_slash.atk = slash_add_dmg + statusmanager.GetStatus("atk");
    }

    void Cut()
    {
        // šď㼉Í⎘ÉtÉēü[ÉĆé≈ AttackÉtÉēÉOé¬ true āŹ false Ś╝ĖĎ╠¹é¬īč¢éé¬é┴é─éķé®ÄŅĀ éĄé═Ź┼īŃé­Ź╕é╔éĘéķ
        if (rightFrontLegAttack.activeSelf && !wasActive)
        {
            // Spawned once per inactive-to-active switch of rightFrontLegAttack, as a child of the
            // boss so it moves with it.
            Instantiate(slashEffect, this.transform);
        }
        // Stored after the check, so the next frame compares against this frame.
        wasActive = rightFrontLegAttack.activeSelf;

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("tutorial_boss_idle") == true)
        {
            SetState(BossState.RandomWait);
        }
    }

    //============================================================
    //===============　針準備
    //============================================================
    private void NeedleReadyStart()
    {
        Debug.Log("NeedleReady");
    }
    IEnumerator NeedleReadyEnd(float _sec)
    {

        yield return new WaitForSeconds(_sec);

        SetState(BossState.Needle);
    }

    private void NeedleReady()
    {
        // Runs in +x at full spd until the back wall trigger touches Ground or Wall. With no wall
        // behind, it keeps moving.
        direction = 1;
        rb.velocity = new Vector2(direction * statusmanager.GetStatus("spd"), rb.velocity.y);
        if (backwallcheck.OnArea())
        {
            SetState(BossState.Needle);
        }

    }
    //============================================================
    //===============　針出現攻撃
    //============================================================
    private void NeedleStart()
    {
        Debug.Log("Needle");
    }

    private void Needle()
    {

        //åpÅXóĆé¬Ź­ī╗é┼é¬éńé╩
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("tutorial_boss_idle") == true)
        {
            // The needle attack ends when the animator returns to tutorial_boss_idle.
            SetState(BossState.NeedleWait);
        }
    }

    /// <summary>
    /// Moves pooled needle num to the matching needle_array position, applies the matching
    /// needle_rotate angles and activates it. Reusing an index moves a needle that is already out.
    /// </summary>
    private void NeedleSpawn(int num)
    {
        needles[num].transform.position = needle_array[num].transform.position;
        needles[num].transform.eulerAngles = needle_rotate[num];
        needles[num].SetActive(true);

    }

    //============================================================
    //===============　針が落ちた後の止まる処理
    //============================================================
    private void NeedleWaitStart()
    {
        Debug.Log("NeedleWait");

        // The boss holds still in NeedleWait for a fixed 3 seconds, then goes to Idle.
        StartCoroutine(NeedleWaitEnd(3));


    }
    IEnumerator NeedleWaitEnd(float _sec)
    {

        yield return new WaitForSeconds(_sec);

        SetState(BossState.Idle);
    }

    private void NeedleWait()
    {

    }

    private void KilledStart()
    {
        // Death deactivates the object, which also stops its Update and its coroutines.
        Death();
    }

    private void Killed()
    {

    }

    //============================================================
    //===============　主に死ぬ処理？
    //============================================================

    public void Death()
    {
        Debug.Log("EnemyKilled");
        // Instantiated without a parent, so the particle keeps playing after the boss is
        // deactivated.
        ParticleSystem particle = Instantiate(_destroy_particle);
        particle.transform.position = this.transform.position;
        particle.Play();
        gameObject.SetActive(false);
    }
    //============================================================
    //===============　インターフェース攻撃された時
    //============================================================
    public void Attacked(GameObject obj, float atk, List<string> par)
    {

        // Hits during the invulnerability window are ignored entirely, not reduced.
        if (!damaged)
        {
            // Invulnerability starts only when statusmanager.Attacked returns a positive value.
            // Any other result leaves the boss open to the very next hit.
            if(statusmanager.Attacked(atk,par)>0)
            {
                // Started by name, so the string must match the DamagedInv method below.
                StartCoroutine("DamagedInv");
            }           

        }
    }

    private IEnumerator DamagedInv()
    {
        // damaged stays true for dmg_inv_time seconds, 0.5 by default.
        damaged = true;
        yield return new WaitForSeconds(dmg_inv_time);
        damaged = false;

        Debug.Log("���G���ԏI��");
    }
    //�񕜂����Ƃ�
    public void Healed(GameObject obj, float hp, List<string> par)
    {
        // The par list is not passed on; 0 is given as the second argument.
        statusmanager.Healed(hp, 0);
    }

    //============================================================
    //===============　共通処理系
    //============================================================
    private void SetState(BossState state)
    {
        // The animator gets the value at once; for example, Cut sends 11 and NeedleReady sends 22.
        // The state's start method waits for the next Update.
        nextState = state;
        animator.SetInteger("animation_num", (int)state);
    }

    bool IsGrounded()
    {
        // Casts the collider's box 0.1 units downward and reports whether it hits anything on
        // GroundLayermask.
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0f, Vector2.down, 0.1f, GroundLayermask);
    }

    /// <summary>
    /// Deals the atk status as contact damage on every physics step the player stays touching;
    /// nothing here limits the rate.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        //接触判定
        if (collision.collider.tag == "Player")
        {

            Debug.Log("hitPlayer");
            var atk = statusmanager.GetStatus("atk");
            collision.gameObject.GetComponent<IDamageable>().Attacked(gameObject, atk);
        }
    }

    /// <summary>
    /// Returns the base-layer state name when it is idle or front walk, and an empty string
    /// otherwise.
    /// </summary>
    private string GetAnimation()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("tutorial_boss_idle"))
        {
            return "tutorial_boss_idle";
        }
        // �Ȃ炵�Ė炵�i�Ȃ炵�j�Ȃ炵�i�Ȃ炵�j
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("tutorial_boss_front_walk"))
        {
            return "tutorial_boss_front_walk";
        }

        return "";
    }

    //AnimationEventTest
    private void AnimeEventTestStart(int value)
    {
        Debug.Log("AnimeEventTestStart");
        Debug.Log("value:" + value);
    }

    private void AnimeEventTestEnd()
    {
        Debug.Log("AnimeEventTestEnd");
    }


}
