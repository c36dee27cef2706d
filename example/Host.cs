/*
 * Start resets the engine, clears PointerDown, sets Scenes.Build as the scene builder and runs
 * "Init" for one frame before switching to the load screen. Main hands each input line to Run,
 * which splits it into words and dispatches on the first. Commands reach objects by name through
 * Find, and Click consults the PointerDown table that scene building fills. A failing command
 * prints its message and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the first scene, then the load screen, which loads the menu, and
/// runs the commands typed on standard input, one a line. After each command one frame runs.
/// </summary>
public static class Host
{
    /// <summary>The pointer-down listeners of objects, which run before their click.</summary>
    public static readonly Dictionary<GameObject, UnityAction> PointerDown = new Dictionary<GameObject, UnityAction>();

    public static void Main()
    {
        Start();
        string line;
        // Engine.Quitting is tested before ReadLine, so no line is read once a command has quit; a
        // null from ReadLine at end of input also ends the loop.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start()
    {
        Engine.Reset();
        // Its keys are objects of the previous run, so a second Start would otherwise keep their
        // listeners.
        PointerDown.Clear();
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadScene("Init");
        Engine.Frame();
        Application.LoadLevel("LoadScreen");
        Wait(1f);
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds / FrameTime rounded, with halves going to the even number;
        // e.g. with a FrameTime of 0.25, Wait(1f) runs 4 frames and Wait(0.625f) gives 2.5, which
        // rounds to 2, while zero or negative seconds run none.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
    }

    /// <summary>The object of that name, an active one first.</summary>
    public static GameObject Find(string name)
    {
        // OrderBy on a bool puts false first, so active objects lead; OrderBy is stable, so ties
        // keep Engine.All's order.
        GameObject found = Engine.All.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click": Click(Find(w[1])); break;
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
                // wait returns because Wait has run its own frames; show and the help text return
                // too, so they advance no time.
                case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
                case "slide": Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture); break;
                // Any second word other than "stay" sends OnTriggerExit; the third word names the
                // receiver, the fourth the object whose Collider is passed.
                case "trigger": Find(w[2]).SendMessage(w[1] == "stay" ? "OnTriggerStay" : "OnTriggerExit", Find(w[3]).GetComponent<Collider>()); break;
                case "call": Call(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
                case "show": Show(Find(w[1])); return;
                default: Console.WriteLine("commands: click NAME, key escape, wait SECONDS, slide NAME VALUE, trigger stay|exit SCALER NAME, call NAME METHOD|FIELD [ARG], show NAME"); return;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a called method's exception in TargetInvocationException, so the
            // inner message is printed when there is one; the frame below still runs.
            Console.WriteLine((e.InnerException ?? e).Message);
        }
        Engine.Frame();
    }

    /// <summary>A tap: ignored on an inactive object or under a CanvasGroup that blocks no raycasts.</summary>
    static void Click(GameObject target)
    {
        bool blocked = !target.activeInHierarchy;
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            blocked |= group != null && !group.blocksRaycasts;
        }
        if (blocked)
        {
            Console.WriteLine(target.name + " takes no taps now");
            return;
        }
        UnityAction down;
        // One object can get all three in turn: the pointer-down listener, its Button's onClick,
        // then its Toggle flipped.
        if (PointerDown.TryGetValue(target, out down)) down();
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable) button.onClick.Invoke();
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
    }

    /// <summary>
    /// Calls a public method of a component of the object, as an inspector-wired event does, or sets
    /// a public field of it, as the inspector does.
    /// </summary>
    static void Call(GameObject target, string member, string arg)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == member && x.GetParameters().Length == (arg == null ? 0 : 1));
            FieldInfo field = c.GetType().GetField(member);
            // A method is preferred over a field, a field is set only when an argument is given,
            // and a component with neither goes on to the next; the first component that matches
            // ends the search.
            if (m != null) m.Invoke(c, arg == null ? null : new[] { Value(arg, m.GetParameters()[0].ParameterType) });
            else if (field != null && arg != null) field.SetValue(c, Value(arg, field.FieldType));
            else continue;
            return;
        }
        throw new ArgumentException(target.name + " has no method " + member);
    }

    static object Value(string arg, Type type)
    {
        // A GameObject parameter is found by name; anything else goes through Convert.ChangeType
        // with the invariant culture, so "0.5" is 0.5 whatever the locale, and a failed conversion
        // throws into Run's catch.
        return type == typeof(GameObject) ? Find(arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static void Show(GameObject target)
    {
        List<string> parts = new List<string> { target.name + (target.activeInHierarchy ? " active" : " inactive"), "position " + target.transform.position, "scale " + target.transform.localScale };
        foreach (Component c in target.GetComponents<Component>())
        {
            // Toggle and Slider precede Selectable, and SpriteRenderer precedes Renderer, because
            // the broader case would otherwise take them; each component adds at most one part.
            switch (c)
            {
                case Text text: parts.Add("text \"" + text.text + "\""); break;
                case Toggle toggle: parts.Add("toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : ", not interactable")); break;
                case Slider slider: parts.Add("slider " + slider.value.ToString(CultureInfo.InvariantCulture)); break;
                case Selectable s: parts.Add(s.interactable ? "interactable" : "not interactable"); break;
                case Image image: parts.Add("sprite " + image.sprite); break;
                case SpriteRenderer sprite: parts.Add("sprite " + sprite.sprite); break;
                case Renderer renderer: parts.Add(renderer.enabled ? "shown" : "hidden"); break;
                case Rigidbody2D body: parts.Add("velocity " + body.velocity); break;
            }
        }
        Console.WriteLine(string.Join("; ", parts));
    }
}
