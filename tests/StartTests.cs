/*
 * Drives the game's start-up pieces through the Host test harness: the title screen into the
 * tutorial, quitting, the singleton managers, the fade, sound effects and the table reader. Each
 * test starts with Host.Reset and builds its objects with Obj or registered scenes. It then moves
 * time on frame by frame with Step or by seconds with Run, and asserts on the result. Parallel
 * runs are turned off for the assembly because Host, Time.timeScale and the managers' static
 * instances are shared between tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs 1 to 6: the start and the shared parts.
public class StartTests
{
    /// <summary>
    /// Return plays GameStart at once, the title sprite is about half faded 1.5s later, and by 3.1s
    /// the Tutorial scene is loaded. The player has to be released from its event stop before the
    /// arrow keys move it.
    /// </summary>
    [Fact]
    public void ReturnOnTheTitleFadesInAndLoadsTheTutorialWhereThePlayerMoves()
    {
        Host.Reset();
        Register();
        Host.Load("Title");
        var title = GameObject.Find("Title").GetComponent<SpriteRenderer>();
        Host.Step(KeyCode.Return);
        Assert.Equal("GameStart", Host.Played(SoundEffectController.instance.GetComponent<AudioSource>())[0].name);
        Host.Run(1.5f);
        Assert.InRange(title.color.a, 0.4f, 0.6f);
        Host.Run(1.6f);
        Assert.Equal("Tutorial", Host.SceneName);
        var player = GameObject.Find("Player").GetComponent<PlayerController>();
        player.UnlockStopForEvent();
        // The first 0.2s lets the player get up to speed, so the measured 0.5s covers only steady
        // walking: 3 units in 0.5s is 6 units per second, checked to two decimals.
        Host.Run(0.2f, KeyCode.RightArrow);
        float x = player.transform.position.x;
        Host.Run(0.5f, KeyCode.RightArrow);
        Assert.Equal(x + 3, player.transform.position.x, 2);
    }

    [Fact]
    public void EscapeQuits()
    {
        Host.Reset();
        Obj("GameEnd", 0, 0).AddComponent<GameEndScript>();
        // A frame without Escape must leave QuitRequested false, which ties the quit to the key
        // and not to start-up.
        Host.Step();
        Assert.False(Host.QuitRequested);
        Host.Step(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
    }

    /// <summary>
    /// Builds a FadeManager with a black child Image passed in as fadeImage, and returns the image
    /// so that tests can read its alpha.
    /// </summary>
    static Image FadeManagerWithImage()
    {
        var fade = Obj("FadeManager", 0, 0);
        var image = Obj("FadeImage", 0, 0, fade.transform).AddComponent<Image>();
        image.color = Color.black;
        fade.AddComponent<FadeManager>().Set("fadeImage", image);
        return image;
    }

    [Fact]
    public void SingletonsKeepTheirFirstInstanceAcrossLoads()
    {
        Host.Reset();
        Host.Scene("Stage", () =>
        {
            Obj("GameManager", 0, 0).AddComponent<GameManager>();
            Obj("FlagManager", 0, 0).AddComponent<FlagManager>();
            FadeManagerWithImage();
        });
        Host.Load("Stage");
        var game = GameManager.instance;
        var flags = FlagManager.instance;
        var fade = FadeManager.Instance;
        Assert.NotNull(fade);
        // Loading Stage again builds a second copy of each manager. The Step gives those copies a
        // frame to go before the first instances are compared and each type is counted.
        Host.Load("Stage");
        Host.Step();
        Assert.True(game == GameManager.instance && flags == FlagManager.instance && fade == FadeManager.Instance);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Single(Object.FindObjectsOfType<FlagManager>());
        Assert.Single(Object.FindObjectsOfType<FadeManager>());

        // OnSystem reads false before the fade, true while the 0.5s FadeOut runs, and false again
        // once it has ended.
        Assert.False(flags.OnSystem());
        fade.StartCoroutine(fade.FadeOut(0.5f));
        Assert.True(flags.OnSystem());
        Host.Run(0.6f);
        Assert.False(flags.OnSystem());
    }

    [Fact]
    public void FadeManagerFadesOutLoadsTheSceneAndFadesIn()
    {
        Host.Reset();
        Host.Scene("Next", () => Obj("NextMarker", 0, 0));
        var image = FadeManagerWithImage();
        image.color = new Color(0, 0, 0, 0);
        Host.Step();
        // For a 0.5s LoadScene, the fade-out is about half way at 0.25s, Next is loaded by 0.55s,
        // and 0.5s more brings the image back to alpha 0.
        FadeManager.Instance.LoadScene("Next", 0.5f);
        Host.Run(0.25f);
        Assert.True(FadeManager.Instance.IsFading());
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        Host.Run(0.3f);
        Assert.Equal("Next", Host.SceneName);
        Host.Run(0.5f);
        Assert.False(FadeManager.Instance.IsFading());
        Assert.Equal(0, image.color.a);

        // With the time frozen, as Warpkai freezes it, the fade still runs.
        Time.timeScale = 0;
        FadeManager.Instance.StartCoroutine(FadeManager.Instance.FadeOut(0.2f));
        Host.Run(0.25f);
        Assert.Equal(1, image.color.a);
        Assert.False(FadeManager.Instance.IsFading());
    }

    [Fact]
    public void SoundEffectsPlayOnce()
    {
        Host.Reset();
        var source = Obj("SE", 0, 0).AddComponent<AudioSource>();
        source.gameObject.AddComponent<SoundEffectController>();
        Host.Step();
        var clip = Clip("Jingle");
        // add_SEs must play the clip on the controller's AudioSource exactly once.
        SoundEffectController.instance.add_SEs(clip);
        Assert.Equal(new[] { clip }, Host.Played(source));
    }

    [Fact]
    public void ExcelReadScriptAnswersCellsAndCounts()
    {
        var items = new ExcelReadScript();
        items.InitExcelRead("ItemData");
        Assert.Equal(9, items.GetNumberOfRow());
        Assert.Equal(3, items.GetNumberOfColumn());
        Assert.Equal("Item 8", items.GetDataAsString(8, 1));

        var data = new ExcelReadScript();
        // The trailing newline adds no third row, and the second row has two cells.
        data.InitExcelRead(new TextAsset("7,1,0\n-3,TRUE\n"));
        Assert.Equal(2, data.GetNumberOfRow());
        Assert.Equal(2, data.GetNumberOfColumn(1));
        Assert.Equal(-3, data.GetDataAsInteger(1, 0));
        // 1 is expected to read as true, while 0 and the text TRUE both read as false; parsing
        // TRUE as an integer throws FormatException.
        Assert.True(data.GetDataAsBoolean(0, 1));
        Assert.False(data.GetDataAsBoolean(0, 2));
        Assert.False(data.GetDataAsBoolean(1, 1));
        Assert.Throws<System.FormatException>(() => data.GetDataAsInteger(1, 1));
    }
}
