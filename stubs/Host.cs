// The host's part, which Unity and its editor play: scene builders, the frames with the keys held
// in them, the serialized fields a scene's data would set, prefabs, what renderers show, which
// animator state is current, and what the log, the audio sources and Application.Quit recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
    public const float Frame = 1f / 60f;

    // Everything goes; objects built before the first Step wake then, as a loaded scene's do.
    public static void Reset()
    {
        Engine.Reset();
        Debug.lines.Clear();
        Engine.scenes.Clear();
    }

    public static void Scene(string name, Action build) => Engine.scenes[name] = build;

    public static void Load(string name)
    {
        Engine.pendingScene = name;
        Engine.LoadScene();
    }

    public static void Step(params KeyCode[] held) => Step(Frame, held);

    public static void Step(float frameTime, params KeyCode[] held)
    {
        Input.Hold(held);
        Engine.Step(frameTime);
    }

    // Steps whole frames for the given seconds with the same keys held.
    public static void Run(float seconds, params KeyCode[] held)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Frame) Step(held);
    }

    // A prefab: an object outside the scene that Instantiate copies.
    public static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name) { isPrefab = true };
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    // Sets a serialized field, as the scene's data would.
    public static T Set<T>(this T target, string field, object value)
    {
        var f = Serialization.Fields(target.GetType()).FirstOrDefault(x => x.Name == field)
            ?? throw new ArgumentException(target.GetType() + " has no serialized field " + field);
        f.SetValue(target, value is IConvertible && f.FieldType.IsPrimitive ? Convert.ChangeType(value, f.FieldType) : value);
        return target;
    }

    public static void SetVisible(Renderer renderer, bool visible) => renderer.isVisible = visible;
    public static void SetState(Animator animator, string state, float length = 1) =>
        animator.state = new AnimatorStateInfo { stateName = state, length = length };

    public static IReadOnlyList<AudioClip> Played(AudioSource source) => source.played;
    public static IReadOnlyList<string> Log => Debug.lines;
    public static bool QuitRequested => Application.quitRequested;
    public static string SceneName => Engine.sceneName;
}
