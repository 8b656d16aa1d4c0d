/*
 * Checks the world pieces that move the player or the view: virtual camera priorities, doors,
 * warps, scene moves, parallax layers, area flags, wind, effects, and saving player status. Each
 * test resets Host, places objects with Obj and Box colliders, and then steps frames or runs
 * seconds so that triggers fire and coroutines advance. Camera changes are read from
 * CinemachineVirtualCamera.Priority, where 10 marks the live camera and 0 the others. The Warpkai
 * test builds on PlayerTests.Tutorial instead of a bare reset. The save test reads and writes a
 * real file under Application.dataPath.
 */
using System.IO;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 32 to 39: cameras, warps, scene moves, parallax, area flags, wind, effects, save and load.
public class WorldTests
{
    static CinemachineVirtualCamera Camera(string name) => Obj(name, 0, 0).AddComponent<CinemachineVirtualCamera>();

    /// <summary>
    /// Places a 1x1 Player-tagged box at (-10, 0), well away from the triggers the tests put at the
    /// origin, so it only touches one when a test moves it there.
    /// </summary>
    static GameObject Walker()
    {
        var player = Obj("Player", -10, 0, null, "Player");
        Box(player, 1, 1);
        return player;
    }

    [Fact]
    public void CamerasChangeByPriorityAndTheDoorSwitchesBetweenItsTwo()
    {
        Host.Reset();
        var cams = new[] { Camera("Cam0"), Camera("Cam1"), Camera("Cam2") };
        var selector = Obj("VirtualCamera", 0, 0).AddComponent<VirtualCameraSelector>().Set("_virtualCameraList", cams.Take(2).ToArray());
        Box(Obj("Door", 0, 0), 1, 1, true).gameObject.AddComponent<TouchDoor>().Set("beforeCamera", cams[0]).Set("nextCamera", cams[1]);
        var player = Walker();
        Host.Step();
        // The selector starts by giving the first listed camera priority 10 and the rest 0.
        Assert.Equal((10, 0), (cams[0].Priority, cams[1].Priority));
        selector.ChangeCamera(cams[1]);
        Assert.Equal((0, 10), (cams[0].Priority, cams[1].Priority));
        // Cam2 is not among the two listed cameras. ChangeCamera still makes it live, and
        // SearchCameraList then finds it at index 2, which means it was appended to the list.
        selector.ChangeCamera(cams[2]);
        Assert.Equal(2, selector.SearchCameraList(cams[2]));
        Assert.Equal((0, 10), (cams[1].Priority, cams[2].Priority));

        // Each pass walks the player into the door at the origin and back out. The door switches
        // to whichever of its two cameras is not live, and every other camera drops to 0.
        int[] Pass()
        {
            player.transform.position = Vector3.zero;
            Host.Step();
            player.transform.position = new Vector3(-10, 0);
            Host.Step();
            return cams.Select(c => c.Priority).ToArray();
        }
        // Cam2 was live before the first pass, so entering the door makes nextCamera live
        // (0,10,0). The passes after that alternate to beforeCamera and back.
        Assert.Equal(new[] { 0, 10, 0 }, Pass());
        Assert.Equal(new[] { 10, 0, 0 }, Pass());
        Assert.Equal(new[] { 0, 10, 0 }, Pass());

        Host.Reset();
        var cam = Camera("Cam");
        selector = Obj("VirtualCamera", 0, 0).AddComponent<VirtualCameraSelector>().Set("_virtualCameraList", new CinemachineVirtualCamera[0]);
        Host.Step();
        // With an empty list, an unlisted camera still becomes current with priority 10.
        selector.ChangeCamera(cam);
        Assert.Same(cam, selector.CurrentCamera());
        Assert.Equal(10, cam.Priority);
    }

    [Fact]
    public void WarpMovesThePlayerAndChangesTheCamera()
    {
        Host.Reset();
        var cams = new[] { Camera("Cam0"), Camera("Cam1") };
        Obj("VirtualCamera", 0, 0).AddComponent<VirtualCameraSelector>().Set("_virtualCameraList", cams);
        Box(Obj("Warp", 0, 0), 1, 1, true).gameObject.AddComponent<Warp>().Set("WarpPosition", Obj("There", 40, 5).transform)
            .Set("NextStageCamera", cams[1]);
        var player = Walker();
        Host.Step();
        // Moving the player onto the warp trigger places it at the WarpPosition target (40, 5) and
        // gives NextStageCamera priority 10.
        player.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal(new Vector3(40, 5), player.transform.position);
        Assert.Equal((0, 10), (cams[0].Priority, cams[1].Priority));
    }

    [Fact]
    public void WarpkaiFadesWithTimeFrozenMovesThePlayerAndSwapsTheCameraBounds()
    {
        var player = PlayerTests.Tutorial();
        Obj("Main Camera", 0, 0, null, "MainCamera").AddComponent<CinemachineBrain>();
        var vcam = Camera("StageCamera");
        var confiner = vcam.gameObject.AddComponent<CinemachineConfiner>();
        var framing = vcam.gameObject.AddComponent<CinemachineFramingTransposer>().Set("m_XDamping", 2).Set("m_YDamping", 3);
        var nextRange = Obj("NextRange", 0, 0).AddComponent<CompositeCollider2D>();
        Box(Obj("Warpkai", 5, 1), 1, 1, true).gameObject.AddComponent<Warpkai>().Set("WarpPosition", Obj("There", -20, 1).transform)
            .Set("NextStageCameraRange", nextRange);
        var fade = GameObject.Find("FadeImage").GetComponent<Image>();
        player.transform.position = new Vector3(5, 1);
        // One frame on the trigger freezes time. At 0.3s the fade is past half and the player has
        // not moved. By 0.55s the player is at x -20, the confiner uses nextRange and damping is
        // zero. After 0.6s more, time runs again, the fade is clear, and damping is back to the 2
        // and 3 set above.
        Host.Step();
        Assert.Equal(0, Time.timeScale);
        Host.Run(0.3f);
        Assert.InRange(fade.color.a, 0.5f, 0.7f);
        Assert.Equal(5, player.transform.position.x);
        Host.Run(0.25f);
        Assert.Equal(-20, player.transform.position.x);
        Assert.Same(nextRange, confiner.m_BoundingShape2D);
        Assert.Equal((0, 0), (framing.m_XDamping, framing.m_YDamping));
        Assert.Equal(0, Time.timeScale);
        Host.Run(0.6f);
        Assert.Equal((1, 0), (Time.timeScale, fade.color.a));
        Assert.Equal((2, 3), (framing.m_XDamping, framing.m_YDamping));

        var onlyX = Box(Obj("OnlyX", -25, 1), 1, 1, true).gameObject.AddComponent<WarpkaiOnlyx>()
            .Set("WarpPositionx", Obj("Far", 25, 9).transform).Set("chi_confiner", confiner);
        onlyX.Set("NextStageCameraRange", Obj("FarRange", 0, 0).AddComponent<CompositeCollider2D>());
        // WarpkaiOnlyx takes only x from its target: the player goes from (-25, 1.5) to x 25 and
        // keeps y 1.5, although the target sits at y 9. Rounding y to one decimal absorbs float
        // drift.
        player.transform.position = new Vector3(-25, 1.5f);
        Host.Step();
        Assert.Equal((25, 1.5f), (player.transform.position.x, (float)System.Math.Round(player.transform.position.y, 1)));
        Assert.Equal("FarRange", confiner.m_BoundingShape2D.name);
    }

    [Fact]
    public void MoveScenePlacesThePlayerAndTheCameraFollowsOnceLoaded()
    {
        Host.Reset();
        Host.Scene("Stage1", () =>
        {
            var fade = Obj("FadeManager", 0, 0);
            fade.AddComponent<FadeManager>().Set("fadeImage", Obj("FadeImage", 0, 0, fade.transform).AddComponent<Image>());
            Obj("Mover", 0, 0).AddComponent<MoveScene>().Set("Scenename", "Stage2").Set("TargetPosName", "Door")
                .Set("NextCameraName", "Cam2").Set("playerfollow", true);
        });
        Host.Scene("Stage2", () =>
        {
            Obj("Player", 0, 0, null, "Player");
            Obj("Door", 7, 3);
            Camera("Cam2");
        });
        Host.Load("Stage1");
        Host.Step();
        // ChangeScene fades out and loads Stage2, then places the player at the Door object (7, 3)
        // and sets Cam2 to follow it, all within 1.1s.
        GameObject.Find("Mover").GetComponent<MoveScene>().ChangeScene();
        Host.Run(1.1f);
        Assert.Equal("Stage2", Host.SceneName);
        var player = GameObject.Find("Player");
        Assert.Equal(new Vector3(7, 3), player.transform.position);
        Assert.Same(player.transform, GameObject.Find("Cam2").GetComponent<CinemachineVirtualCamera>().Follow);
        // Loading Stage2 directly leaves the player at the origin and Cam2 without a Follow, so
        // both of these come only from the scene move.
        Host.Load("Stage2");
        Assert.Equal(Vector3.zero, GameObject.Find("Player").transform.position);
        Assert.Null(GameObject.Find("Cam2").GetComponent<CinemachineVirtualCamera>().Follow);
    }

    [Fact]
    public void ParallaxFollowsTheCameraByItsFactorAndStepsOnePictureOn()
    {
        Host.Reset();
        var camera = Obj("Camera", 0, 0);
        var layer = Obj("Layer", 0, 0);
        // The sprite bounds give the picture a width of 10, which sets the size of the step
        // checked below.
        layer.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(10, 10)) };
        layer.AddComponent<ParallaxBackgrounds>().Set("_followCamera", camera).Set("_parallaxEffect", 0.5f);
        Host.Step();
        // With factor 0.5 the layer moves half as far as the camera from their common start: (4,
        // 2) gives (2, 1).
        camera.transform.position = new Vector3(4, 2);
        Host.Step();
        Assert.Equal(new Vector3(2, 1), layer.transform.position);
        // At camera x 30 the layer first follows to 15. On the next frame it is 15 behind the
        // camera, more than one picture width, so it moves on by 10 to 25.
        camera.transform.position = new Vector3(30, 0);
        Host.Step();
        Assert.Equal(15, layer.transform.position.x);
        Host.Step();
        Assert.Equal(25, layer.transform.position.x);
    }

    [Fact]
    public void AreaFlagsReportEnterOnAndOutForTheirTags()
    {
        Host.Reset();
        var zone = Obj("Zone", 0, 0);
        Box(zone, 2, 2, true);
        // OnAreaFlag tracks the Player tag. OnAreaFlagWithTag tracks only the tags added to its
        // list, here Enemy.
        var flag = zone.AddComponent<OnAreaFlag>();
        var tagged = zone.AddComponent<OnAreaFlagWithTag>();
        tagged.Tag.Add("Enemy");
        var player = Walker();
        var enemy = Obj("Enemy", 10, 0, null, "Enemy");
        Box(enemy, 1, 1);
        Host.Step();
        Assert.True(flag.OutofArea() && tagged.OutofArea());
        player.transform.position = Vector3.zero;
        Host.Step();
        // EnterArea is true only on the first frame inside the zone, while OnArea stays true for
        // as long as the body stays in. The tagged flag ignores the player.
        Assert.True(flag.EnterArea() && flag.OnArea());
        Assert.Same(player, flag.FindPlayer());
        Assert.False(tagged.OnArea());
        Host.Step();
        Assert.True(!flag.EnterArea() && flag.OnArea());
        player.transform.position = new Vector3(-10, 0);
        enemy.transform.position = Vector3.zero;
        Host.Step();
        Assert.True(flag.OutofArea());
        Assert.True(tagged.EnterArea() && tagged.OnArea());
        Assert.Same(enemy, tagged.FindTargetObject());
        Host.Step();
        Assert.True(!tagged.EnterArea() && tagged.OnArea());
        enemy.transform.position = new Vector3(10, 0);
        Host.Step();
        Assert.True(tagged.OutofArea());
    }

    [Fact]
    public void WindPushesTheBodiesInside()
    {
        Host.Reset();
        // A 10x10 trigger at the origin with windX 6 covers both the leaf and the rock at (0, 3).
        // The rock has a collider but no Rigidbody2D.
        Box(Obj("Wind", 0, 0), 10, 10, true).gameObject.AddComponent<WindMove>().windX = 6;
        var body = Obj("Leaf", 0, 0);
        var rb = body.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        Box(body, 1, 1);
        Box(Obj("Rock", 0, 3), 1, 1);
        Host.Run(1);
        // The leaf has no gravity, so after 1s it only moves along x, at close to the windX value
        // of 6.
        Assert.InRange(rb.velocity.x, 5.5f, 6);
        Assert.Equal(0, rb.velocity.y);
    }

    [Fact]
    public void EffectsSpawnTriggerAndRemoveThemselves()
    {
        Host.Reset();
        var hits = Obj("Effects", 0, 0).AddComponent<HitEffectController>().Set("_hit", Host.Prefab("Hit")).Set("_randomhit", Host.Prefab("Spark"));
        var target = Obj("Target", 0, 0);
        Box(target, 1, 1, true);
        var animator = target.AddComponent<Animator>();
        target.AddComponent<HitEffect>();
        var bullet = Obj("Bullet", 10, 0, null, "Bullet");
        Box(bullet, 1, 1);
        var symbols = Obj("Npc", 0, 0).AddComponent<SymbolEffectController>().Set("_question_object", Host.Prefab("Question"))
            .Set("_exclamation_object", Host.Prefab("Exclamation"));
        Obj("Try", 0, 0).AddComponent<TryEffectON>().Set("_sec", symbols);
        var once = Obj("Once", 0, 0).AddComponent<Animator>();
        Host.SetState(once, "effect", 0.5f);
        once.gameObject.AddComponent<DestroyEffectOncePlay>();
        Host.Step();

        // The one-argument call spawns a Hit at the point and a Spark turned by a whole number of
        // degrees. The call that takes a rotation adds a second Hit but no new Spark.
        hits.HitEffectGenerate(new Vector3(1, 2));
        var spark = GameObject.Find("Spark(Clone)").transform;
        Assert.Equal(new Vector3(1, 2), GameObject.Find("Hit(Clone)").transform.position);
        Assert.Equal(spark.eulerAngles.z, System.Math.Round(spark.eulerAngles.z), 2);
        hits.HitEffectGenerate(Vector3.zero, Quaternion.Euler(0, 0, 90));
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Hit(Clone)"));
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Spark(Clone)");

        Assert.False(animator.GetBool("_hit"));
        // The bullet, tagged Bullet, overlapping the target with HitEffect sets the animator's
        // _hit flag.
        bullet.transform.position = Vector3.zero;
        Host.Step();
        Assert.True(animator.GetBool("_hit"));

        // SendMessage calls the removal methods by name; this checks that the clones answer to
        // them before the key presses go on.
        GameObject.Find("Hit(Clone)").SendMessage("HitEffectDestory");
        spark.gameObject.SendMessage("DestroySelf");
        // Q and E, through TryEffectON, spawn the question and exclamation marks as children of
        // the symbol controller.
        Host.Step(KeyCode.Q);
        Host.Step(KeyCode.E);
        Assert.NotNull(symbols.transform.Find("Question(Clone)"));
        Assert.NotNull(symbols.transform.Find("Exclamation(Clone)"));
        // The once-only animation state lasts 0.5s, so the object is still there at 0.3s and gone
        // by 0.6s. The != null check relies on Unity's equality for destroyed objects.
        Host.Run(0.3f);
        Assert.True(once != null);
        Host.Run(0.3f);
        Assert.True(once == null);
    }

    [Fact]
    public void SaveWritesThePlayerStatusAndLoadReadsItBack()
    {
        Host.Reset();
        string file = Path.Combine(Application.dataPath, "Cygnus", "status", "playerStatus_savedata.json");
        // Deleting the file first, which File.Delete allows even when no file exists, makes Load
        // return the defaults LV 1, EXP 0, HP 1, ATK 0, DEF 0, SPD 1 and JMP 1.
        File.Delete(file);
        var save = Obj("Save", 0, 0).AddComponent<SaveTest>();
        var fresh = save.Load();
        Assert.Equal((1, 0, 1, 0, 0, 1, 1), (fresh.playerLV, fresh.playerEXP, fresh.playerHP, fresh.playerATK, fresh.playerDEF, fresh.playerSPD, fresh.playerJMP));
        // Saving writes LV 1000000 into the JSON. Loading then logs seven lines, one per stat,
        // checked in order as the last seven log entries.
        save.PushSaveButton();
        Assert.Contains("\"playerLV\":1000000", File.ReadAllText(file));
        save.PushLoadButton();
        Assert.Equal(new[] { "LV = 1000000", "EXP = 1000", "HP = 100", "ATK = 50", "DEF = 25", "SPD = 10", "JMP = 5" }, Host.Log.TakeLast(7));
    }
}
