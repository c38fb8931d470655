// The example host: stands in for the Unity player. It loads the first scene, builds each loaded
// scene's objects (Scenes.cs), feeds the player's typed commands to them as Unity's EventSystem
// would, and runs the engine loop one frame after each command.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// listening keeps the sceneLoaded handler from being added a second time if Start runs again,
    /// which would make every scene be built twice.
    /// </summary>
    private static bool listening, quit;

    public static void Main(string[] args)
    {
        Application.quitting += () => { Console.WriteLine("[quit]"); quit = true; };
        // The first argument names the first scene to load; without one the game starts at Menu.
        Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Do(line);
    }

    public static void Start(string scene)
    {
        if (!listening)
        {
            // Runs for every scene load, the first one included, so the objects of each scene the
            // game loads are built by Scenes.Build.
            SceneManager.sceneLoaded += (s, mode) => { Console.WriteLine("[scene] " + s.name); Scenes.Build(s.name); };
            listening = true;
        }
        SceneManager.LoadScene(scene);
        Engine.Run(Engine.Frame);
    }

    public static void Do(string line)
    {
        // Set on each call so that awaits in game code started by this command capture
        // Engine.Context and resume through it.
        SynchronizationContext.SetSynchronizationContext(Engine.Context);
        // Runs of spaces count as one: "click  playBt" gives [click, playBt]; a blank line returns
        // before any frame runs.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        var data = new PointerEventData();
        switch (w[0])
        {
            case "click": Send(w[1], data, ExecuteEvents.pointerClickHandler); break;
            case "enter": Send(w[1], data, ExecuteEvents.pointerEnterHandler); break;
            case "exit": Send(w[1], data, ExecuteEvents.pointerExitHandler); break;
            case "type":
                // Setting text fires onValueChanged only when it changes, then onEndEdit fires as
                // when editing ends; "type f a   b" sets "a b".
                var field = Active(w[1])?.GetComponent<TMP_InputField>();
                if (field == null || !field.IsInteractable()) break;
                field.text = string.Join(" ", w.Skip(2));
                field.onEndEdit.Invoke(field.text);
                break;
            case "slide":
                var slider = Active(w[1])?.GetComponent<Slider>();
                if (slider != null && slider.IsInteractable()) slider.value = Number(w[2]);
                break;
            case "drag":
                // If either object is out of reach nothing is sent; otherwise the pointer is put
                // on the target and the events follow a drag ending there, all in one frame: down,
                // begin, drag, drop on the target, end, up.
                var target = Active(w[2]);
                if (target == null || (data.pointerDrag = Active(w[1])) == null) break;
                data.position = target.transform.position;
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
                ExecuteEvents.Execute(target, data, ExecuteEvents.dropHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.pointerUpHandler);
                break;
            case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
            case "fire": Input.buttonDown = "Fire1"; break;
            case "call": Call(w[1], w[2], w.Skip(3).ToArray()); break;
            // Returns at once, so no extra frame runs after the wait.
            case "wait": Engine.Run(Number(w[1])); return;
            case "show": Show(w[1]); break;
            default: Console.WriteLine("[host] unknown command " + w[0]); break;
        }
        Engine.Run(Engine.Frame);
    }

    /// <summary>
    /// Invariant culture, so "0.5" reads as a half on any machine; a word that is no number throws
    /// FormatException out of Do.
    /// </summary>
    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Any object of the scene by name, active or not.</summary>
    public static GameObject Find(string name) =>
        Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject;

    /// <summary>An active object that the pointer can reach: under no CanvasGroup that blocks raycasts.</summary>
    private static GameObject Active(string name)
    {
        // Only active objects are searched; then the found object and all its parents are checked,
        // and a CanvasGroup with blocksRaycasts off on any of them makes the result null.
        var found = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);
        for (var t = found; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.blocksRaycasts) found = null;
        if (found == null) Console.WriteLine("[host] nothing to reach named " + name);
        return found?.gameObject;
    }

    private static void Send<T>(string name, PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        var target = Active(name);
        if (target != null) ExecuteEvents.Execute(target, data, function);
    }

    /// <summary>Calls a public method of a component of NAME, or of the scene's asset NAME, as a UnityEvent would.</summary>
    private static void Call(string name, string method, string[] args)
    {
        // An asset of that name wins, and then only it is searched, not an object of the same
        // name; otherwise every component of the object is searched, inactive or not.
        var targets = Scenes.assets.TryGetValue(name, out var asset) ? new object[] { asset } : Find(name)?.GetComponents<Component>();
        // The first target with a public method of that name taking as many parameters as words
        // were given is called.
        var (target, m) = (targets ?? new object[0]).Select(t => (t, t.GetType().GetMethod(method)))
            .FirstOrDefault(p => p.Item2 != null && p.Item2.GetParameters().Length == args.Length);
        if (m == null) { Console.WriteLine("[host] no method " + method + " on " + name); return; }
        // Component parameters take the named object's component of that type, or null; others are
        // converted from the word with the invariant culture, so "2" gives 2 for an int.
        var values = m.GetParameters().Select((p, i) => typeof(Component).IsAssignableFrom(p.ParameterType)
            ? Find(args[i])?.GetComponent(p.ParameterType)
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // Reflection wraps the method's own exception in a TargetInvocationException, so the inner
        // message is the one the game raised.
        try { m.Invoke(target, values); }
        catch (Exception e) { Console.WriteLine("[error] " + (e.InnerException ?? e).Message); }
    }

    private static void Show(string name)
    {
        var o = Find(name);
        if (o == null) { Console.WriteLine("[host] no object named " + name); return; }
        var t = o.transform;
        var line = $"{name} active={o.activeInHierarchy} position={t.position} rotation={t.eulerAngles} scale={t.localScale}";
        // An input field's text is shown only when the object has no TMP_Text; newlines are
        // escaped to keep each report on one line.
        var text = o.GetComponent<TMP_Text>()?.text ?? o.GetComponent<TMP_InputField>()?.text;
        if (text != null) line += $" text=\"{text.Replace("\n", "\\n")}\"";
        var sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null) line += " sprite=" + sprite.name;
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer r) line += " order=" + r.sortingOrder;
        if (o.GetComponent<CanvasGroup>() is CanvasGroup g) line += $" alpha={g.alpha.ToString("0.###", CultureInfo.InvariantCulture)} interactable={g.interactable}";
        if (o.GetComponent<Slider>() is Slider s) line += " value=" + s.value.ToString(CultureInfo.InvariantCulture);
        if (o.GetComponent<Toggle>() is Toggle toggle) line += " isOn=" + toggle.isOn;
        Console.WriteLine(line);
    }
}
