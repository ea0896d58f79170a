// Stands in for the Unity player: it runs simulated frames of 1/30 s (Start, Update, coroutines, DOTween, then
// the frame's Destroys), loads the scenes and asset bundles that the host registers, and reads the typed commands
// of JOBS.md from standard input. Resources, PlayerPrefs, WWW and SceneManager stand in for Unity's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 30;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static string nextScene;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
        }

        /// <summary>The player's run: the first scene, then a command a line, each followed by a second of frames.</summary>
        public static void Run(string scene, TextReader input, bool release)
        {
            Start(scene, release);
            for (string line = input.ReadLine(); line != null; line = input.ReadLine())
                Command(line);
        }

        /// <summary>Starts the player on a registered scene and runs its first second.</summary>
        public static void Start(string scene, bool release = false)
        {
            Debug.isDebugBuild = !release;
            nextScene = scene;
            Wait(1);
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame();
        }

        public static void Command(string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            try
            {
                switch (words[0])
                {
                    case "click":
                        Button button = GameObject.Find(words[1])?.GetComponent<Button>();
                        if (button == null || !button.interactable) Debug.Log("no button to click at " + words[1]);
                        else button.onClick.Invoke();
                        break;
                    case "type":
                        InputField field = GameObject.Find(words[1]).GetComponent<InputField>();
                        field.text = words.Length > 2 ? words[2] : "";
                        field.onEndEdit.Invoke(field.text);
                        break;
                    case "wait":
                        Wait(float.Parse(words[1]));
                        break;
                    case "link":
                        UniWebView.Link(words[1]);
                        break;
                    case "show":
                        foreach (GameObject root in roots.ToList()) Print(root.transform, 0);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            Wait(1);
        }

        static void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeSelf) return;
            string line = new string(' ', depth * 2) + t.name;
            foreach (Component c in t.gameObject.components)
                line += c switch
                {
                    Text text => " \"" + text.text + "\"",
                    InputField input => " [input \"" + input.text + "\"]",
                    Image image => " [sprite " + (image.sprite == null ? "none" : image.sprite.name) + "]",
                    Slider slider => " [slider " + slider.value + "]",
                    Button button => button.interactable ? " [button]" : " [button off]",
                    _ => ""
                };
            Console.WriteLine(line);
            foreach (Transform child in t.children.ToList()) Print(child, depth + 1);
        }

        public static void Frame()
        {
            Time.time += FrameTime;
            List<MonoBehaviour> live = Objects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live).ToList();
            foreach (MonoBehaviour b in live)
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.live) Call(b, "Update");
            foreach (Routine r in routines.ToList())
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time >= r.until && !(r.steps.Current is CustomYieldInstruction c && c.keepWaiting) && !Next(r)) routines.Remove(r);
            DG.Tweening.DOTween.Update(FrameTime);
            foreach (Object o in doomed.ToList()) Remove(o);
            doomed.Clear();
            if (nextScene != null) LoadScene();
        }

        static void LoadScene()
        {
            string scene = nextScene;
            nextScene = null;
            roots.ToList().ForEach(Remove);
            routines.Clear();
            SceneManagement.SceneManager.scenes[scene]();
        }

        internal static IEnumerable<GameObject> Objects() =>
            roots.ToList().SelectMany(root => root.transform.Walk()).Select(t => t.gameObject);

        /// <summary>Runs Awake and OnEnable, or OnDisable, for each component whose live state changed.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (Transform t in root.transform.Walk().ToList())
                foreach (Component c in t.gameObject.components.ToList())
                {
                    bool live = t.gameObject.activeInHierarchy && !c.destroyed && !(c is Behaviour b && !b.enabled);
                    if (live == c.live) continue;
                    c.live = live;
                    if (live && !c.awoken)
                    {
                        c.awoken = true;
                        Call(c, "Awake");
                    }
                    Call(c, live ? "OnEnable" : "OnDisable");
                }
        }

        static void Call(Component c, string method)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m == null) continue;
                try { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { Console.Error.WriteLine(e); }
                return;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            if (Next(r)) routines.Add(r);
        }

        static bool Next(Routine r)
        {
            if (!r.steps.MoveNext()) return false;
            r.until = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds - FrameTime / 2 : 0;
            return true;
        }

        internal static void Destroy(Object o)
        {
            if (o != null) doomed.Add(o);
        }

        static void Remove(Object o)
        {
            if (!(o is GameObject g) || g.destroyed) return;
            List<Component> all = g.transform.Walk().SelectMany(t => t.gameObject.components).ToList();
            foreach (Component c in all.Where(c => c.live))
            {
                c.live = false;
                Call(c, "OnDisable");
            }
            foreach (Component c in all.Where(c => c.awoken)) Call(c, "OnDestroy");
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            roots.Remove(g);
            foreach (Component c in all)
                c.destroyed = c.gameObject.destroyed = true;
        }

        /// <summary>Clones a whole hierarchy; fields that point inside it point at the clones, then all are awoken.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            Refresh(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(g.name) { active = g.active };
            copy.transform.CopyFrom(g.transform);
            map[g] = copy;
            map[g.transform] = copy.transform;
            if (parent != null)
            {
                roots.Remove(copy);
                typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy.transform, parent);
                parent.children.Add(copy.transform);
            }
            foreach (Component c in g.components.Where(c => !(c is Transform)))
            {
                Component k = c.Copy();
                k.awoken = k.live = k.started = false;
                copy.Attach(k);
                map[c] = k;
            }
            foreach (Transform child in g.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out object inside)) f.SetValue(c, inside);
                    else if (value is Events.UnityEventBase e) f.SetValue(c, e.Clone(map));
                }
        }
    }

    /// <summary>The host's prefabs, by bundle; an asset is never awoken, only its clones.</summary>
    public class AssetBundle
    {
        static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        public static void Register(string bundle, GameObject prefab)
        {
            if (!bundles.ContainsKey(bundle)) bundles[bundle] = new AssetBundle();
            prefab.asset = true;
            prefab.active = true;
            Player.roots.Remove(prefab);
            bundles[bundle].assets[prefab.name] = prefab;
        }

        public static AssetBundle LoadFromFile(string path) => bundles[path];

        public T LoadAsset<T>(string name) where T : Object => (T)(Object)assets[name];
    }

    public static class Resources
    {
        /// <summary>A TextAsset from the output's Resources/ folder; a Sprite is a blank placeholder named after its path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path };
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value.ToString();
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string name, string value) => fields[name] = value;
    }

    /// <summary>A synchronous HTTP POST: text and error are ready when the constructor returns.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        public string text, error;

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                text = answer.Content.ReadAsStringAsync().Result;
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>The host registers each scene as the code that builds it.</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string name) => Player.nextScene = name;
    }
}
