/*
 * Drives the desk game from standard input: loads the scene from the JSON path in args[0], then
 * runs each line until end of input. A wait line advances that many frames of Frame seconds. Every
 * other line runs as the input phase of a single Scene.Step, after Start and before Update, as an
 * event system would hand it on.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the scene, then takes the player's input as typed lines, one
/// command a line, each handed on in one frame of Frame seconds.
/// </summary>
public static class PlayerLoop
{
    public const float Frame = 0.1f;

    public static void Main(string[] args)
    {
        DeskScene.Load(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// wait SECONDS, key P|Escape, hover|leave|click NAME, drag NAME Y, or show.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        // A wait with an unreadable number falls through to Command and is reported as "Unknown
        // command: wait".
        if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Rounds to whole frames: wait 1 gives 10 frames, wait 0.26 gives 3, and wait 0.01
            // still gives 1.
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)); i++)
            {
                Scene.Step(Frame);
            }
            return;
        }
        // Every other line costs exactly one frame, even an unknown or empty one.
        Scene.Step(Frame, () => Command(words[0], argument));
    }

    private static void Command(string verb, string argument)
    {
        if (verb == "show")
        {
            foreach (GameObject root in Scene.Roots)
            {
                Show(root.transform, "");
            }
            return;
        }
        if (verb == "key")
        {
            // The name must match a KeyCode member's case, such as P or Escape.
            if (Enum.TryParse(argument, out KeyCode key))
            {
                // Seen by GetKeyDown during this frame's Update, then cleared when the frame ends.
                Input.Press(key);
            }
            else
            {
                Console.WriteLine("Unknown key: " + argument);
            }
            return;
        }
        if (verb != "hover" && verb != "leave" && verb != "click" && verb != "drag")
        {
            Console.WriteLine("Unknown command: " + verb);
            return;
        }

        string name = argument;
        float y = 0;
        if (verb == "drag")
        {
            // Splitting at the last space lets names contain spaces: "drag Page 1 -40" gives the
            // name "Page 1" and y = -40.
            int space = argument.LastIndexOf(' ');
            if (space < 0 || !float.TryParse(argument.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                Console.WriteLine("Unknown command: drag needs NAME Y");
                return;
            }
            name = argument.Substring(0, space);
        }
        // Finds only running objects, so the Prefabs templates are never matched. With duplicate
        // names, the first one created wins.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("Unknown name: " + name);
            return;
        }

        // x is always the target's world x, and y is 0 except for drag, so a drag moves only
        // vertically.
        PointerEventData pointer = new PointerEventData { position = new Vector2(target.transform.position.x, y) };
        switch (verb)
        {
            case "hover":
                // The first component implementing the handler gets the event. An object with none
                // ignores the command silently.
                target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(pointer);
                break;
            case "leave":
                target.GetComponent<IPointerExitHandler>()?.OnPointerExit(pointer);
                break;
            case "click":
                target.GetComponent<IPointerClickHandler>()?.OnPointerClick(pointer);
                break;
            case "drag":
                // A drag is one OnDrag immediately followed by OnEndDrag, within the same frame.
                target.GetComponent<IDragHandler>()?.OnDrag(pointer);
                target.GetComponent<IEndDragHandler>()?.OnEndDrag(pointer);
                break;
        }
    }

    /// <summary>
    /// Prints a running object and, indented, its children: position, scale where not one, text
    /// or sprite, and [outline] or [on] for an outline or a toggle that is on.
    /// </summary>
    private static void Show(Transform transform, string indent)
    {
        GameObject go = transform.gameObject;
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeInHierarchy)
        {
            return;
        }
        string line = indent + go.name + " " + (Vector2)transform.position;
        if (!transform.localScale.Equals(Vector3.one))
        {
            line += " scale " + transform.localScale;
        }
        // Text wins over TMP_Text, and TMP_Text over the sprite's name.
        string content = go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<Image>()?.sprite?.name;
        if (content != null)
        {
            line += " \"" + content + "\"";
        }
        if (go.GetComponent<Outline>()?.enabled == true)
        {
            line += " [outline]";
        }
        if (go.GetComponent<Toggle>()?.isOn == true)
        {
            line += " [on]";
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), indent + "  ");
        }
    }
}
