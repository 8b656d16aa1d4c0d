// Stand-in for UnityEngine.SceneManagement, Resources and TextAsset. Scenes are not files: the
// host registers a builder per scene name. Resources are the files under Application.dataPath's
// Resources folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly string[] texts = { ".csv", ".txt", ".json" };

        // A .csv, .txt or .json file is a TextAsset, a .playable file a timeline, any other file an
        // AudioClip named after it; a ScriptableObject type is filled from path.json.
        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
                : null;
            if (file == null) return null;
            string ext = Path.GetExtension(file), name = Path.GetFileNameWithoutExtension(file);
            if (type != null && typeof(ScriptableObject).IsAssignableFrom(type) && !typeof(PlayableAsset).IsAssignableFrom(type))
            {
                var asset = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                asset.name = name;
                return asset;
            }
            if (texts.Contains(ext)) return new TextAsset(File.ReadAllText(file)) { name = name };
            if (ext == ".playable")
            {
                var timeline = (TimelineAsset)ScriptableObject.CreateInstance(typeof(TimelineAsset));
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), timeline);
                timeline.name = name;
                return timeline;
            }
            return new AudioClip { name = name };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        internal static void ClearLoaded() => sceneLoaded = null;
    }
}
