/*
 * Drives the tutorial boss, its slash and needle attacks, the stage clear, the area-1 boss and the
 * enemy status data through the Host harness, and checks positions, velocities, animator integers,
 * HP and log lines. Spawn loads the Tutorial scene through PlayerTests.Tutorial and walks the
 * player into the spawn trigger. Area1 instead builds a bare stage with a configured area-1 boss,
 * and Next fires the clip-end event and steps until the state integer changes. The last test
 * clears the static EnemyStatusData cache by reflection so that its first read goes to the file.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Scenes;

// Jobs 15 to 19: the tutorial boss (in the example's Tutorial scene: atk 20, def 5, spd 3, 300 HP),
// its attacks, the stage clear, the area-1 boss and the enemy status data.
public class EnemyTests
{
    // The player walks into the spawn trigger at x = 10; the boss comes in at x = 20.
    static (PlayerController player, GameObject boss, Animator animator) Spawn()
    {
        var player = PlayerTests.Tutorial();
        player.transform.position = new Vector3(10, 1);
        // GameObject.Find skips inactive objects, so the boss lookup has to come after the frame
        // in which the trigger fires.
        Host.Step();
        var boss = GameObject.Find("TutorialBoss");
        return (player, boss, boss.GetComponent<Animator>());
    }

    [Fact]
    public void TutorialBossSetsUpThenWalksTowardNegativeX()
    {
        var (_, boss, animator) = Spawn();
        // The cut's atk of 30 against the player's def 5 gives the 25-point hits seen in the
        // damage tests.
        Assert.Equal(new[] { "Player" }, boss.transform.Find("CloseAttack").GetComponent<OnAreaFlagWithTag>().Tag);
        Assert.Equal(new[] { "Ground", "Wall" }, boss.transform.Find("BackWall").GetComponent<OnAreaFlagWithTag>().Tag);
        Assert.Equal(30, boss.transform.Find("Cut").GetComponent<TutorialBossSlash>().atk);
        Host.SetState(animator, "tutorial_boss_front_walk");
        Host.Run(0.2f);
        // Front walk sets animation_num 1 and moves at the boss's spd 3 toward negative x, so the
        // velocity is -3.
        Assert.Equal(1, animator.GetInteger("animation_num"));
        Assert.Equal(-3, boss.GetComponent<Rigidbody2D>().velocity.x);

        boss.SendMessage("NeedleSpawn", 1);
        var needle = GameObject.Find("Needle(Clone)");
        Assert.Equal(new Vector3(18, 8), needle.transform.position);

        // A second boss from BuildBoss(0) has its child 右前足攻撃 detached before its first frame, and
        // one Step is then enough for its tutorial_boss_controller to end up disabled.
        Host.Reset();
        boss = BuildBoss(0);
        boss.transform.Find("右前足攻撃").SetParent(null);
        boss.SetActive(true);
        Host.Step();
        Assert.False(boss.GetComponent<tutorial_boss_controller>().enabled);
    }

    [Fact]
    public void TutorialBossAttacksWhenClose_WaitsThenReadiesNeedlesAtTheBackWall()
    {
        var (player, boss, animator) = Spawn();
        Host.SetState(animator, "tutorial_boss_swing");
        // This puts the player 3 units ahead of the boss and 0.5 below, inside the close-attack
        // sensor, so within 0.1 s the swing becomes attack state 10 or 11 and the boss stops.
        player.transform.position = boss.transform.position + new Vector3(-3, -0.5f);
        Host.Run(0.1f);
        Assert.Contains(animator.GetInteger("animation_num"), new[] { 10, 11 });
        Assert.Equal(0, boss.GetComponent<Rigidbody2D>().velocity.x);

        Host.SetState(animator, "tutorial_boss_idle");
        var states = new List<int>();
        float start = boss.transform.position.x;
        // Records animation_num for each frame, up to 60 × 40 = 2400 frames, and stops as soon as
        // 21 appears.
        for (int i = 0; i < 60 * 40 && !states.Contains(21); i++)
        {
            Host.Step();
            states.Add(animator.GetInteger("animation_num"));
        }
        int ready = states.IndexOf(22);
        // The ready state 22 must follow wait state 3 and must last more than one frame.
        Assert.True(ready > 0 && states[ready - 1] == 3 && states[ready + 1] == 22);
        // The wait starts at the first 3 after the last 10 or 11 before the ready; LastIndexOf
        // gives -1 when neither occurs, and Max turns that into a search from 0.
        int wait = states.IndexOf(3, System.Math.Max(0, System.Math.Max(states.LastIndexOf(10, ready), states.LastIndexOf(11, ready))));
        Assert.InRange(ready - wait, 60, 125);
        // State 20 comes right before 21, and by then the boss has moved more than 5 units toward
        // positive x and its back-wall sensor is set.
        Assert.Equal(20, states[states.IndexOf(21) - 1]);
        Assert.True(boss.transform.position.x > start + 5);
        Assert.True(boss.transform.Find("BackWall").GetComponent<OnAreaFlagWithTag>().OnArea());
        Host.Run(3.1f);
        Assert.NotEqual(21, animator.GetInteger("animation_num"));

        // With a wall just in front, it backs off first, then cuts.
        boss.transform.position = new Vector3(20, 1.5f);
        // The 0.5-wide block spans x 18.0 to 18.5, so its near face is 1.5 units in front of the
        // boss, with the player beyond it at 17.
        Box(Obj("Block", 18.25f, 2, null, "Wall"), 0.5f, 0.5f, true);
        player.transform.position = new Vector3(17, 1);
        states.Clear();
        for (int i = 0; i < 60; i++)
        {
            Host.Step();
            states.Add(animator.GetInteger("animation_num"));
            // While state 2 holds, the boss moves away from the wall at +3, the walk speed with
            // its sign flipped.
            if (i > 0 && states[i] == 2 && states[i - 1] == 2) Assert.Equal(3, boss.GetComponent<Rigidbody2D>().velocity.x);
        }
        Assert.True(states.IndexOf(2) >= 0 && states.IndexOf(11) > states.IndexOf(2));
    }

    [Fact]
    public void TutorialBossIgnoresHitsWhileDamagedDiesAndHurtsOnContact()
    {
        var (player, boss, _) = Spawn();
        var ctrl = boss.GetComponent<tutorial_boss_controller>();
        var status = boss.GetComponent<EnemyStatusManager>();
        // The boss has def 5, so the hit of 5 does nothing and does not start the damaged window.
        // The first 30 lands for 25 (300 to 275), and the second 30 in the same frame is ignored.
        ctrl.Attacked(player.gameObject, 5, null);
        ctrl.Attacked(player.gameObject, 30, null);
        ctrl.Attacked(player.gameObject, 30, null);
        Assert.Equal(275, status.GetStatus("nowhp"));
        // 0.55 s ends the window, so the next 30 takes another 25, down to 250.
        Host.Run(0.55f);
        ctrl.Attacked(player.gameObject, 30, null);
        Assert.Equal(250, status.GetStatus("nowhp"));

        // Touching the boss costs the player its atk 20 less def 5: 100 - 15 = 85.
        player.transform.position = boss.transform.position + new Vector3(-2, -0.5f);
        Host.Run(0.1f);
        Assert.Equal(85, player.GetComponent<PlayerStatusManager>().GetStatus("nowhp"));

        // At 0 HP the boss deactivates within one frame and leaves the scene's only ParticleSystem
        // playing at its position.
        status.SetStatus("nowhp", 0);
        Host.Step();
        Assert.False(boss.activeSelf);
        var particle = Object.FindObjectsOfType<ParticleSystem>().Single();
        Assert.True(particle.isPlaying);
        Assert.Equal(boss.transform.position, particle.transform.position);
    }

    [Fact]
    public void SlashesAndNeedlesHurtThePlayer()
    {
        var player = PlayerTests.Tutorial();
        var hp = player.GetComponent<PlayerStatusManager>();
        // A standalone slash with atk 30 costs 30 - 5 = 25 in one frame, so HP goes from 100 to
        // 75.
        Box(Obj("Slash", 0, 1), 1, 1, true).gameObject.AddComponent<TutorialBossSlash>().atk = 30;
        Host.Step();
        Assert.Equal(75, hp.GetStatus("nowhp"));
        // Each 1.1 s wait lets the next hit through; a SwingDown with playerattack 5 then costs
        // 10, down to 65.
        Host.Run(1.1f);
        var swing = Box(Obj("SwingDown", 3, 1), 1, 1, true).gameObject.AddComponent<SwingDown>();
        swing.playerattack = 5;
        swing.transform.position = new Vector3(0, 1);
        Host.Step();
        Assert.Equal(65, hp.GetStatus("nowhp"));
        Host.Run(1.1f);

        var needle = Obj("Needle", 5, 5);
        var rb = needle.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        Box(needle, 0.3f, 1, true);
        var sprite = needle.AddComponent<SpriteRenderer>();
        needle.AddComponent<NeedleController>();
        // On its first frame the needle moves up at 5.
        Host.Step();
        Assert.Equal(new Vector2(0, 5), rb.velocity);
        // Once off screen, it is placed 5 above the player, within 5 units sideways, and falls at
        // 5.
        Host.SetVisible(sprite, false);
        Host.Step();
        Assert.Equal(5, needle.transform.position.y - player.transform.position.y, 1);
        Assert.InRange(needle.transform.position.x - player.transform.position.x, -5, 5);
        Assert.Equal(-5, rb.velocity.y, 3);
        // Becoming visible and then invisible a second time deactivates the needle instead of
        // moving it again.
        Host.SetVisible(sprite, true);
        Host.Step();
        Host.SetVisible(sprite, false);
        Host.Step();
        Assert.False(needle.activeSelf);

        // Reactivated 4 above the origin, it reaches the player within 0.5 s, costs 5 (65 to 60)
        // and deactivates on the hit.
        needle.transform.position = new Vector3(0, 4);
        Host.SetVisible(sprite, true);
        needle.SetActive(true);
        Host.Run(0.5f);
        Assert.Equal(60, hp.GetStatus("nowhp"));
        Assert.False(needle.activeSelf);
    }

    [Fact]
    public void BeatingTheBossRemovesTheMusicAndLoadsTheNextScene()
    {
        var (_, boss, _) = Spawn();
        Assert.True(boss.activeSelf);
        boss.GetComponent<EnemyStatusManager>().SetStatus("nowhp", 0);
        // The BGM-tagged object is gone within 0.1 s while the scene is still Tutorial; the switch
        // to Title comes within the next second.
        Host.Run(0.1f);
        Assert.Null(GameObject.FindWithTag("BGM"));
        Assert.Equal("Tutorial", Host.SceneName);
        Host.Run(1);
        Assert.Equal("Title", Host.SceneName);
    }

    static float[] Weights(params (int state, float weight)[] weights)
    {
        // The index is the state number, and states left out get weight 0.
        var list = new float[8];
        foreach (var (state, weight) in weights) list[state] = weight;
        return list;
    }

    // Area-1 boss states: 0 walk, 1 melee, 2 dash, 3 float, 4 jump, 5 fly, 6 attack in air, 7 fall attack.
    static (Area1BossController ctrl, Animator animator, Rigidbody2D rb) Area1(float playerX, params (int, float)[] weights)
    {
        Host.Reset();
        // The ground is 80 wide and on the Ground layer, so layer-based ground checks find it; the
        // player is only a tagged marker at playerX.
        var ground = Obj("Ground", 0, -0.5f, null, "Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        Box(ground, 80, 1);
        Obj("Player", playerX, 0.5f, null, "Player");
        var boss = Obj("Area1Boss", 0, 0);
        var rb = boss.AddComponent<Rigidbody2D>();
        rb.gravityScale = 2;
        Box(boss, 2, 2).offset = new Vector2(0, 1);
        var animator = boss.AddComponent<Animator>();
        boss.AddComponent<EnemyStatusManager>().Set("spd", 4);
        var barrage = Host.Prefab("Barrage", typeof(FlyAttackBarrage));
        // Barrages spawn 1 unit to either side of the boss and 2 above it.
        var attack = boss.AddComponent<Area1BossFlyAttack>().Set("_barragePrefab", barrage)
            .Set("BarragePositionAtBoss", new List<Vector3> { new Vector3(-1, 2), new Vector3(1, 2) });
        // Zero StateEnableDecrease values keep the weights fixed between picks. LogCapacity 4
        // bounds the state log, and melee needs the player within AttackOnGloundDistance 5.
        var ctrl = boss.AddComponent<Area1BossController>().Set("SetStateEnable", Weights(weights).ToList())
            .Set("StateEnableDecrease", new float[8].ToList()).Set("LogCapacity", 4).Set("AttackOnGloundDistance", 5)
            .Set("area1BossFlyAttack", attack).Set("FloatDistance", 3).Set("FlyDistance", 4).Set("FlySpeed", 5)
            .Set("BarrageSpeed", 6);
        Host.Step();
        return (ctrl, animator, rb);
    }

    // The animation event that ends the current state's clip; a state that winds up first leaves
    // once its wind-up is over.
    static int Next(Area1BossController ctrl, Animator animator)
    {
        int state = animator.GetInteger("StateNum");
        ctrl.SendMessage("AnimationIsFinish");
        // Stepping stops at the first frame with a new StateNum, or after 30 frames; in the second
        // case the returned state equals the old one.
        for (int i = 0; i < 30 && state == animator.GetInteger("StateNum"); i++) Host.Step();
        return animator.GetInteger("StateNum");
    }

    [Fact]
    public void Area1BossPicksItsNextStateByWeightNeverRepeatingTheLastAndMeleeOnlyWhenClose()
    {
        // With the player 20 away, beyond 5, melee's weight 5 is never used, so the first pick is
        // dash or float.
        var (ctrl, animator, _) = Area1(20, (1, 5), (2, 1), (3, 1));
        int first = Next(ctrl, animator);
        Assert.Contains(first, new[] { 2, 3 });
        // Each pick is followed by walk (0), and the next pick is the one not taken before: 5 -
        // first maps 2 to 3 and 3 to 2.
        Assert.Equal(0, Next(ctrl, animator));
        Assert.Equal(5 - first, Next(ctrl, animator));
        for (int i = 0; i < 10; i++) Assert.NotEqual(1, Next(ctrl, animator));
        // After 13 picks and their walks, the private log holds just its capacity of 4 entries.
        var log = (ICollection)typeof(Area1BossController).GetField("StateLog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
        Assert.Equal(4, log.Count);

        // A dash that its animation ends before its wind-up leaves no timer to cut the melee's short.
        (ctrl, animator, _) = Area1(3, (1, 0.001f), (2, 1000));
        // Dash has weight 1000 against melee's 0.001, and the player at 3 is close enough for
        // melee.
        ctrl.Set("AnticWaitTime", 1f);
        Assert.Equal(2, Next(ctrl, animator));
        Assert.Equal(0, Next(ctrl, animator));
        Host.Run(0.5f);
        // Melee comes after 0.5 s of walking. Its clip ends at once, yet with AnticWaitTime 1 the
        // boss is still in state 1 at 0.7 s and has left it by 0.7 + 0.4 = 1.1 s.
        Assert.Equal(1, Next(ctrl, animator));
        ctrl.SendMessage("AnimationIsFinish");
        Host.Run(0.7f);
        Assert.Equal(1, animator.GetInteger("StateNum"));
        Host.Run(0.4f);
        Assert.Equal(0, animator.GetInteger("StateNum"));
    }

    [Fact]
    public void Area1BossDashesFloatsJumpsAndFliesAboveTheGround()
    {
        var (ctrl, animator, rb) = Area1(20, (2, 1));
        // With the player at +20, the boss turns 180° about y and dashes at +10.
        Assert.Equal(2, Next(ctrl, animator));
        Host.Run(0.35f);
        Assert.Equal(new Vector2(10, 0), rb.velocity);
        Assert.True(ctrl.transform.rotation == Quaternion.Euler(0, 180, 0));

        (ctrl, animator, rb) = Area1(-20, (3, 1));
        // Float turns gravity off and rises at 2; two seconds later it dashes toward the player at
        // -10, about 2.5 up.
        Assert.Equal(3, Next(ctrl, animator));
        Assert.Equal(0, rb.gravityScale);
        Host.Run(0.35f);
        Assert.Equal(2, rb.velocity.y);
        Host.Run(2);
        Assert.Equal(new Vector2(-10, 0), rb.velocity);
        Assert.InRange(ctrl.transform.position.y, 2.4f, 2.6f);

        (ctrl, animator, rb) = Area1(20, (4, 1));
        Assert.Equal(4, Next(ctrl, animator));
        // One frame after the jump starts, the upward speed is 63.0 to one decimal and the boss
        // also moves sideways.
        Host.Step();
        Assert.Equal(66.7f - 3.7f, rb.velocity.y, 1);
        Assert.NotEqual(0, rb.velocity.x);

        (ctrl, animator, rb) = Area1(20, (5, 1), (6, 1));
        // The flight logs its end between 0.5 and 0.8 s, at 3.4 to 4 high against FlyDistance 4,
        // and gravity stays off.
        Assert.Equal(5, Next(ctrl, animator));
        Host.Run(0.5f);
        Assert.DoesNotContain("Fly is finish", Host.Log);
        Host.Run(0.3f);
        Assert.InRange(ctrl.transform.position.y, 3.4f, 4);
        Assert.Contains("Fly is finish", Host.Log);
        Assert.Equal(0, rb.gravityScale);
    }

    [Fact]
    public void Area1BossFiresAimedBarragesAndFallsOnThePlayerFromTheAir()
    {
        var (ctrl, animator, rb) = Area1(20, (5, 1), (0, 1), (6, 1));
        // The fly comes first, and its one-second hold puts the boss in the air before the air
        // attack.
        Next(ctrl, animator);
        Host.Run(1);
        Assert.Equal(6, Next(ctrl, animator));
        var player = GameObject.Find("Player").transform.position;
        var barrages = Object.FindObjectsOfType<FlyAttackBarrage>();
        Assert.Equal(2, barrages.Length);
        // The leftmost barrage sits at the boss's x - 1, and its up axis points at the player: the
        // dot product of the two unit vectors is 1.
        var barrage = barrages.OrderBy(b => b.transform.position.x).First();
        Assert.Equal(ctrl.transform.position.x - 1, barrage.transform.position.x, 1);
        Vector3 aim = (player - barrage.transform.position).normalized;
        Vector3 up = barrage.transform.up;
        Assert.Equal(1, aim.x * up.x + aim.y * up.y, 3);
        Vector3 before = barrage.transform.position;
        Host.Run(0.5f);
        // BarrageSpeed 6 for 0.5 s moves the barrage 3 units, while the boss hangs with no
        // vertical speed.
        Assert.Equal(3, (barrage.transform.position - before).magnitude, 1);
        Assert.Equal(0, rb.velocity.y);
        // Leaving the air attack deactivates the barrage.
        Assert.Equal(5, Next(ctrl, animator));
        Assert.False(barrage.gameObject.activeSelf);

        // Above the cast's reach the ground reads as far: the flight holds there and the fall goes on.
        (ctrl, animator, rb) = Area1(20, (5, 1), (7, 1));
        // With MaxraycastDistance 2, the flight stops at 1.3 to 1.6 instead of near 4.
        ctrl.Set("MaxraycastDistance", 2);
        Next(ctrl, animator);
        Host.Run(1);
        Assert.InRange(ctrl.transform.position.y, 1.3f, 1.6f);
        Assert.Equal(7, Next(ctrl, animator));
        // The fall attack first moves at spd 4 toward the player with no vertical speed, then
        // after 0.35 s drops straight at 10 and lands within a second.
        Host.Step();
        Assert.Equal(new Vector2(4, 0), rb.velocity);
        Host.Run(0.35f);
        Assert.Equal(new Vector2(0, -10), rb.velocity);
        Host.Run(1);
        Assert.InRange(ctrl.transform.position.y, 0, 0.6f);
    }

    [Fact]
    public void EnemyStatusDataLoadsOnceAndIsLogged()
    {
        Host.Reset();
        var cache = typeof(EnemyStatusData).GetField("_entity", BindingFlags.NonPublic | BindingFlags.Static);
        // Clearing the private static cache sends the next Entity read to the file.
        cache.SetValue(null, null);
        string file = Path.Combine(Application.dataPath, "Resources", "EnemyStatusData.json");
        File.Move(file, file + ".away");
        // With the file moved aside, Entity is null and the error is logged; finally puts the file
        // back even if an assert fails.
        try
        {
            Assert.Null(EnemyStatusData.Entity);
            Assert.Contains("Error: EnemyStatusDatanot found. You should check it.", Host.Log);
        }
        finally
        {
            File.Move(file + ".away", file);
        }
        // The failed load is not kept: the next read finds the file, and repeated reads return the
        // same instance.
        Assert.Same(EnemyStatusData.Entity, EnemyStatusData.Entity);
        Assert.Equal(500, EnemyStatusData.Entity.EnemyStatusList[0].hp);
        // The reader component logs the entries it reads, TutorialBoss among them.
        Obj("Reader", 0, 0).AddComponent<ReadEnemystatusdata_Test>();
        Host.Step();
        Assert.Contains("TutorialBoss", Host.Log);
    }
}
