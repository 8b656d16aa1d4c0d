/*
 * Registers a builder for each scene with Host, and gives those builders a few helpers: Obj makes
 * a named, tagged object at a local position, Box gives it a sized BoxCollider2D, and Clip makes
 * an AudioClip carrying only a name. Components are set up through chained Set calls keyed by
 * names that match their fields, such as BossSpawn's boss. Each Set returns its component, so an
 * object passed to a Set must already exist. The Tutorial boss is built fully wired but inactive,
 * and is handed to a BossSpawn trigger that activates it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The objects the Title and Tutorial scenes hold, built in code since scenes are not written.
// Ground is y = 0; the player starts at x = 0, the boss waits beyond the spawn trigger at x = 10.
public static class Scenes
{
    /// <summary>
    /// Host.Load can find a scene only once its builder has been registered here, so Program calls
    /// this before loading Title.
    /// </summary>
    public static void Register()
    {
        Host.Scene("Title", BuildTitle);
        Host.Scene("Tutorial", BuildTutorial);
    }

    /// <summary>
    /// A null parent leaves the object at the root. The position is local, so under a parent (x, y)
    /// is an offset from that parent, as for the swords and the Muzzle.
    /// </summary>
    public static GameObject Obj(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The AudioSource is added before SoundEffectController, whose Awake takes the AudioSource
    /// from its object. Both scenes call this. The instance kept from Title survives the load into
    /// Tutorial, so the Tutorial's new instance destroys its own object in Awake.
    /// </summary>
    static void SoundEffects() => Obj("SoundEffectController", 0, 0).AddComponent<AudioSource>().gameObject.AddComponent<SoundEffectController>();

    static void BuildTitle()
    {
        var title = Obj("Title", 0, 0);
        title.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        title.AddComponent<TitleManager>().Set("_gamestartSE", Clip("GameStart"));
        Obj("GameEnd", 0, 0).AddComponent<GameEndScript>();
        SoundEffects();
    }

    static void BuildTutorial()
    {
        // The blocks, walls included, and the player's GroundLayermask share this layer. Layer
        // index n becomes the mask with bit n set, so layer 8 would give 256.
        int groundLayer = LayerMask.NameToLayer("Ground");
        LayerMask groundMask = 1 << groundLayer;
        // Ground spans x −30..30 with its top at y = 0 (centre −0.5, height 1). The walls are 1
        // wide at x = ±30.5, so their inner faces are at x = ±30, and they reach from y = −1 to
        // 11.
        foreach (var (name, x, y, w, h, tag) in new[] { ("Ground", 0f, -0.5f, 60f, 1f, "Ground"), ("LeftWall", -30.5f, 5f, 1f, 12f, "Wall"), ("RightWall", 30.5f, 5f, 1f, 12f, "Wall") })
        {
            var block = Obj(name, x, y, null, tag);
            block.layer = groundLayer;
            Box(block, w, h);
        }

        var hitEffect = Host.Prefab("HitEffect", typeof(Animator), typeof(DestroyEffectOncePlay));
        Host.SetState(hitEffect.GetComponent<Animator>(), "Hit", 0.3f); // its controller's default clip
        // At y = 1, the bottom of the 2-tall box sits exactly on the ground's top at y = 0.
        var player = Obj("Player", 0, 1, null, "Player");
        player.AddComponent<Rigidbody2D>().gravityScale = 3;
        var body = Box(player, 1, 2);
        player.AddComponent<Animator>();
        player.AddComponent<KeyConfig>().Set("leftkey", KeyCode.LeftArrow).Set("rightkey", KeyCode.RightArrow)
            .Set("upkey", KeyCode.UpArrow).Set("downkey", KeyCode.DownArrow).Set("jumpkey", KeyCode.Space)
            .Set("dashkey", KeyCode.LeftShift).Set("bulletattackkey", KeyCode.X).Set("swordattackkey", KeyCode.Z)
            .Set("actionkey", KeyCode.F).Set("menukey", KeyCode.E).Set("cancelkey", KeyCode.Escape);
        var status = player.AddComponent<PlayerStatusManager>().Set("maxhp", 100).Set("nowhp", 100).Set("atk", 10)
            .Set("def", 5).Set("spd", 6).Set("jmp", 15);
        var swords = new List<GameObject>();
        // The list order matters: indexes 0, 1 and 2 are handed below as sword_obj, sword_up_obj
        // and sword_down_obj. Each sword is a trigger box offset to the right of, above or below
        // the player.
        foreach (var (name, x, y) in new[] { ("Sword", 1f, 0f), ("SwordUp", 0f, 1.5f), ("SwordDown", 0f, -1.5f) })
        {
            var sword = Obj(name, x, y, player.transform);
            Box(sword, 1.5f, 1, true);
            sword.AddComponent<SwordController>().Set("attackTime", 0.25f).Set("atk", 20).Set("_hitSE", Clip("Hit"));
            sword.AddComponent<HitEffectController>().Set("_hit", hitEffect);
            swords.Add(sword);
        }
        var bullet = Host.Prefab("Bullet");
        bullet.tag = "Bullet";
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(bullet, 0.3f, 0.3f, true);
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<BulletController>().Set("xSpeed", 10);
        bullet.AddComponent<HitEffectController>().Set("_hit", hitEffect);
        // Added last on the player, when the collider, swords, bullet and status it needs already
        // exist. The Muzzle child is made inline, 0.8 ahead of the player's centre.
        player.AddComponent<PlayerController>().Set("Collider", body).Set("GroundLayermask", groundMask)
            .Set("xWallJumpPower", 8).Set("dashspeed_ratio", 2.5f).Set("dashTime", 0.25f).Set("maxDownSpeed", 20)
            .Set("jump_maxHold", 0.2f).Set("friction", 3).Set("attack_slow", 0.5f).Set("attack1Interval", 0.5f)
            .Set("attack2Interval", 0.3f).Set("downAttackBouncePower", 10).Set("atk_bounce_pow", 5).Set("dmg_inv_time", 1)
            .Set("kb_pow", 5).Set("slidingspeed_ratio", 2).Set("slidingTime", 0.4f).Set("bullet_obj", bullet)
            .Set("bullet_spos", Obj("Muzzle", 0.8f, 0, player.transform).transform)
            .Set("sword_obj", swords[0]).Set("sword_up_obj", swords[1]).Set("sword_down_obj", swords[2])
            .Set("_slashSE", Clip("Slash")).Set("_deathSE", Clip("Death")).Set("_damagedSE", Clip("Damaged"));

        Obj("FlagManager", 0, 0).AddComponent<FlagManager>();
        var fade = Obj("FadeManager", 0, 0);
        var fadeImage = Obj("FadeImage", 0, 0, fade.transform).AddComponent<Image>();
        fadeImage.color = new Color(0, 0, 0, 0);
        fade.AddComponent<FadeManager>().Set("fadeImage", fadeImage);
        SoundEffects();
        // The bar receives the same PlayerStatusManager the player carries, through the status
        // variable kept from the chain above.
        Obj("HPBar", 0, 0).AddComponent<HPBarScript>().Set("slider", Obj("Slider", 0, 0).AddComponent<Slider>()).Set("statusManager", status);
        var black = Obj("GameOverBlack", 0, 0);
        var blackImage = black.AddComponent<Image>();
        blackImage.color = new Color(0, 0, 0, 0);
        black.SetActive(false);
        Obj("GameOverManager", 0, 0).AddComponent<GameOverManager>().Set("_gameOverEffect", Host.Prefab("GameOverEffect"))
            .Set("blackImageObject", black).Set("blackImage", blackImage);
        Obj("BGM", 0, 0, null, "BGM").AddComponent<AudioSource>().clip = Clip("Stage");

        // The boss is built first so that BossSpawn can be given it. The 1×10 trigger at (10, 5)
        // covers x 9.5..10.5 and y 0..10, so a player walking right meets it well before the boss
        // at x = 20.
        var boss = BuildBoss(groundMask);
        var spawn = Obj("BossSpawn", 10, 5);
        Box(spawn, 1, 10, true);
        var bossSpawn = spawn.AddComponent<BossSpawn>().Set("boss", boss);
        Obj("TutorialStageManager", 0, 0).AddComponent<TutorialStageManager>().Set("tutorial_boss_spawn", bossSpawn)
            .Set("finish_fade_time", 1).Set("next_scene_name", "Title");
    }

    public static GameObject BuildBoss(LayerMask groundMask)
    {
        // At y = 1.5, the bottom of the 3-tall box rests on the ground at y = 0. The boss's
        // children use local offsets from this point.
        var boss = Obj("TutorialBoss", 20, 1.5f, null, "Enemy");
        boss.AddComponent<Rigidbody2D>().gravityScale = 3;
        var body = Box(boss, 3, 3);
        boss.AddComponent<Animator>();
        boss.AddComponent<EnemyStatusManager>().Set("maxhp", 300).Set("nowhp", 300).Set("atk", 20).Set("def", 5).Set("spd", 3);
        GameObject Child(string name, float x, float y, float w, float h, bool active = true)
        {
            var child = Obj(name, x, y, boss.transform);
            Box(child, w, h, true);
            child.SetActive(active);
            return child;
        }
        // SwingDown and Cut are the same inactive 2×3 trigger placed on the boss's −x side, at
        // local x −2.5.
        var swingDown = Child("SwingDown", -2.5f, 0, 2, 3, false);
        swingDown.AddComponent<TutorialBossSlash>();
        var cut = Child("Cut", -2.5f, 0, 2, 3, false);
        cut.AddComponent<TutorialBossSlash>();
        Child("右前足攻撃", -2, -1, 1, 1, false);
        var needle = Host.Prefab("Needle");
        needle.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(needle, 0.3f, 1, true);
        needle.AddComponent<SpriteRenderer>();
        needle.AddComponent<NeedleController>();
        var dropPoints = new List<GameObject>();
        // Three drop points at x = 14, 18 and 22, all at y = 8, from 14 + 4 × i.
        for (int i = 0; i < 3; i++) dropPoints.Add(Obj("NeedlePoint" + i, 14 + 4 * i, 8));
        boss.AddComponent<tutorial_boss_controller>().Set("Collider", body).Set("GroundLayermask", groundMask)
            .Set("head", Obj("Head", -1.5f, 1, boss.transform).transform).Set("SwingDownTrigger", swingDown).Set("CutTrigger", cut)
            .Set("slash_add_dmg", 10).Set("CloseAttackTrigger", Child("CloseAttack", -3, 0, 4, 3))
            .Set("FrontWallTrigger", Child("FrontWall", -1.75f, 0.5f, 0.5f, 1)).Set("BackWallTrigger", Child("BackWall", 1.75f, 0.5f, 0.5f, 1))
            .Set("needle_orig", needle).Set("needle_array", dropPoints)
            .Set("needle_rotate", new List<Vector3> { Vector3.zero, Vector3.zero, Vector3.zero })
            .Set("_destroy_particle", Host.Prefab("DestroyParticle", typeof(ParticleSystem)).GetComponent<ParticleSystem>())
            .Set("slashEffect", Host.Prefab("SlashEffect"));
        // Deactivated only after every component is added, so the boss stays out of play until
        // BossSpawn sets it active when the Player enters the trigger.
        boss.SetActive(false);
        return boss;
    }
}
