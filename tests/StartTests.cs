using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void ReturnOnTheTitleFadesInAndLoadsTheTutorialWhereThePlayerMoves()
    {
        Host.Reset();
        Scenes.Register();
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
        Host.Run(0.2f, KeyCode.RightArrow);
        float x = player.transform.position.x;
        Host.Run(0.5f, KeyCode.RightArrow);
        Assert.Equal(x + 3, player.transform.position.x, 2);
    }
}
