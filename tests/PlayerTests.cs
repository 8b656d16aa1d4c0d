/*
 * Checks the player's walk, dash, slide, wall slide, sword, bullets, damage, death and status
 * clamping. Most checks run in the loaded Tutorial scene; the two movement controllers
 * PlayerControllerMain and PlayerController_main run on a bare ground-and-wall body instead.
 * Tutorial resets the Host, registers and loads the scene, and returns the player, unlocked unless
 * told otherwise; EnemyTests reuses it. Boss walks into the spawn trigger and parks the boss
 * beside the player for hits, Sounds reads what the shared sound-effect source played, and Body
 * builds the bare stage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 7 to 14: the player, in the example's Tutorial scene (spd 6, jmp 15, def 5, 100 HP).
public class PlayerTests
{
    /// <summary>
    /// Passing false leaves the event lock on; the first movement test uses this to show that input
    /// is ignored until UnlockStopForEvent.
    /// </summary>
    internal static PlayerController Tutorial(bool unlock = true)
    {
        Host.Reset();
        Register();
        Host.Load("Tutorial");
        Host.Step();
        var player = GameObject.Find("Player").GetComponent<PlayerController>();
        if (unlock) player.UnlockStopForEvent();
        return player;
    }

    // What the sound effect player has played.
    static System.Collections.Generic.IReadOnlyList<AudioClip> Sounds() => Host.Played(SoundEffectController.instance.GetComponent<AudioSource>());

    static GameObject Boss()
    {
        var player = GameObject.Find("Player");
        // At x = 10 the player fires the spawn trigger; the boss is then moved to x = 12.5, within
        // reach of the sword and the bullets.
        player.transform.position = new Vector3(10, 1);
        Host.Step();
        var boss = GameObject.Find("TutorialBoss");
        boss.transform.position = new Vector3(12.5f, 1.5f);
        Host.Step();
        return boss;
    }

    [Fact]
    public void PlayerWalksFacesAndJumpsOnlyWhenFreeToMove()
    {
        var player = Tutorial(false);
        var rb = player.GetComponent<Rigidbody2D>();
        Host.Run(0.3f, KeyCode.RightArrow);
        Assert.Equal(0, player.transform.position.x);
        player.UnlockStopForEvent();
        Host.Run(0.3f, KeyCode.RightArrow);
        // Once unlocked, the walk speed equals spd 6; left flips it to -6 and turns the player
        // 180° about y.
        Assert.Equal(6, rb.velocity.x);
        Assert.Equal(1, player.getPlayerDirection());
        Host.Step(KeyCode.LeftArrow);
        Assert.Equal(-6, rb.velocity.x);
        Assert.True(player.transform.rotation == Quaternion.Euler(0, 180, 0));
        Host.Step(KeyCode.Space);
        // The jump starts at 0.78 of jmp 15, which is 11.7.
        Assert.Equal(0.78f * 15, rb.velocity.y, 3);
        Host.Run(1.5f);

        // The player does not move during a fade-out.
        FadeManager.Instance.StartCoroutine(FadeManager.Instance.FadeOut(0.3f));
        float x = player.transform.position.x;
        Host.Run(0.2f, KeyCode.RightArrow);
        Assert.Equal(x, player.transform.position.x);
        Host.Run(0.2f);

        ((IDamageable)player).Attacked(Obj("Attacker", x - 2, 1), 50);
        // A hit from an attacker 2 units to the left knocks the player back at (5, 5), away from
        // it. Left input takes over only between 0.1 s and 0.3 s later.
        Assert.Equal(new Vector2(5, 5), rb.velocity);
        Host.Run(0.1f, KeyCode.LeftArrow);
        Assert.True(rb.velocity.x > 0);
        Host.Run(0.2f, KeyCode.LeftArrow);
        Assert.Equal(-6, rb.velocity.x);
    }

    [Fact]
    public void DashIsLevelAndAllowedOnceInTheAirUntilLanding()
    {
        var player = Tutorial();
        player.EnableDash = true;
        var rb = player.GetComponent<Rigidbody2D>();
        Host.Step(KeyCode.Space);
        Host.Run(0.1f);
        // In the air the dash runs level at 15 and keeps y for 0.15 s. A second dash before
        // landing gives no speed, and after landing the dash works again.
        Host.Step(KeyCode.LeftShift);
        float y = player.transform.position.y;
        Assert.Equal(new Vector2(15, 0), rb.velocity);
        Host.Run(0.15f);
        Assert.Equal(y, player.transform.position.y, 4);
        Host.Run(0.2f);
        Host.Step(KeyCode.LeftShift);
        Assert.Equal(0, rb.velocity.x);
        Host.Run(1.5f);
        Host.Step(KeyCode.LeftShift);
        Assert.Equal(15, rb.velocity.x);
    }

    [Fact]
    public void DownSquatsAndTheRightButtonSlides()
    {
        var player = Tutorial();
        var rb = player.GetComponent<Rigidbody2D>();
        var animator = player.GetComponent<Animator>();
        // Down with right squats (AnimationNum 3) and stands still. Down with the right mouse
        // button slides at 12 for at least 0.3 s, and the slide has stopped by 0.5 s.
        Host.Run(0.2f, KeyCode.DownArrow, KeyCode.RightArrow);
        Assert.Equal(3, animator.GetInteger("AnimationNum"));
        Assert.Equal(0, rb.velocity.x);
        Host.Step(KeyCode.DownArrow, KeyCode.Mouse1);
        Assert.Equal(12, rb.velocity.x);
        Host.Run(0.3f);
        Assert.Equal(12, rb.velocity.x);
        Host.Run(0.2f);
        Assert.Equal(0, rb.velocity.x);

        // A jump cancels a slide; the next one takes the new facing for its whole time.
        Host.Step(KeyCode.DownArrow, KeyCode.Mouse1);
        Host.Run(0.1f);
        Host.Step(KeyCode.Space);
        Host.Run(1.5f);
        Host.Step(KeyCode.LeftArrow);
        Host.Step(KeyCode.DownArrow, KeyCode.Mouse1);
        Host.Run(0.3f);
        // Facing left after the landing still gives -12 at 0.3 s into the slide.
        Assert.Equal(-12, rb.velocity.x);
    }

    [Fact]
    public void AgainstAWallTheFallSlowsAndTheJumpKeyKicksAwayOnceEnabled()
    {
        var player = Tutorial();
        var rb = player.GetComponent<Rigidbody2D>();
        // At x = 29.5, holding right presses the player against a wall; the fall settles at -20/3,
        // about -6.67, with AnimationNum 7.
        player.transform.position = new Vector3(29.5f, 8);
        Host.Run(0.5f, KeyCode.RightArrow);
        Assert.Equal(-20f / 3, rb.velocity.y, 3);
        Assert.Equal(7, player.GetComponent<Animator>().GetInteger("AnimationNum"));
        // Before EnableWalljump, Space does not stop the fall.
        Host.Step(KeyCode.RightArrow, KeyCode.Space);
        Assert.True(rb.velocity.y < 0);
        player.EnableWalljump = true;
        // This frame with right only releases Space, so the next Space is a new press. The kick
        // goes away from the wall at -8 with jmp 15 upward.
        Host.Step(KeyCode.RightArrow);
        Host.Step(KeyCode.RightArrow, KeyCode.Space);
        Assert.Equal(new Vector2(-8, 15), rb.velocity);
    }

    [Fact]
    public void SwordHitsAnEnemyAndBouncesThePlayerAfterAnAirAttack()
    {
        var player = Tutorial();
        var boss = Boss();
        var sword = player.transform.Find("Sword").gameObject;
        // Z shows the sword. One frame later the boss has lost 25 (down to 275), a hit effect
        // exists and the Hit sound has played.
        Host.Step(KeyCode.Z);
        Assert.True(sword.activeSelf);
        Host.Step();
        Assert.Equal(275, boss.GetComponent<EnemyStatusManager>().GetStatus("nowhp"));
        var effect = GameObject.Find("HitEffect(Clone)");
        var sounds = Sounds();
        Assert.Contains(sounds, c => c.name == "Hit");
        Host.Step(KeyCode.Z);
        // A second Z mid-swing adds no second Slash sound.
        Assert.Single(sounds, c => c.name == "Slash");
        Host.Run(0.2f);
        Assert.True(effect != null);
        Host.Run(0.15f);
        // The sword is hidden and the effect destroyed between 0.2 s and 0.35 s after the hit.
        Assert.False(sword.activeSelf);
        Assert.True(effect == null);

        Host.Run(0.5f);
        player.transform.position = new Vector3(12.5f, 4.5f);
        // From 3 units above the boss, down with Z uses SwordDown, and the hit bounces the player
        // up at 10.
        Host.Step(KeyCode.DownArrow, KeyCode.Z);
        Assert.True(player.transform.Find("SwordDown").gameObject.activeSelf);
        Host.Step();
        Assert.Equal(10, player.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void BulletsLeaveTheMuzzleFlyAndReturnToThePool()
    {
        var player = Tutorial();
        player.EnableBulletattack = true;
        // The 1×1 Ground block spans x 5.5 to 6.5.
        Box(Obj("Block", 6, 1, null, "Ground"), 1, 1, true);
        Host.Step(KeyCode.X, KeyCode.Z);
        var bullet = GameObject.FindWithTag("Bullet");
        Assert.Equal(new Vector3(0.8f, 1), bullet.transform.position);
        Host.Step();
        Assert.Equal(10, bullet.GetComponent<Rigidbody2D>().velocity.x);
        Assert.NotEqual(0, bullet.transform.eulerAngles.z);
        Host.Run(0.5f);
        // The bullet left at x = 0.8 with speed 10, so by 0.5 s it would have reached 0.8 + 5 =
        // 5.8, past the block's face at 5.5.
        Assert.False(bullet.activeSelf);

        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Step(KeyCode.LeftArrow);
        for (int i = 0; i < 4; i++)
        {
            Host.Step(KeyCode.X, KeyCode.Z);
            Host.Run(0.5f);
        }
        var flying = GameObject.FindGameObjectsWithTag("Bullet");
        // Four shots 0.5 s apart while facing left leave three active, all moving at -10.
        Assert.Equal(3, flying.Length);
        Assert.All(flying, b => Assert.Equal(-10, b.GetComponent<Rigidbody2D>().velocity.x));
        Host.SetVisible(flying[0].GetComponent<Renderer>(), false);
        // Going off screen deactivates a bullet at once.
        Assert.False(flying[0].activeSelf);

        var boss = Boss();
        player.transform.rotation = Quaternion.identity;
        Host.Step(KeyCode.RightArrow);
        Host.Step(KeyCode.X, KeyCode.Z);
        Host.Run(0.2f);
        // A bullet costs the boss 15 (300 to 285) within 0.2 s and goes back to the pool, leaving
        // two active.
        Assert.Equal(285, boss.GetComponent<EnemyStatusManager>().GetStatus("nowhp"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bullet").Length);
    }

    [Fact]
    public void DamageTakesAttackLessDefenceThenGivesInvulnerabilityAndFlashes()
    {
        var player = Tutorial();
        var status = player.GetComponent<PlayerStatusManager>();
        var body = Obj("Body", 0, 0, player.transform).AddComponent<SpriteRenderer>();
        var normal = new Material();
        var flash = new Material();
        body.material = normal;
        // The effect controller swaps the body's material to the flash one and plays a copy of the
        // particle prefab as a child of the player.
        player.gameObject.AddComponent<PlayerEffectController>().Set("flashMaterial", flash)
            .Set("_attackedParticle", Host.Prefab("Particle", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        Host.Step();
        var attacker = Obj("Attacker", -2, 1);

        ((IDamageable)player).Attacked(attacker, 3);
        Assert.Equal(100, status.GetStatus("nowhp"));
        ((IDamageable)player).Attacked(attacker, 50);
        Assert.Equal(55, status.GetStatus("nowhp"));
        ((IDamageable)player).Attacked(attacker, 50);
        Assert.Equal(55, status.GetStatus("nowhp"));
        Assert.Single(Sounds(), c => c.name == "Damaged");
        // One frame later the body shows the flash material and the particle plays; after 1 s the
        // normal material is back and the next 50 lands, down to 10.
        Host.Step();
        Assert.Same(flash, body.material);
        Assert.True(player.transform.Find("Particle(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Host.Run(1);
        Assert.Same(normal, body.material);
        ((IDamageable)player).Attacked(attacker, 50);
        Assert.Equal(10, status.GetStatus("nowhp"));
    }

    [Fact]
    public void DamageEffectBlinksForItsTimeAndPlaysItsParticleOnce()
    {
        Host.Reset();
        var sprite = Obj("Enemy", 0, 0).AddComponent<SpriteRenderer>();
        var particle = Obj("Particle", 0, 0).AddComponent<ParticleSystem>();
        sprite.gameObject.AddComponent<damage_effect>().Set("_flashSpeed", 20).Set("_flashTime", 0.5f)
            .Set("_isFlash", true).Set("_particle", particle);
        var alphas = new System.Collections.Generic.HashSet<float>();
        // With _flashTime 0.5, the alpha only takes the values 0 and 1 while blinking, and it
        // stays 1 once the time is up.
        for (int i = 0; i < 25; i++)
        {
            Host.Step();
            alphas.Add(sprite.color.a);
        }
        Assert.True(alphas.SetEquals(new float[] { 0, 1 }));
        Assert.True(particle.isPlaying);
        Host.Run(0.2f);
        Assert.Equal(1, sprite.color.a);
        Host.Run(0.5f);
        Assert.Equal(1, sprite.color.a);
    }

    [Fact]
    public void DeathHidesThePlayerAndGameOverFadesToTheTitle()
    {
        var player = Tutorial();
        var status = player.GetComponent<PlayerStatusManager>();
        // HP 0 kills within one frame: the player is hidden and the Death sound plays. By 3.5 s
        // there is one game-over effect with its black image at alpha 0.2 to 0.3, and 1.6 s later
        // the scene is Title.
        status.SetStatus("nowhp", 0);
        Host.Step();
        Assert.True(status.IsKilled() && player.IsDeath);
        Assert.False(player.gameObject.activeSelf);
        Assert.Contains(Sounds(), c => c.name == "Death");
        Host.Run(3.5f);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "GameOverEffect(Clone)");
        var blackImage = GameObject.Find("GameOverBlack").GetComponent<Image>();
        Assert.InRange(blackImage.color.a, 0.2f, 0.3f);
        Host.Run(1.6f);
        Assert.Equal("Title", Host.SceneName);

        player = Tutorial();
        // A GameOverRange trigger over the player destroys it within one frame; the == null check
        // relies on Unity's equality for destroyed objects.
        Box(Obj("Pit", 0, 1), 2, 2, true).gameObject.AddComponent<GameOverRange>();
        Host.Step();
        Assert.True(player == null);
    }

    [Fact]
    public void StatusClampsFloorsAndTakesDamageAboveDefence()
    {
        Host.Reset();
        // nowhp 80 is above maxhp 50, so by the first frame it is clamped to 50.
        var status = Obj("Unit", 0, 0).AddComponent<PlayerStatusManager>().Set("maxhp", 50).Set("nowhp", 80)
            .Set("maxmp", 10).Set("nowmp", 5).Set("def", 20);
        var bar = Obj("Bar", 0, 0).AddComponent<Slider>();
        Obj("HPBar", 0, 0).AddComponent<HPBarScript>().Set("slider", bar).Set("statusManager", status);
        var hp = Obj("HP", 0, 0).AddComponent<Text>();
        var mp = Obj("MP", 0, 0).AddComponent<Text>();
        Obj("Window", 0, 0).AddComponent<StatusWindowScript>().Set("HPText", hp).Set("MPText", mp).Set("playerStatusManager", status);
        Host.Step();
        Assert.Equal(50, status.GetStatus("nowhp"));
        // HP floors at 0 and caps at maxhp; MP caps at maxmp 10; atk and spd floor at 0.
        status.AddStatus("nowhp", -70);
        Assert.Equal(0, status.GetStatus("nowhp"));
        status.AddStatus("nowhp", 100);
        Assert.Equal(50, status.GetStatus("nowhp"));
        status.SetStatus("nowmp", 99);
        Assert.Equal(10, status.GetStatus("nowmp"));
        status.SetStatus("atk", -5);
        status.AddStatus("spd", -100);
        Assert.Equal(0, status.GetStatus("atk") + status.GetStatus("spd"));
        // Attacked returns the attack less def. 25 - 20 = 5 is taken, while 10 - 20 = -10 is
        // returned but not added, so HP stays at 45.
        Assert.Equal(5, status.Attacked(25, null));
        Assert.Equal(-10, status.Attacked(10, null));
        Assert.Equal(45, status.GetStatus("nowhp"));
        // Healed(3, -20) gives 45 + 3 = 48 HP and takes MP from 10 below 0, so MP floors at 0.
        status.Healed(3, -20);
        Assert.Equal(48, status.GetStatus("nowhp"));
        Assert.Equal(0, status.GetStatus("nowmp"));
        // The bar and the texts pick up the new values on the next frame.
        Host.Step();
        Assert.Equal((50, 48), (bar.maxValue, bar.value));
        Assert.Equal(("HP : 48", "MP : 0"), (hp.text, mp.text));
        // ReadyStaus refills HP to maxhp; IsKilled is checked again after a frame at 0 HP.
        status.ReadyStaus();
        Assert.Equal(50, status.GetStatus("nowhp"));
        Assert.False(status.IsKilled());
        status.SetStatus("nowhp", 0);
        Host.Step();
        Assert.True(status.IsKilled());
    }

    static GameObject Body(float x, float y)
    {
        int ground = LayerMask.NameToLayer("Ground");
        // The floor spans x -20 to 20 with its top at y = 0; the wall spans x 10 to 11 and y 0 to
        // 20; both are on the Ground layer.
        foreach (var (bx, by, w, h) in new[] { (0f, -0.5f, 40f, 1f), (10.5f, 10f, 1f, 20f) })
            Box(Obj("Ground", bx, by, null, "Ground"), w, h).gameObject.layer = ground;
        var go = Obj("Player", x, y, null, "Player");
        go.AddComponent<Rigidbody2D>();
        Box(go, 1, 1);
        return go;
    }

    [Fact]
    public void PlayerControllerMainRunsJumpsOnTheGroundAndCapsItsFall()
    {
        Host.Reset();
        var go = Body(0, 0.5f);
        // maxDownSpeed is given as a negative velocity, and the fall settles at exactly -3.
        go.AddComponent<PlayerControllerMain>().Set("xSpeed", 5).Set("jumpPower", 8).Set("maxDownSpeed", -3)
            .Set("Collider", go.GetComponent<BoxCollider2D>()).Set("GroundLayermask", (LayerMask)(1 << LayerMask.NameToLayer("Ground")));
        var rb = go.GetComponent<Rigidbody2D>();
        Host.Step(KeyCode.RightArrow);
        Assert.Equal(5, rb.velocity.x);
        // Jump sets 8, and Space 0.2 s later, in the air, does not jump again.
        Host.Step(KeyCode.Space);
        Assert.Equal(8, rb.velocity.y);
        Host.Run(0.2f);
        Host.Step(KeyCode.Space);
        Assert.True(rb.velocity.y < 8);
        Host.Run(1.1f);
        Assert.Equal(-3, rb.velocity.y);
    }

    [Fact]
    public void PlayerController_mainDashesHoldsItsJumpWallKicksCrouchesAndSlides()
    {
        Host.Reset();
        var go = Body(0, 0.5f);
        var box = go.GetComponent<BoxCollider2D>();
        go.AddComponent<PlayerController_main>().Set("xSpeed", 5).Set("dashSpeed", 12).Set("dashTime", 0.2f)
            .Set("jumpPower", 10).Set("xWallJumpPower", 6).Set("maxDownSpeed", 10).Set("jump_maxHold", 0.2f)
            .Set("friction", 2).Set("slidingSpeed", 8).Set("slidingTime", 0.3f).Set("Collider", box)
            .Set("GroundLayermask", (LayerMask)(1 << LayerMask.NameToLayer("Ground")));
        var rb = go.GetComponent<Rigidbody2D>();
        Host.Step(KeyCode.RightArrow);
        Assert.Equal(5, rb.velocity.x);
        // Mouse1 dashes level at dashSpeed 12, and 0.3 s outlasts dashTime 0.2.
        Host.Step(KeyCode.Mouse1);
        Assert.Equal(new Vector2(12, 0), rb.velocity);
        Host.Run(0.3f);

        // Holding Space within jump_maxHold 0.2 keeps the rise at 7.8 after 0.1 s; past the hold
        // it slows.
        Host.Step(KeyCode.Space);
        Host.Run(0.1f, KeyCode.Space);
        Assert.Equal(7.8f, rb.velocity.y, 3);
        Host.Run(0.3f, KeyCode.Space);
        Assert.True(rb.velocity.y < 7.8f);

        // At x = 9.5 the 1-wide body touches the wall face at 10. Holding right, the slide settles
        // at -5, and Space kicks off at xWallJumpPower 6 away from the wall with jumpPower 10.
        go.transform.position = new Vector3(9.5f, 8);
        rb.velocity = Vector2.zero;
        Host.Run(1, KeyCode.RightArrow);
        Assert.Equal(-5, rb.velocity.y, 3);
        Host.Step(KeyCode.RightArrow, KeyCode.Space);
        Assert.Equal(new Vector2(-6, 10), rb.velocity);

        go.transform.position = new Vector3(0, 0.5f);
        rb.velocity = Vector2.zero;
        Host.Run(0.5f);
        Host.Step(KeyCode.S);
        // Crouching halves the box height and moves its center down 0.25, so its bottom stays at
        // -0.5 from the body's origin.
        Assert.Equal((new Vector2(1, 0.5f), new Vector2(0, -0.25f)), (box.size, box.offset));
        Host.Step(KeyCode.S, KeyCode.Mouse1);
        // The slide runs at slidingSpeed 8, and with S released the box is full size again a frame
        // later. Sliding Finished is logged once, when slidingTime 0.3 is up.
        Assert.Equal(8, rb.velocity.x);
        Host.Step();
        Assert.Equal(new Vector2(1, 1), box.size);
        Host.Run(0.2f);
        Assert.Equal(8, rb.velocity.x);
        Host.Run(0.1f);
        Assert.Single(Host.Log, line => line == "Sliding Finished");
        Host.Step(KeyCode.LeftArrow);
        Host.Step(KeyCode.S, KeyCode.Mouse1);
        Assert.Equal(-8, rb.velocity.x);
        Host.Run(0.1f, KeyCode.Space);
        Host.Run(1.5f);
        Host.Step(KeyCode.RightArrow);
        Host.Step(KeyCode.S, KeyCode.Mouse1);
        Host.Run(0.25f);
        // A jump cuts the left slide, and the next slide after landing uses the right facing: it
        // still runs at 8 after 0.25 s.
        Assert.Equal(8, rb.velocity.x);
    }
}
