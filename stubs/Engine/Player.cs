// Stands in for the Unity player: it runs simulated frames of 1/30 s (Start, Update, coroutines, DOTween, then
// the frame's Destroys), loads the scenes and asset bundles that the host registers, and reads the typed commands
// of JOBS.md. Resources, PlayerPrefs and WWW (a synchronous HTTP POST) stand in for Unity's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine.UI;
using DG.Tweening;

namespace UnityEngine;

public static class Player
{
    /// <summary>
    /// Every frame adds exactly this to Time.time, while a real player's frame time varies.
    /// </summary>
    public const float FrameTime = 1f / 30;
    internal static readonly List<GameObject> roots = new List<GameObject>();
    static readonly List<Object> doomed = new List<Object>();
    static readonly List<(MonoBehaviour owner, IEnumerator steps)> routines = new List<(MonoBehaviour, IEnumerator)>();
    static readonly Dictionary<IEnumerator, float> until = new Dictionary<IEnumerator, float>();
    internal static string nextScene;
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void Run(string scene, TextReader input, bool release)
    {
        Start(scene, release);
        for (string line = input.ReadLine(); line != null; line = input.ReadLine()) Command(line);
    }

    public static void Start(string scene, bool release = false)
    {
        DOTween.active.Clear();
        Debug.isDebugBuild = !release;
        nextScene = scene;
        Wait(1);
    }

    public static void Wait(float seconds)
    {
        for (float t = FrameTime / 2; t < seconds; t += FrameTime) Frame();
    }

    /// <summary>One typed command, then a second of frames.</summary>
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
                case "wait": Wait(float.Parse(words[1])); break;
                case "link": UniWebView.Link(words[1]); break;
                case "show": roots.ToList().ForEach(root => Print(root.transform, "")); break;
            }
        }
        catch (Exception e) { Console.Error.WriteLine(e); }
        Wait(1);
    }

    static void Print(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return;
        Console.WriteLine(indent + t.name + string.Concat(t.gameObject.components.Select(c => c switch
        {
            Text text => " \"" + text.text + "\"",
            InputField input => " [input \"" + input.text + "\"]",
            Image image => " [sprite " + image.sprite?.name + "]",
            Slider slider => " [slider " + slider.value + "]",
            Button button => button.interactable ? " [button]" : " [button off]",
            _ => ""
        })));
        t.children.ToList().ForEach(child => Print(child, indent + "  "));
    }

    public static void Frame()
    {
        Time.time += FrameTime;
        List<MonoBehaviour> live = Objects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live).ToList();
        foreach (MonoBehaviour b in live.Where(b => b.live && !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        foreach (MonoBehaviour b in live.Where(b => b.live)) Call(b, "Update");
        // A yielded value other than WaitForSeconds or a CustomYieldInstruction just waits one
        // frame, so a yielded nested IEnumerator is not run through as Unity runs it.
        foreach (var r in routines.ToList())
            if (r.owner == null || !r.owner.gameObject.activeInHierarchy || Time.time >= until[r.steps] && !(r.steps.Current is CustomYieldInstruction c && c.keepWaiting) && !Next(r.steps))
            {
                routines.Remove(r);
                until.Remove(r.steps);
            }
        DOTween.Update(FrameTime);
        doomed.ToList().ForEach(Remove);
        doomed.Clear();
        if (nextScene == null) return;
        string scene = nextScene;
        nextScene = null;
        roots.ToList().ForEach(Remove);
        routines.Clear();
        until.Clear();
        SceneManagement.SceneManager.scenes[scene]();
    }

    internal static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(root => root.transform.Walk()).Select(t => t.gameObject);

    internal static void Refresh(GameObject root)
    {
        foreach (Component c in root.transform.Walk().SelectMany(t => t.gameObject.components).ToList())
        {
            bool live = c.gameObject.activeInHierarchy && !c.destroyed && !(c is Behaviour b && !b.enabled);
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
            MethodInfo m = t.GetMethod(method, Members, Type.EmptyTypes);
            if (m == null) continue;
            try { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            return;
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
    {
        if (Next(steps)) routines.Add((owner, steps));
    }

    static bool Next(IEnumerator steps)
    {
        if (!steps.MoveNext()) return false;
        until[steps] = steps.Current is WaitForSeconds w ? Time.time + w.seconds - FrameTime / 2 : 0;
        return true;
    }

    internal static void Destroy(Object o)
    {
        if (o != null) doomed.Add(o);
    }

    static void Remove(Object o)
    {
        // Only GameObjects are removed, so destroying a component alone does nothing here, unlike
        // Unity, which removes that component.
        if (!(o is GameObject g) || g.destroyed) return;
        List<Component> all = g.transform.Walk().SelectMany(t => t.gameObject.components).ToList();
        foreach (Component c in all.Where(c => c.live))
        {
            c.live = false;
            Call(c, "OnDisable");
        }
        foreach (Component c in all.Where(c => c.awoken)) Call(c, "OnDestroy");
        g.transform.parent?.children.Remove(g.transform);
        roots.Remove(g);
        all.ForEach(c => c.destroyed = c.gameObject.destroyed = true);
    }

    internal static GameObject Clone(GameObject original)
    {
        Dictionary<object, object> map = new Dictionary<object, object>();
        GameObject copy = CloneTree(original, null, map);
        copy.name = original.name + "(Clone)";
        foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out object inside)) f.SetValue(c, inside);
                    else if (value is Events.UnityEventBase e) f.SetValue(c, e.Clone(map));
                }
        Refresh(copy);
        return copy;
    }

    static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map)
    {
        GameObject copy = new GameObject(g.name) { active = g.active };
        copy.transform.CopyFrom(g.transform, parent);
        map[g] = copy;
        map[g.transform] = copy.transform;
        foreach (Component c in g.components.Where(c => !(c is Transform)))
        {
            Component k = c.Copy();
            k.awoken = k.live = k.started = false;
            copy.Attach(k);
            map[c] = k;
        }
        g.transform.children.ForEach(child => CloneTree(child.gameObject, copy.transform, map));
        return copy;
    }
}

public class AssetBundle
{
    static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

    public static void Register(string bundle, GameObject prefab)
    {
        if (!bundles.ContainsKey(bundle)) bundles[bundle] = new AssetBundle();
        prefab.asset = prefab.active = true;
        Player.roots.Remove(prefab);
        bundles[bundle].assets[prefab.name] = prefab;
    }

    /// <summary>
    /// An unregistered bundle path throws KeyNotFoundException, and so does an unknown asset name
    /// in LoadAsset, where Unity returns null for both.
    /// </summary>
    public static AssetBundle LoadFromFile(string path) => bundles[path];
    public T LoadAsset<T>(string name) where T : Object => (T)(Object)assets[name];
}

public static class Resources
{
    public static T Load<T>(string path) where T : Object
    {
        // Any sprite path gives a new sprite named after it even when no such asset exists, unlike
        // Unity, which returns null; other types come from the first file of that name under
        // Resources as a TextAsset cast to T, and a missing folder throws instead of giving null.
        if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path };
        string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
        return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
    }
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory for this process, while Unity saves PlayerPrefs to disk.
    /// </summary>
    static readonly Dictionary<string, string> values = new Dictionary<string, string>();
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
    public static void SetString(string key, string value) => values[key] = value;
    public static int GetInt(string key, int defaultValue = 0) => int.Parse(GetString(key, defaultValue.ToString()));
    public static void SetInt(string key, int value) => values[key] = value.ToString();
}

public class WWWForm
{
    internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
    public void AddField(string name, string value) => fields[name] = value;
}

public class WWW
{
    static readonly HttpClient client = new HttpClient();
    public string text, error;

    public WWW(string url, WWWForm form)
    {
        try
        {
            // The post blocks until the answer arrives, so text and error are set when the
            // constructor returns, while Unity's WWW returns at once and fills them in later.
            HttpResponseMessage answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
            text = answer.Content.ReadAsStringAsync().Result;
            if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
        }
        catch (Exception e) { error = e.GetBaseException().Message; }
    }
}
