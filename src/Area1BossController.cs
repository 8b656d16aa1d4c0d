/*
 * Runs an area boss as a state machine: Update hands each frame to the current state object, which
 * moves the Rigidbody2D through the controller's helpers and calls ChangeState once its wind-up
 * timer and animation flag allow. The branching states draw the next state at random, weighted by
 * StateEnbles. ChangeState rebuilds those weights from SetStateEnable with the entered state's
 * weight set to zero, so after the first change a draw gives zero weight to the state entered just
 * before the one drawing. A rolling StateLog records entered states, and the air-attack state
 * drives an Area1BossFlyAttack to fire its barrages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each state is a nested StateBase subclass created once as a field and reused on every entry, so
/// its fields carry over from one entry to the next.
/// </summary>
public class Area1BossController : MonoBehaviour
{
    //StateController
    //連続で実行しないためのState遷移確率を実装
    //StateChangeIsEnable()の追加
    private enum StateType
    {
        /// <summary>
        /// The implicit values 0 through 7 are indices into SetStateEnable and the weight lists,
        /// and they are the StateNum sent to the animator, so reordering these members shifts all
        /// of those.
        /// </summary>
        WalkOnGlound,
        AttackOnGlound,
        DashAttackOnGlound,
        FloatingAttackOnGlound,
        JumpOnGlound,
        FlyInAir,
        AttackInAir,
        FallAttackInAir,
        Idle = -1,
        Killed = 100,
    }

    /// <summary>
    /// The current state; Update forwards to it every frame, and after Start only ChangeState
    /// replaces it.
    /// </summary>
    private StateBase _state;
    private StateWalkOnGlound _stateWalkOnGlound = new StateWalkOnGlound();
    private StateAttackOnGlound _stateAttackOnGlound = new StateAttackOnGlound();
    private StateDashAttackOnGlound _stateDashAttackOnGlound = new StateDashAttackOnGlound();
    private StateFloatingAttackOnGlound _stateFloatingAttackOnGlound= new StateFloatingAttackOnGlound();
    private StateJumpOnGlound _stateJumpOnGlound = new StateJumpOnGlound();
    private StateFlyInAir _stateFlyInAir = new StateFlyInAir();
    private StateAttackInAir _stateAttackInAir = new StateAttackInAir();
    private StateFallAttackInAir _stateFallAttackInAir  = new StateFallAttackInAir();
    private StateKilled _stateKilled = new StateKilled();

    /// <summary>
    /// Maps an enum value to its preallocated state instance; a value with no case, such as Idle,
    /// logs an error and yields null.
    /// </summary>
    StateBase GetState(StateType state) 
    { 
        switch (state) {
            case StateType.WalkOnGlound:
                return _stateWalkOnGlound;
            
            case StateType.AttackOnGlound:
                return _stateAttackOnGlound;

            case StateType.DashAttackOnGlound:
                return _stateDashAttackOnGlound;

            case StateType.FloatingAttackOnGlound:
                return _stateFloatingAttackOnGlound;

            case StateType.JumpOnGlound:
                return _stateJumpOnGlound;

            case StateType.FlyInAir:
                return _stateFlyInAir;

            case StateType.AttackInAir:
                return _stateAttackInAir;

            case StateType.FallAttackInAir:
                return _stateFallAttackInAir;

            case StateType.Killed:
                return _stateKilled;

            default:
                Debug.Log("Error:Not Definition State");
                return null;
        }
    }

    private Rigidbody2D rb;
    private EnemyStatusManager statusmanager;
    private Animator animator;
    private GameObject player;
    private PlayerController playercont;
    private Transform _transform;
    
    /// <summary>
    /// Weights read by the current state's draws, indexed by StateType value; after the first
    /// ChangeState this is the list that was built when the previous state was entered.
    /// </summary>
    [Header("行動確率のリスト")]
    [SerializeField]
    [Tooltip("現在のステートの遷移確率")]
    private List<float> StateEnbles = new List<float>();
    /// <summary>
    /// Template copied at Start and on every state change; this class only reads it, so it needs
    /// one entry for each of the values 0 to 7.
    /// </summary>
    [SerializeField]
    [Tooltip("遷移確率の初期状態")]
    private List<float> SetStateEnable = new List<float>();
    [SerializeField]
    private List<float> StateEnableDecrease = new List<float>();
    /// <summary>
    /// Weights for the state after the current one: a fresh copy of SetStateEnable with the current
    /// state's entry set to zero.
    /// </summary>
    [SerializeField]
    [Tooltip("次のステートの遷移確率")]
    private List<float> nextStateEnables;

    /// <summary>
    /// Record of entered states, oldest first, trimmed to LogCapacity by StateLogImport;
    /// StateFlyInAir reads its second-to-last entry.
    /// </summary>
    [Header("行動のログ")]
    [SerializeField]
    [Tooltip("ステートのログ")]
    private List<StateType> StateLog = new List<StateType>();
    [SerializeField]
    [Tooltip("ステートのログの最大数")]
    private int LogCapacity; 

    [Space(15)]
    [Header("パラメータ")]
    [SerializeField]
    [Tooltip("遷移行動時の行動待機時間(現在は共通)")]
    float AnticWaitTime = 0.3f;
    /// <summary>
    /// Start overwrites this with the Rigidbody2D's own gravityScale, so the 5 here is replaced
    /// before it is used.
    /// </summary>
    private float GlavityAtGlound = 5f;
    [SerializeField]
    [Tooltip("ray真下発射時の検知する円の半径")]
    private float groundCheckRadius = 0.4f;
    [SerializeField]
    [Tooltip("ray発射時の検知最大深度")]
    private float MaxraycastDistance = 10f;

    [Space(-10)]
    [Header("ダッシュ攻撃")]
    [SerializeField]
    [Tooltip("ダッシュ攻撃時のスピード")]
    private float DashSpead = 10f;
    [SerializeField]
    [Tooltip("ダッシュ攻撃時のスピード")]
    private float FloatDistance = 5f;
    [SerializeField]
    [Tooltip("浮遊時の上昇スピード")]
    private float FloatSpeed = 2f;

    [Space(-10)]
    [Header("ジャンプ攻撃")]
    [SerializeField]
    [Tooltip("ジャンプ時の上昇距離")]
    private float MaxJumpDistance = 10f;
    [SerializeField]
    [Tooltip("ジャンプ時の滞在時間")]
    private float JumpTime = 0.6f;
    [SerializeField]
    [Tooltip("Player近傍の落下場所の範囲")]
    private float JumpPlayerrange = 20f;

    [Space(-5)]
    [Header("飛行状態")]
    [SerializeField]
    [Tooltip("上昇時の上昇スピード")]
    float FlySpeed = 10f;
    [SerializeField]
    [Tooltip("飛行状態(In Air)のときの上昇距離")]
    float FlyDistance = 10f;
    [SerializeField]
    [Tooltip("飛行状態(In Air)のときの重力")]
    float GravityAtFly = 0f;

    [Space(-5)]
    [Header("歩行状態")]
    [Space(-10)]
    [Header("近接攻撃")]
    [SerializeField]
    [Tooltip("近接攻撃可能であるPlayerとの距離")]
    private float AttackOnGloundDistance;
    /// <summary>
    /// Wind-up timer handle; WaitStateFunction starts it at most once per state entry, and
    /// ChangeState stops it and clears it along with CoroutineFinish.
    /// </summary>
    private Coroutine AnticCoroutine;
    private bool CoroutineFinish;

    /// <summary>
    /// Gate for leaving a state: every ChangeState clears it, and only AnimationIsFinish sets it.
    /// </summary>
    private bool AnimationFinish;
    [Space(-10)]
    [Header("落下攻撃")]
    [SerializeField]
    [Tooltip("落下時のスピード")]
    private float FallSpeed = 10f;
    private Transform playertrans;
    /// <summary>
    /// Seconds since the jump began; StateJumpOnGlound zeroes it on entry and GoToNearPoints
    /// advances it each frame.
    /// </summary>
    private float jumpElapsedTime;
    private float gravityScaleSet;

    [Space(-10)]
    [Header("飛行状態落下攻撃")]
    [SerializeField]
    [Tooltip("飛行遠距離攻撃時の弾丸の速さ")]
    private float BarrageSpeed = 5f;
    [Space(30)]
    [Header("その他")]
    [SerializeField]
    private Area1BossFlyAttack area1BossFlyAttack;



    /// <summary>
    /// Gravity must be read from the body before any state sets air gravity, and the log and the
    /// weight lists must exist before the first OnStart, which takes owner.StateEnbles.
    /// </summary>
    void Start()
    {
        animator = GetComponent<Animator>(); 
        rb = GetComponent<Rigidbody2D>();
        statusmanager = GetComponent<EnemyStatusManager>();

        // FindGameObjectWithTag returns null when nothing has the Player tag, and player.transform
        // below then throws.
        player = GameObject.FindGameObjectWithTag("Player");

        GlavityAtGlound = rb.gravityScale;

        _state = _stateWalkOnGlound;
    
        StateLogImport(StateType.WalkOnGlound);

        _transform = transform;
        playertrans = player.transform;

        // Separate copies, so changes to the working lists never reach SetStateEnable.
        StateEnbles = new List<float>(SetStateEnable);
        nextStateEnables = new List<float>(SetStateEnable);

        _state.OnStart(this);
    }

    // Update is called once per frame
    void Update()
    {
        _state.OnUpdate(this);
    }

    void ChangeState(StateType nextstate) {
        // The old state cleans up first, while _state still points at it.
        _state.OnEnd(this);

        // Stopping and dropping the handle lets WaitStateFunction start a fresh wind-up timer in the
        // new state, which no old timer can finish early.
        if (AnticCoroutine != null) { StopCoroutine(AnticCoroutine); }
        AnticCoroutine = null;
        CoroutineFinish = false;

        _state = GetState(nextstate);
        
        // Clears AnimationFinish, so the new state cannot leave until AnimationIsFinish is called
        // again.
        AnimationIsChange(nextstate);
        // Logged before OnStart, so StateFlyInAir finds itself as the last entry and its
        // predecessor one place before it.
        StateLogImport(nextstate);
        // Must run before OnStart, which takes this StateEnbles reference.
        EnablesTransition();

        _state.OnStart(this);


        // A new list rather than an edit, so the zeroing below never touches the list the entered
        // state holds. Example: entering DashAttackOnGlound zeroes its weight here; when the dash
        // ends and WalkOnGlound is entered, Walk draws from that list and cannot pick
        // DashAttackOnGlound straight away.
        NextEnablesReset();
        NextEnableChange( nextstate, 0);

        


    } 

    /// <summary>
    /// Boss position minus player position; a negative x means the player is to the right, which is
    /// how the Look methods use it.
    /// </summary>
    Vector3 PlayersDistances() {
        Vector3 distances = _transform.position - playertrans.position;
        return distances;
    }

    /// <summary>
    /// Distance down to the Ground layer, counted from one unit above the boss's position; the 0.5
    /// thresholds in FallAttack and GoToNearPoints and the FloatDistance and FlyDistance heights
    /// are all compared against this value.
    /// </summary>
    float GloundDistance() { 
        
        var ray = new Ray(_transform.position + new Vector3(0f, 1f, 0f), new Vector2(0, -1));


        // A bit mask with only the Ground layer's bit set.
        int layerMask = 1 << LayerMask.NameToLayer("Ground"); // Groundレイヤーのみを検知する

        float distance = 0;
        
        // A miss reads as infinitely far, so being higher than MaxraycastDistance never reads as
        // standing on the ground.
        RaycastHit2D hit = Physics2D.CircleCast(ray.origin, groundCheckRadius, ray.direction, MaxraycastDistance, layerMask);
        distance = hit ? hit.distance : Mathf.Infinity;
        
        Debug.Log("area1boss's fly distance:" + distance);

        
        return distance;
    }

    /// <summary>
    /// Takes horizontal speed from the status manager's spd value and keeps vertical velocity; a
    /// direction other than ±1 is logged but still used, so 2 would double the speed.
    /// </summary>
    void FrontWalk(int direction)
    {
        
        //directionは左方向を-1,右方向を1にして入力すること
        if (Mathf.Abs(direction) != 1) {
            Debug.Log("not Direction");
        }

        rb.velocity = new Vector2(statusmanager.GetStatus("spd") * direction, rb.velocity.y);
        

    }

    /// <summary>
    /// Zeroes both axes, so any rise or fall in progress also stops.
    /// </summary>
    void StopWalking() {
        rb.velocity = new Vector2(0f,0f);
    }

    /// <summary>
    /// Unlike FrontWalk, this uses DashSpead and zeroes vertical velocity, so calling it every
    /// frame holds the boss's height.
    /// </summary>
    void FrontDash(int direction)
    { 
        if (Mathf.Abs(direction) != 1) 
        { 
            Debug.Log("not Direction");
        }

        rb.velocity = new Vector2(DashSpead * direction, 0);

    }

    /// <summary>
    /// These three replace only the vertical velocity and keep the horizontal motion.
    /// </summary>
    void Floating() {
        rb.velocity = new Vector2(rb.velocity.x, FloatSpeed);
    }
    void FlyConstant() {
        rb.velocity = new Vector2(rb.velocity.x, 0);
    }

    void Fly() {
        rb.velocity = new Vector2(rb.velocity.x, FlySpeed);
    }

    /// <summary>
    /// Air states set GravityAtFly, and of the states only StateWalkOnGlound's OnStart calls
    /// GravityAtGlound, so air gravity stays until walking resumes.
    /// </summary>
    void GravityinAir()
    {
        rb.gravityScale = GravityAtFly;
    }
    void GravityAtGlound() {
        rb.gravityScale = GlavityAtGlound;
    }


    /// <summary>
    /// Pairs a y rotation of 180 with +1 and a rotation of 0 with -1, the same pairing as the two
    /// Look methods below.
    /// </summary>
    int RandomDirection()
    {
        // 正ならright、負ならleft
        if (Random.value < 0.5)
        {
            _transform.rotation = Quaternion.Euler(0, 180, 0); return 1;
        }
        else 
        { 
            _transform.rotation = Quaternion.Euler(0, 0, 0); return -1; 
        }
       
    }

    /// <summary>
    /// Faces the player and returns the sign for moving toward them. Example: boss at x 2 and
    /// player at x 5 give a distance x of -3, so the body turns 180 degrees and 1 is returned.
    /// </summary>
    int LookAtPlayerDirection()
    {

        if (PlayersDistances().x < 0)
        {
            _transform.rotation = Quaternion.Euler(0, 180, 0); return 1;
        }
        else
        {
            _transform.rotation = Quaternion.Euler(0, 0, 0); return -1;
        }

    }
    /// <summary>
    /// The same sign rule, applied to a boss-relative offset such as the jump target.
    /// </summary>
    int LookAtDirection(Vector3 direction)
    {
        
        if (direction.x < 0)
        {
            _transform.rotation = Quaternion.Euler(0, 180, 0);
            return 1;
        }
        else
        {
            _transform.rotation = Quaternion.Euler(0, 0, 0);  
            return -1;
        }

    }
    
    /// <summary>
    /// Sets CoroutineFinish after waittime seconds of scaled time.
    /// </summary>
    IEnumerator WaitState(float waittime, bool isfinish) {
        yield return new WaitForSeconds(waittime);
        CoroutineFinish = true;
        Debug.Log("Coroutin is true");
    }

    /// <summary>
    /// Starts the timer only when none is running and the caller has not finished, then reports
    /// CoroutineFinish; callers pass their last result back in, so the timer runs once per entry.
    /// Because ChangeState clears CoroutineFinish, a state entered with AttackAvailable still true
    /// from an earlier entry gets false back on its first update and starts its timer on the next
    /// one.
    /// </summary>
    bool WaitStateFunction(float waittime, bool isfinish) { 
        if(AnticCoroutine == null && isfinish == false){
            AnticCoroutine = StartCoroutine(WaitState(waittime,CoroutineFinish));
            Debug.Log("AnticCoroutine is played");
        }
        
        return CoroutineFinish;
    }

    /// <summary>
    /// The only setter of AnimationFinish; it is public so code outside this class can call it.
    /// </summary>
    public void AnimationIsFinish(){
        AnimationFinish = true;
    }
    /// <summary>
    /// True once AnimationIsFinish has been called since the last state change.
    /// </summary>
    bool StateChangeIsEnable() {
        if (AnimationFinish == false) { 
            return false;
        }else
        {
            return true;
        }


    }

    void AnimationIsChange(StateType nextstate)
    { 
        AnimationFinish = false;
        // The animator receives the enum value, for example 5 for FlyInAir.
        animator.SetInteger("StateNum", (int)nextstate);
    }

    /// <summary>
    /// Shares the reference instead of copying it; ChangeState replaces nextStateEnables right
    /// afterward, so the two do not stay the same list.
    /// </summary>
    void EnablesTransition()
    {
        StateEnbles = nextStateEnables;
    }

    void NextEnableChange(StateType stateType, float enable) {
        nextStateEnables[(int)stateType] = enable;
    }

    void NextEnablesReset()
    {
        nextStateEnables = new List<float>(SetStateEnable);
    }

    /// <summary>
    /// Lowers a next-state weight and clamps it at zero: a weight of 0.3 with dec 0.5 becomes 0,
    /// and a weight of 1 with dec 0.25 becomes 0.75.
    /// </summary>
    void NextEnableDecrease(StateType stateType, float dec) {
        if (nextStateEnables[(int)stateType] <= dec)
        {
            nextStateEnables[(int)stateType] = 0;
        }
        else {
            nextStateEnables[(int)stateType] -= dec;
        }

    }

    void EnablesArrange() {

        for (int i = 0; i < StateLog.Count; i++)
        {
            StateType stateType = StateLog[i];
            float dec = StateEnableDecrease[(int)stateType];
        }
    }

    /// <summary>
    /// Appends the state, then drops the oldest entry once the count exceeds LogCapacity; with a
    /// capacity of 3, the log holds the last three states.
    /// </summary>
    void StateLogImport(StateType stateType) {
        StateLog.Add(stateType);
        if (StateLog.Count > LogCapacity) { StateLog.RemoveAt(0); }
    }

    /// <summary>
    /// Sets this frame's jump velocity from the time since entry. Vertical speed starts at
    /// JumpSpeed and falls linearly to zero at JumpTime/2, which puts the peak MaxJumpDistance
    /// above the start if the body's own gravity is left out; the defaults of 10 and 0.6 give a
    /// JumpSpeed of about 66.7 and an Accel of about 222.2.
    /// </summary>
    void GoToNearPoints(Vector3 Gotopoint, bool topReach, float JumpDistance) {
        Debug.Log("GotoPoint_X:" + Gotopoint.x);
        jumpElapsedTime +=  Time.deltaTime;
        float JumpSpeed = 4 * MaxJumpDistance / JumpTime;
        float Accel = JumpSpeed / (JumpTime / 2f);
        Debug.Log("acccel:" + Accel);
        float yaxisVelo = JumpSpeed - (Accel * jumpElapsedTime);
       

        // Gotopoint holds boss minus target, so negating it moves the boss toward the target and
        // covers its x in JumpTime while airborne; a Gotopoint.x of 6 gives -10 per second.
        float xaxisVelo = -1f * (Gotopoint.x/JumpTime);
   

        Debug.Log("jumpSpeed = " + JumpSpeed);
        Debug.Log("Time.delta is" + jumpElapsedTime);

        // Near the ground, horizontal speed is zeroed, so the boss rises straight up at first and
        // stops sliding once it is low again.
        if (GloundDistance() > 0.5f)
        {
            rb.velocity = new Vector2(xaxisVelo, yaxisVelo);
        }
        else {
            rb.velocity = new Vector2(0, yaxisVelo);
            Debug.Log("GloundDistance smaller than 0.5");
        }

        
    }

    /// <summary>
    /// Drops at FallSpeed, replacing velocity each frame, until GloundDistance is within 0.5, then
    /// halts all motion.
    /// </summary>
    void FallAttack() {

        if(GloundDistance() > 0.5) { 
            rb.velocity = new Vector2(0, -FallSpeed);
        }
        else {
            StopWalking();
        }
    }
    /// <summary>
    /// Each OnStart points stateEnables at the controller's current weight list, and
    /// AttackAvailable keeps the wind-up result between frames.
    /// </summary>
    private class StateBase {

        protected bool AttackAvailable;
        public StateType state;

        protected List<float> stateEnables = new List<float>();

        public virtual void OnStart(Area1BossController owner) { }
        public virtual void OnUpdate(Area1BossController owner) { }
        public virtual void OnEnd(Area1BossController owner) { }

        /// <summary>
        /// Weighted draw over branchstates, using stateEnables indexed by enum value. Example:
        /// weights of Attack 1, Dash 2 and Float 1 give a total of 4; an rnd of 2.5 minus 1 is 1.5,
        /// minus 2 is -0.5, so Dash is chosen.
        /// </summary>
        protected StateType branchState(List<StateType> branchstates) {

            // With no weights at all, every branch is equally likely.
            if (stateEnables.Count == 0) {
                int rndstate = Random.Range(0, branchstates.Count);
                Debug.Log("StateEnable is not define");
                return branchstates[rndstate];
            }

            float totalEnable = 0;
            for (int j = 0; j < branchstates.Count; j++) {

                totalEnable += stateEnables[(int)branchstates[j]];
            }

            // The last entry takes what no earlier one does, so rnd equal to the total, or all
            // weights zero, picks it instead of running past the list.
            float rnd = Random.Range(0f, totalEnable);

            Debug.Log("rnd:" + rnd);

            int k = 0;
            for (k = 0; k < branchstates.Count - 1; k++)
            {

                rnd -= stateEnables[(int)branchstates[k]];
                // Strictly below zero, so a zero-weight entry before the last is never picked while a
                // positive one remains.
                if (rnd < 0) { break; }
            }
            Debug.Log("j:" + k);
            return branchstates[k];
        }
    }

    /// <summary>
    /// Rest state between actions: it sets ground gravity, waits for the animation flag, then draws
    /// the next action; the melee attack is in the list only when the player is horizontally within
    /// AttackOnGloundDistance.
    /// </summary>
    private class StateWalkOnGlound : StateBase {

        int Direction;
        List<StateType> BranchStateTypes = new List<StateType>();


        public override void OnStart(Area1BossController owner)
        {
            

            stateEnables = owner.StateEnbles;
            owner.GravityAtGlound();

        }
        public override void OnUpdate(Area1BossController owner)
        {
            if (owner.StateChangeIsEnable() == false) { return; }
            
         

                if (Mathf.Abs(owner.PlayersDistances().x) < owner.AttackOnGloundDistance)
                {
                    BranchStateTypes = new List<StateType> { StateType.AttackOnGlound, StateType.DashAttackOnGlound, StateType.FloatingAttackOnGlound, StateType.JumpOnGlound, StateType.FlyInAir };
                       
                }
                else
                {
                    BranchStateTypes = new List<StateType> {StateType.DashAttackOnGlound, StateType.FloatingAttackOnGlound, StateType.FlyInAir ,StateType.JumpOnGlound };
            }
            StateType NextState = branchState(BranchStateTypes);

            owner.ChangeState(NextState);



        }
        public override void OnEnd(Area1BossController owner)
        {
            owner.StopWalking();
        }

    }

    /// <summary>
    /// Faces the player on entry, then returns to walking once both the wind-up and the animation
    /// flag have passed.
    /// </summary>
    private class StateAttackOnGlound : StateBase
    {
        int Direction;
        public override void OnStart(Area1BossController owner)
        {


            stateEnables = owner.StateEnbles;


            Direction = owner.LookAtPlayerDirection();


        }
        public override void OnUpdate(Area1BossController owner)
        {
            // AttackAvailable is fed back in, so once the wind-up finishes no further timer is
            // started this entry.
            AttackAvailable = owner.WaitStateFunction(owner.AnticWaitTime, AttackAvailable);

            if (AttackAvailable == false)  { return; }

            if (owner.StateChangeIsEnable() == false) { return; }

            owner.ChangeState(StateType.WalkOnGlound);
        }

    }
    /// <summary>
    /// After the wind-up, dashes every frame in the direction fixed on entry until the animation
    /// flag ends the state; OnEnd zeroes the velocity the dash leaves behind.
    /// </summary>
    private class StateDashAttackOnGlound : StateBase
    {
        int Direction;
        public override void OnStart(Area1BossController owner)
        {


            stateEnables = owner.StateEnbles;
            Direction = owner.LookAtPlayerDirection();

        }
        public override void OnUpdate(Area1BossController owner)
        {
            AttackAvailable = owner.WaitStateFunction(owner.AnticWaitTime, AttackAvailable);
            
            if (AttackAvailable) {
                owner.FrontDash(Direction);
              
               }

         
            if (owner.StateChangeIsEnable() == false) { return; }

            owner.ChangeState(StateType.WalkOnGlound);
        }

        public override void OnEnd(Area1BossController owner)
        {
            owner.StopWalking();
        }


    }
    /// <summary>
    /// Rises on entry under air gravity. After the wind-up, it keeps rising until it is
    /// FloatDistance above the ground, then dashes toward the side chosen on entry, which also
    /// stops the climb. Gravity stays at the air value until StateWalkOnGlound restores it.
    /// </summary>
    private class StateFloatingAttackOnGlound : StateBase
    {
        int Direction;
        public override void OnStart(Area1BossController owner)
        {
            Debug.Log("Boss is FloatingAttack on glound");

            stateEnables = owner.StateEnbles;
            Direction = owner.LookAtPlayerDirection();
            owner.GravityinAir();
            owner.Floating();
        }
        public override void OnUpdate(Area1BossController owner)
        {
            AttackAvailable = owner.WaitStateFunction(owner.AnticWaitTime, AttackAvailable);
            
            if (AttackAvailable == false) { return; }

            if (owner.GloundDistance() < owner.FloatDistance)
            {
                owner.Floating();
            }
            else
            {
                owner.FrontDash(Direction);
               }
            
            if (owner.StateChangeIsEnable() == false) { return; }
            owner.ChangeState(StateType.WalkOnGlound);



        }

    }
    private class StateJumpOnGlound : StateBase
    {
        bool JumpisReach;
        Vector3 JumpPoint;
        int Direction;
        Vector3 startPoint;
        float JumpDistance;

        public override void OnStart(Area1BossController owner)
        {
            Debug.Log("Boss is JumpOnGlound on glound");

            stateEnables = owner.StateEnbles;
           
            // JumpPoint is boss minus player plus this offset. Example: boss at 10, player at 0
            // and an offset of 3 give a JumpPoint.x of 13, so the boss faces left and, if airborne
            // throughout, moves -13 over JumpTime to x -3.
            float x = Random.Range(-owner.JumpPlayerrange, owner.JumpPlayerrange);
            
            JumpPoint = owner.PlayersDistances() + new Vector3(x, 0 ,0);
            
            Direction = owner.LookAtDirection(JumpPoint);
            

           


            
            JumpisReach = false;
           
            // Must restart on each entry, since GoToNearPoints derives the velocity from it.
            owner.jumpElapsedTime = 0;
            startPoint = owner._transform.position;
            
        }
        public override void OnUpdate(Area1BossController owner)
        {
            JumpDistance = owner._transform.position.y - startPoint.y;
            Debug.Log("jumpdistance is " + JumpDistance);

            if (owner.MaxJumpDistance < JumpDistance) {
                JumpisReach = true;
            }

            owner.GoToNearPoints(JumpPoint, JumpisReach, JumpDistance);

            if (owner.StateChangeIsEnable() == false) { return; }

            owner.ChangeState(StateType.WalkOnGlound);



        }


    }
    /// <summary>
    /// Climbs under air gravity and, once the animation flag is set, draws among the two air
    /// attacks and a return to walking.
    /// </summary>
    private class StateFlyInAir : StateBase
    {
        List<StateType> BranchStateTypes = new List<StateType>();
        List<StateType> statelog = new List<StateType>();
        public override void OnStart(Area1BossController owner)
        {

            

            statelog = owner.StateLog;

            // The log's last entry is this state, because ChangeState logs before OnStart, so i -
            // 2 is the state before it and the log must hold at least two entries. Coming from
            // walking zeroes walking's weight in the current list, which the draw below uses.
            int i = statelog.Count;
           
            if (statelog[i - 2] == StateType.WalkOnGlound) {
                owner.StateEnbles[(int)StateType.WalkOnGlound] = 0;
            }


            stateEnables = owner.StateEnbles;
            owner.GravityinAir();

        }
        public override void OnUpdate(Area1BossController owner)
        {

            // Climbs until FlyDistance above ground, then holds that height.
            if (owner.GloundDistance() < owner.FlyDistance) 
            {
                owner.Fly();
                Debug.Log("now glounddistance is " + owner.GloundDistance());
            }
            else
            {
                Debug.Log("Fly is finish");
                owner.FlyConstant();

            }


            if (owner.StateChangeIsEnable() == false) { return; }
            BranchStateTypes = new List<StateType> { StateType.AttackInAir, StateType.FallAttackInAir, StateType.WalkOnGlound };
            StateType NextState = branchState(BranchStateTypes);

            owner.ChangeState(NextState);



        }

    }

    /// <summary>
    /// OnStart aims and shows the barrages, each update holds the boss's height and lets them fly,
    /// and OnEnd deactivates them.
    /// </summary>
    private class StateAttackInAir : StateBase
    {
        Area1BossFlyAttack area1BossFlyAttack;
        int Direction;

        public override void OnStart(Area1BossController owner)
        {
            Direction = owner.LookAtPlayerDirection();
            area1BossFlyAttack = owner.area1BossFlyAttack;
            stateEnables = owner.StateEnbles;

            // Positioning resets each barrage's rotation and direction, and the aiming in
            // FlyAttackInAir builds on both, so this call has to come first.
            area1BossFlyAttack.BarrageSetPosition(Direction);
            area1BossFlyAttack.BarrageSpeedSetting(owner.BarrageSpeed);
            area1BossFlyAttack.FlyAttackInAir(owner.playertrans.position);

            Debug.Log("Attack in air");
        }
        public override void OnUpdate(Area1BossController owner)
        {
            
            owner.FlyConstant();
            area1BossFlyAttack.BarragesMoveStart();


            if (owner.StateChangeIsEnable() == false) { return; }

            owner.ChangeState(StateType.FlyInAir);
        }
        public override void OnEnd(Area1BossController owner)
        {
            owner.area1BossFlyAttack.BarragesIsEnd();
        }

    }

    /// <summary>
    /// Until the wind-up ends, it follows the player sideways at status speed while holding its
    /// height; then it drops straight down until it is near the ground, and the animation flag
    /// returns it to FlyInAir.
    /// </summary>
    private class StateFallAttackInAir : StateBase
    {
        int Direction;
        public override void OnStart(Area1BossController owner)
        {

            stateEnables = owner.StateEnbles;
            
        }
        public override void OnUpdate(Area1BossController owner)
        {

            AttackAvailable = owner.WaitStateFunction(owner.AnticWaitTime, AttackAvailable);
            
            if (AttackAvailable == false) {
                Debug.Log("fly is walking");
                Direction = owner.LookAtPlayerDirection();
                owner.FrontWalk(Direction);
                owner.FlyConstant();
                
                }
            else {
                owner.FallAttack();
            }


            if (owner.StateChangeIsEnable() == false) { return; }

            owner.ChangeState(StateType.FlyInAir);
        }

    }
    /// <summary>
    /// Only logs on entry; it has no update or exit behaviour.
    /// </summary>
    private  class StateKilled : StateBase
    {
        public override void OnStart(Area1BossController owner)
        {
            Debug.Log("Boss is Killed");
        }
    }

}
