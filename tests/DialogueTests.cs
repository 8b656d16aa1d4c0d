/*
 * Drives the game's dialogue scripts through objects built in code, stepping the game with chosen
 * keys and checking what the text windows, choice buttons, history, event queue, timeline director
 * and shaken player end up showing. Canvases builds the named objects that GameObject.Find and
 * Transform.Find look up here, and Choice and Label read buttons back from them by path. Each test
 * begins with Host.Reset before building its own objects. Mix does the part the Timeline stub
 * leaves to its caller: it wires clips into a track's mixer and runs one frame of it.
 */
using System.Linq;
using TMPro;
using Typewriter;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 20 to 26: NPC talk, the typewriter, history, the event sequence, timelines and the shake event.
public class DialogueTests
{
    // The text window, both choice windows, the text manager and the history, as the scene holds them.
    static (TextMeshProUGUI text, TextMeshProUGUI name, TextHistory history) Canvases()
    {
        var canvas = Obj("TextCanvas", 0, 0);
        var textBox = Obj("TextBox", 0, 0, canvas.transform);
        textBox.AddComponent<Image>();
        var text = Obj("Text_TMP", 0, 0, textBox.transform).AddComponent<TextMeshProUGUI>();
        text.gameObject.AddComponent<TMP_Typewriter>();
        var name = Obj("Name_TMP", 0, 0, Obj("NameBox", 0, 0, canvas.transform).transform).AddComponent<TextMeshProUGUI>();
        Obj("SpeakTextManager", 0, 0).AddComponent<SpeakTextManager>();
        var history = Obj("TextHistoryObject", 0, 0).AddComponent<TextHistory>();
        // Builds ChoiceCanvas2 and ChoiceCanvas3, each with a ChoiceBox holding Button1 to
        // ButtonN, and each button has a Text child named ButtonNtext, the path Label reads.
        foreach (int count in new[] { 2, 3 })
        {
            var choices = Obj("ChoiceCanvas" + count, 0, 0);
            var box = Obj("ChoiceBox", 0, 0, choices.transform);
            for (int i = 1; i <= count; i++)
            {
                var button = Obj("Button" + i, 0, 0, box.transform);
                button.AddComponent<Button>();
                Obj("Button" + i + "text", 0, 0, button.transform).AddComponent<Text>();
            }
            // Choice boxes start hidden, and the tests expect them to show only when a talk
            // reaches a choice.
            box.SetActive(false);
            if (count == 2) choices.AddComponent<SpeakChoice2>(); else choices.AddComponent<SpeakChoice3>();
        }
        return (text, name, history);
    }

    static Button Choice(int count, int button) =>
        GameObject.Find("ChoiceCanvas" + count).transform.Find("ChoiceBox/Button" + button).GetComponent<Button>();

    static string Label(int count, int button) => Choice(count, button).transform.Find("Button" + button + "text").GetComponent<Text>().text;

    /// <summary>
    /// Steps once with the key, then runs a second before the next check, long enough for a short
    /// line to finish typing at the ten characters a second the typewriter test expects.
    /// </summary>
    static void Press(KeyCode key = KeyCode.F)
    {
        Host.Step(key);
        Host.Run(1);
    }

    [Fact]
    public void NpcTalksRowByRowBranchesOnAChoiceAndClosesOnTheFinishRow()
    {
        Host.Reset();
        var (text, name, history) = Canvases();
        var player = Obj("Player", 0, 0, null, "Player");
        Box(player, 1, 1);
        // Three talkers stand at x 5, 20 and 35, each naming its own talk through csvname, and the
        // player is moved beside one to talk to it.
        Box(Obj("NPC", 5, 0), 2, 2, true).gameObject.AddComponent<speakableNPCController>().Set("csvname", "Talk");
        Box(Obj("NPC3", 20, 0), 2, 2, true).gameObject.AddComponent<speakableNPCController>().Set("csvname", "Talk3");
        Box(Obj("NPCLine", 35, 0), 2, 2, true).gameObject.AddComponent<speakableNPCController>().Set("csvname", "TalkLine");
        // With the player at the origin and no NPC beside it, F is expected to start nothing.
        Host.Step(KeyCode.F);
        Assert.Equal("", text.text);

        // Plain rows up to the finish row, which shows, then closes on the next press.
        player.transform.position = new Vector3(35, 0);
        Host.Step();
        Press();
        Assert.Equal("Hi", text.text);
        Press();
        Assert.Equal("Bye", text.text);
        Press();
        Assert.False(text.gameObject.activeInHierarchy);

        // Walking off while a line types leaves that NPC's skip armed; it must not skip another NPC's line.
        Host.Step(KeyCode.F);
        player.transform.position = new Vector3(5, 0);
        Host.Run(1);
        Host.Step(KeyCode.F);
        Assert.True(text.gameObject.activeInHierarchy);
        Assert.Equal("Alice", name.text);
        // 0.15 s is expected to show one character, as ten a second would give, and Mouse0 then
        // completes the line at once.
        Host.Run(0.15f);
        Assert.Equal("H", text.text);
        Host.Step(KeyCode.Mouse0);
        Assert.Equal("Hello", text.text);
        Host.Run(0.2f);
        Press();
        Assert.Equal("Ready?", text.text);
        Press();
        Assert.False(text.gameObject.activeInHierarchy);
        // The last row before the choice closes the text window and shows the two-button choice
        // with its labels.
        Assert.True(Choice(2, 1).gameObject.activeInHierarchy);
        Assert.Equal(("Yes", "No"), (Label(2, 1), Label(2, 2)));
        // Invoking onClick stands in for a click, and the stub's Button calls its listeners
        // straight away, so the window is expected to be hidden by the next line.
        Choice(2, 1).onClick.Invoke();
        Assert.False(Choice(2, 1).gameObject.activeInHierarchy);
        Host.Run(1);
        Assert.Equal("Great", text.text);
        Assert.True(text.gameObject.activeInHierarchy);
        Press();
        Assert.Equal(("Go", "Bob"), (text.text, name.text));
        Press();
        Assert.False(text.gameObject.activeInHierarchy);
        // The history holds every line shown across the talks in order, with each speaker at the
        // same index as its line, and it includes the finish row "Bye".
        Assert.Equal(new[] { "Hi", "Bye", "Hi", "Hello", "Ready?", "Great", "Go" }, Enumerable.Range(0, 7).Select(history.get_textHistory));
        Assert.Equal(new[] { "Cid", "Cid", "Cid", "Alice", "Alice", "Alice", "Bob" }, Enumerable.Range(0, 7).Select(history.get_characterHistory));

        // Leaving mid-talk starts the next talk from row 1.
        Press();
        Press();
        player.transform.position = Vector3.zero;
        Host.Step();
        player.transform.position = new Vector3(5, 0);
        Host.Step();
        Press();
        Assert.Equal("Hello", text.text);

        // Three choices when row 1 says so.
        player.transform.position = new Vector3(20, 0);
        Host.Step();
        Press();
        Assert.Equal(("A", "B", "C"), (Label(3, 1), Label(3, 2), Label(3, 3)));
        // Picking the third button is expected to lead to its own branch, which shows after a
        // second of typing.
        Choice(3, 3).onClick.Invoke();
        Host.Run(1);
        Assert.Equal("Pick C", text.text);
    }

    [Fact]
    public void TypewriterTypesAtItsSpeedCallsBackAndSkips()
    {
        Host.Reset();
        var (text, _, _) = Canvases();
        Host.Step();
        var manager = GameObject.Find("SpeakTextManager").GetComponent<SpeakTextManager>();
        // The test expects ten characters a second: 0.5 s shows the five of "Hello", and by 1.2 s
        // all eleven of "Hello world" are shown.
        manager.Typewrite("Hello world");
        Host.Run(0.5f);
        Assert.Equal("Hello", text.text);
        Assert.True(manager.IsReading);
        // A second Typewrite while a line is still typing is expected to be ignored, so the text
        // still ends on "Hello world".
        manager.Typewrite("ignored while typing");
        Host.Run(0.7f);
        Assert.Equal("Hello world", text.text);
        Assert.False(manager.IsReading);
        manager.Typewrite("Skipped");
        // One step after the line starts, SkipSpeakText is expected to show it whole and end
        // reading.
        Host.Step();
        manager.SkipSpeakText();
        Assert.Equal("Skipped", text.text);
        Assert.False(manager.IsReading);
    }

    [Fact]
    public void HistoryKeepsTheLastTwentyAndShowsThemOnePerLine()
    {
        Host.Reset();
        var history = Obj("TextHistoryObject", 0, 0).AddComponent<TextHistory>();
        var canvas = Obj("TextHistoryCanvas", 0, 0);
        var text = Obj("Text", 0, 0, canvas.transform).AddComponent<TextMeshProUGUI>();
        var speaker = Obj("Character", 0, 0, canvas.transform).AddComponent<TextMeshProUGUI>();
        // The text starts hidden so that the first OnClick can be seen to show it and the second
        // to hide both texts.
        text.gameObject.SetActive(false);
        var draw = canvas.AddComponent<DrawTextHistory>();
        Host.Step();
        for (int i = 1; i <= 25; i++)
        {
            history.add_textHistory("line " + i);
            history.add_characterHistory("who " + i);
        }
        Assert.Equal(20, history.num_textHistory());
        Assert.Equal("line 6", history.get_textHistory(0));
        draw.OnClick();
        Assert.True(text.gameObject.activeSelf);
        // Each entry is expected on its own line, and the last one also ends in a newline.
        Assert.StartsWith("line 6\nline 7\n", text.text);
        Assert.EndsWith("who 25\n", speaker.text);
        draw.OnClick();
        Assert.False(text.gameObject.activeSelf || speaker.gameObject.activeSelf);
    }

    [Fact]
    public void EventManagerRunsTalkChoiceSoundAndTimelineInOrder()
    {
        Host.Reset();
        var (text, name, _) = Canvases();
        var opening = Obj("Opening", 0, 0);
        var director = opening.AddComponent<PlayableDirector>();
        // The last checks rest on this asset's length: HandlingEvent is expected to stay true 0
        // and 0.5 s into the timeline and to turn false after 1 s.
        director.playableAsset = (PlayableAsset)Resources.Load("TimeLine/Opening");
        var timeline = opening.AddComponent<TimelineControl>();
        var audio = Obj("Audio", 0, 0).AddComponent<AudioSource>();
        var events = Obj("EventManager", 0, 0).AddComponent<EventManager>().Set("speakTextManager", GameObject.Find("SpeakTextManager").GetComponent<SpeakTextManager>())
            .Set("timelineControl", timeline).Set("audioSource", audio);
        events.speakChoice2 = GameObject.Find("ChoiceCanvas2").GetComponent<SpeakChoice2>();
        Host.Step();
        // Five rows, where the first field picks the event. Going by the test name and the checks
        // below, 0 is a talk, 1 a choice, 3 a sound and 2 a timeline. The row starting with 9 is
        // expected to be dropped, which leaves four queued.
        events.SetEventData(new TextAsset("0,Alice,Hello\n9,not,an event\n1,Yes,No\n3,pop,F,T\n2,Opening,T,F\n"));
        Assert.Equal(4, events.GetEventDataQueueCount());

        // Steps once with the given keys and returns whether the event manager is still handling
        // an event.
        bool Handle(params KeyCode[] keys)
        {
            Host.Step(keys);
            return events.HandlingEvent();
        }
        // Nothing leaves the queue before the first Mouse0, and by the end of the 60 frames after
        // it the line has finished and three events remain.
        Handle();
        Assert.Equal(4, events.GetEventDataQueueCount());
        Handle(KeyCode.Mouse0);
        Assert.Equal("Alice", name.text);
        for (int i = 0; i < 60; i++) Handle();
        Assert.Equal("Hello", text.text);
        Assert.Equal(3, events.GetEventDataQueueCount());
        Handle(KeyCode.Mouse0);
        Assert.Equal(("Yes", "No"), (Label(2, 1), Label(2, 2)));
        // A click after the labels show takes the choice row off the queue, and clicking the
        // second button records "No" as the choice content.
        Handle(KeyCode.Mouse0);
        Assert.Equal(2, events.GetEventDataQueueCount());
        Choice(2, 2).onClick.Invoke();
        Assert.Equal(66, events.GetChoiceKind());
        Assert.Equal("No", events.GetChoiceContent());
        // The sound row is expected to play the clip named in its second field, "pop", on the
        // audio source.
        Handle();
        Assert.Equal("pop", Host.Played(audio)[0].name);
        Handle();
        Assert.Equal(1, events.GetEventDataQueueCount());
        Handle(KeyCode.Mouse0);
        Assert.Equal(0, events.GetEventDataQueueCount());
        Assert.True(Handle());
        Host.Run(0.5f);
        Assert.True(Handle());
        Host.Run(0.5f);
        Assert.False(Handle());
    }

    [Fact]
    public void TimelineControlPlaysPausesResumesStopsAndLoads()
    {
        Host.Reset();
        var director = Obj("Director", 0, 0).AddComponent<PlayableDirector>();
        var control = director.gameObject.AddComponent<TimelineControl>();
        director.gameObject.AddComponent<TimelineManagerTest>();
        Host.Step();
        // A resource that does not exist is expected to leave the director with no asset rather
        // than fail.
        control.LoadPlayableAsset("Missing");
        Assert.Null(director.playableAsset);
        control.LoadPlayableAsset("Opening");
        Assert.Equal(1, director.duration);
        // With TimelineManagerTest on the object, T is expected to start play, and Q to pause on
        // the first press and resume on the second.
        Host.Step(KeyCode.T);
        Host.Run(0.5f);
        Assert.InRange(director.time, 0.45, 0.55);
        Host.Step(KeyCode.Q);
        double paused = director.time;
        Host.Run(0.2f);
        Assert.Equal(paused, director.time);
        Host.Step(KeyCode.Q);
        // Played time is now 0.5 + 0.35 = 0.85 s plus whatever the key steps added, which is short
        // of the 1 s duration. Another 0.1 s is expected to reach the end, where the director stub
        // holds time at the duration.
        Host.Run(0.35f);
        Assert.False(control.IsDone());
        Host.Run(0.1f);
        Assert.True(control.IsDone());
        // The direct calls are checked too, and StopTimeline is expected to return the director's
        // time to 0.
        control.PauseTimeline();
        control.ResumeTimeline();
        control.StopTimeline();
        Assert.Equal(0, director.time);
    }

    /// <summary>
    /// Builds a mixer with one input per clip, connects and weights each clip's playable, then runs
    /// one ProcessFrame on the mixer's behaviour with the binding as player data.
    /// </summary>
    static Playable Mix(TrackAsset track, object binding, params (PlayableAsset clip, float weight)[] clips)
    {
        var graph = PlayableGraph.Create();
        var mixer = track.CreateTrackMixer(graph, null, clips.Length);
        for (int i = 0; i < clips.Length; i++)
        {
            graph.Connect(clips[i].clip.CreatePlayable(graph, null), 0, mixer, i);
            mixer.SetInputWeight(i, clips[i].weight);
        }
        ((ScriptPlayable<PlayableBehaviour>)mixer).GetBehaviour().ProcessFrame(mixer, default, binding);
        return mixer;
    }

    [Fact]
    public void CustomTracksBlendTheirClipsOntoTheBoundObject()
    {
        Host.Reset();
        var red = ScriptableObject.CreateInstance(typeof(LightControlClip)) as LightControlClip;
        red.template.color = Color.red;
        red.template.intensity = 3;
        var white = ScriptableObject.CreateInstance(typeof(LightControlClip)) as LightControlClip;
        white.template.range = 20;
        var light = Obj("Light", 0, 0).AddComponent<Light>();
        // Weights 0.25 and 0.75 blend the clips. Red (1, 0, 0) × 0.25 plus the unchanged clip
        // counting as white × 0.75 gives (1, 0.75, 0.75), and red's intensity 3 × 0.25 = 0.75
        // leaves the other 0.75 of the expected 1.5 to the white clip.
        Mix(ScriptableObject.CreateInstance(typeof(LightControlTrack)) as TrackAsset, light, (red, 0.25f), (white, 0.75f));
        Assert.Equal(new Color(1, 0.75f, 0.75f), light.color);
        Assert.Equal((1.5f, 1, 17.5f), (light.intensity, light.bounceIntensity, light.range));

        var fade = ScriptableObject.CreateInstance(typeof(ScreenFaderClip)) as ScreenFaderClip;
        var clear = ScriptableObject.CreateInstance(typeof(ScreenFaderClip)) as ScreenFaderClip;
        clear.template.color = Color.clear;
        var image = Obj("Image", 0, 0).AddComponent<Image>();
        // Half an unchanged fade clip and half Color.clear are expected to give black at alpha
        // 0.5, so the fade clip's colour counts as opaque black.
        Mix(ScriptableObject.CreateInstance(typeof(ScreenFaderTrack)) as TrackAsset, image, (fade, 0.5f), (clear, 0.5f));
        Assert.Equal(new Color(0, 0, 0, 0.5f), image.color);

        var move = ScriptableObject.CreateInstance(typeof(NavMeshAgentControlClip)) as NavMeshAgentControlClip;
        move.destination.defaultValue = Obj("Goal", 4, 2).transform;
        var agent = Obj("Agent", 0, 0).AddComponent<NavMeshAgent>();
        var track = ScriptableObject.CreateInstance(typeof(NavMeshAgentControlTrack)) as TrackAsset;
        // Weight 1 changes nothing while the agent is off the NavMesh. The stub's SetDestination
        // makes no such check, so this check is the track's own.
        Mix(track, agent, (move, 1));
        Assert.Equal(Vector3.zero, agent.destination);
        agent.isOnNavMesh = true;
        // Once the agent is on the NavMesh, weight 0.5 still leaves the destination alone while
        // 0.6 sets it to the goal at (4, 2), so the threshold lies above 0.5 and at most 0.6.
        Mix(track, agent, (move, 0.5f));
        Assert.Equal(Vector3.zero, agent.destination);
        var mixer = Mix(track, agent, (move, 0.6f));
        Assert.Equal(new Vector3(4, 2), agent.destination);
        // Running the same mixer again after clearing the destination is expected to leave it
        // clear, so a mixer sets the destination only once.
        agent.destination = Vector3.zero;
        ((ScriptPlayable<PlayableBehaviour>)mixer).GetBehaviour().ProcessFrame(mixer, default, agent);
        Assert.Equal(Vector3.zero, agent.destination);

        var words = ScriptableObject.CreateInstance(typeof(TextSwitcherClip)) as TextSwitcherClip;
        words.template.text = "Chapter 1";
        words.template.fontSize = 30;
        // CreatePlayable is expected to give the behaviour a copy of the template: equal in
        // values, a different object, and with the colour left at white.
        var behaviour = ((ScriptPlayable<TextSwitcherBehaviour>)words.CreatePlayable(PlayableGraph.Create(), null)).GetBehaviour();
        Assert.NotSame(words.template, behaviour);
        Assert.Equal(("Chapter 1", 30, Color.white), (behaviour.text, behaviour.fontSize, behaviour.color));
    }

    [Fact]
    public void ShakeEventShakesThePlayerOnEachSpaceFadesTheTextInAndHides()
    {
        Host.Reset();
        var player = Obj("Player", 0, 0);
        var text = Obj("Text", 0, 0).AddComponent<TextMeshProUGUI>();
        // The text starts fully transparent so that the fade-in shows in its alpha.
        text.color = new Color(1, 1, 1, 0);
        var shake = Obj("Event", 0, 0).AddComponent<Evenet0_1_ShakeBody>().Set("playerObject", player).Set("textMeshPro", text);
        bool running = true;
        var xs = new System.Collections.Generic.List<float>();
        // Runs one step at a time for the given seconds and stops early once
        // ShakeBodyHandlingForGraph returns false. Keys are passed only to the first step, so each
        // call makes one press, and the player's x is recorded after every step.
        void Frames(float seconds, params KeyCode[] keys)
        {
            // The 1e-4 margin stops float error in the running sum from adding a step past the
            // span.
            for (float t = 0; t < seconds - 1e-4f && running; t += Host.Frame)
            {
                Host.Step(keys);
                running = shake.ShakeBodyHandlingForGraph();
                xs.Add(player.transform.position.x);
                keys = new KeyCode[0];
            }
        }
        Frames(0.5f, KeyCode.Space);
        var path = new System.Collections.Generic.List<float>();
        // Collapses runs of equal x into one entry rounded to three places, which leaves only the
        // moves.
        foreach (var x in xs) if (path.Count == 0 || System.Math.Abs(path[^1] - x) > 1e-4f) path.Add((float)System.Math.Round(x, 3));
        // One press is expected to move the player between 0 and -0.1 three times and settle at 0,
        // while the text stays invisible.
        Assert.Equal(new[] { 0, -0.1f, 0, -0.1f, 0, -0.1f, 0 }, path);
        Assert.Equal(0, text.color.a);
        // After 5.2 s with no keys, the event is still running and the text is partly faded in.
        Frames(5.2f);
        Assert.True(running);
        Assert.InRange(text.color.a, 0.01f, 0.99f);
        // Two more presses are expected to end the event, with the player back at x 0, the handler
        // returning false and the event object hidden.
        Frames(0.5f, KeyCode.Space);
        Frames(0.5f, KeyCode.Space);
        Assert.Equal(0, player.transform.position.x, 4);
        Assert.False(running);
        Assert.False(shake.gameObject.activeSelf);
    }
}
