// The engine's part of the example: hands the user's clicks, pointer moves, drags and keys to the
// scripts as the engine's event system would, runs frames, and prints the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Host
{
    /// <summary>
    /// Path of the object last hovered, from that object up to its scene root. Hover compares each
    /// new path against it to decide which objects get exit events and which get enter events.
    /// </summary>
    List<GameObject> hovered = new List<GameObject>();
    /// <summary>
    /// Nearest object at or above the last pressed target that has an IDragHandler, or null. Press
    /// sets it and Release clears it.
    /// </summary>
    GameObject dragged;
    /// <summary>
    /// Turns true once Move has sent begin-drag for the current press. Begin-drag therefore goes
    /// out once per press, and Release sends end-drag only after a begin-drag.
    /// </summary>
    bool dragging;

    /// <summary>Runs one command, then frames: one, or as many as wait asks for.</summary>
    public void Execute(string line)
    {
        // Splits off only the command word, so "click 10 20" gives the argument "10 20" with its
        // inner space kept.
        string[] parts = line.Trim().Split(' ', 2);
        string argument = parts.Length > 1 ? parts[1].Trim() : "";
        int frames = 1;
        switch (parts[0])
        {
            // A blank line runs no frame.
            case "":
                return;
            case "wait":
                // Converts seconds to frames and rounds. If Time.deltaTime were 0.02, "wait 0.5"
                // would run 25 frames; Math.Max keeps "wait 0" or any very short wait at one
                // frame. The invariant culture makes the decimal separator a dot.
                frames = Math.Max(1, (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / Time.deltaTime));
                break;
            case "click":
            case "rclick":
                // Both buttons share Click, and only the InputButton passed differs.
                Click(argument, parts[0] == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right);
                break;
            case "hover":
                Hover(argument);
                break;
            case "press":
                Press(argument);
                break;
            case "move":
                Move(argument);
                break;
            case "release":
                Release();
                break;
            case "key":
                // The argument must be a KeyCode member name, written as the enum spells it.
                Input.Press(Enum.Parse<KeyCode>(argument));
                break;
            case "show":
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    Show(root, 0);
                break;
            case "inspect":
                Inspect(argument);
                break;
            // Quit returns before the frame loop, as an unknown command does.
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                return;
        }
        // Stops early once a frame leads to Application.Quit, so a long wait ends with the game.
        for (int i = 0; i < frames && !Application.isQuitting; i++)
            PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Yields active objects in hierarchy order, each parent before its children. Roots are
    /// reversed before stacking and children are pushed last-first, so popping gives the first root
    /// and the first child first. An object with activeSelf false is skipped with its whole
    /// subtree, since its children are never pushed. Find's FirstOrDefault therefore picks the
    /// topmost match in that order.
    /// </summary>
    static IEnumerable<GameObject> ActiveObjects()
    {
        var stack = new Stack<Transform>(SceneManager.GetActiveScene().GetRootGameObjects().Select(root => root.transform).Reverse());
        while (stack.Count > 0)
        {
            Transform each = stack.Pop();
            if (!each.gameObject.activeSelf)
                continue;
            yield return each.gameObject;
            for (int i = each.childCount - 1; i >= 0; i--)
                stack.Push(each.GetChild(i));
        }
    }

    /// <summary>A screen point "X Y", an active object's name, or a piece of shown text; sets the pointer on it.</summary>
    static GameObject Find(string target)
    {
        // The three kinds of target are tried in order. Two numbers are always taken as a point,
        // so an object named "10 20" is never reached by the name lookup.
        string[] numbers = target.Split(' ');
        if (numbers.Length == 2 && float.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            // The pointer moves even when no text lies under the point; then null is returned and
            // no message is printed.
            Input.mousePosition = new Vector3(x, y, 0);
            // Only objects with a TMP_Text are hit-tested, using a null camera.
            return ActiveObjects().Select(each => each.GetComponent<TMP_Text>())
                .FirstOrDefault(text => text != null && TMP_TextUtilities.IsIntersectingRectTransform(text.rectTransform, Input.mousePosition, null))?.gameObject;
        }
        GameObject named = ActiveObjects().FirstOrDefault(each => each.name == target);
        if (named != null)
        {
            // Puts the pointer half a unit right of and above the object's position.
            Input.mousePosition = named.transform.position + new Vector3(0.5f, 0.5f, 0);
            return named;
        }
        TMP_Text shown = ActiveObjects().Select(each => each.GetComponent<TMP_Text>())
            .FirstOrDefault(text => text != null && text.GetParsedText().Contains(target));
        if (shown == null)
        {
            Console.WriteLine("nothing shown is called or reads: " + target);
            return null;
        }
        // Puts the pointer on the matched characters. For parsed text "Hello world" and target
        // "world", IndexOf gives 6, so x is the text's x plus 6.5.
        Input.mousePosition = shown.transform.position + new Vector3(shown.GetParsedText().IndexOf(target) + 0.5f, 0.5f, 0);
        return shown.gameObject;
    }

    /// <summary>
    /// Each call makes fresh event data at the current pointer, so no two handlers share one
    /// instance.
    /// </summary>
    static PointerEventData Event(PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        return new PointerEventData { button = button, position = Input.mousePosition };
    }

    void Click(string target, PointerEventData.InputButton button)
    {
        // ExecuteHierarchy walks up from the found object to the first object in its parent chain
        // that handles the click. The raw press and release below happen even when nothing was
        // found, so scripts that poll Input still see the click. The cast gives 0 for left and 1
        // for right.
        GameObject found = Find(target);
        if (found != null)
            ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(found, Event(button), (handler, data) => handler.OnPointerClick(data));
        Input.Press((int)button);
        Input.Release((int)button);
    }

    static List<GameObject> Path(GameObject target)
    {
        var path = new List<GameObject>();
        // Leaf first, root last; a null target gives an empty path.
        for (Transform each = target?.transform; each != null; each = each.parent)
            path.Add(each.gameObject);
        return path;
    }

    void Hover(string target)
    {
        List<GameObject> path = Path(Find(target));
        // Objects in the old path but not the new one get exit events, leaf first; objects in both
        // paths get neither event. Destroyed objects compare equal to null and are skipped. Moving
        // from Root/A/B to Root/A/C exits only B and enters only C.
        foreach (GameObject left in hovered.Except(path).Where(each => each != null))
            foreach (IPointerExitHandler handler in left.GetComponents<IPointerExitHandler>())
                handler.OnPointerExit(Event());
        foreach (GameObject entered in path.Except(hovered))
            foreach (IPointerEnterHandler handler in entered.GetComponents<IPointerEnterHandler>())
                handler.OnPointerEnter(Event());
        // A target that is not found gives an empty path, so the next hover enters its whole chain
        // anew.
        hovered = path;
    }

    void Press(string target)
    {
        GameObject found = Find(target);
        if (found != null)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(found, Event(), (handler, data) => handler.OnPointerDown(data));
            // GetComponentInParent checks the object and its ancestors, so pressing a child label
            // of a draggable still drags the draggable. The result is null if none is found.
            dragged = (found.GetComponentInParent<IDragHandler>() as Component)?.gameObject;
        }
        // Press always uses the left button, button 0.
        Input.Press(0);
    }

    void Move(string delta)
    {
        // The argument is a relative move "dx dy", not a position, and both numbers are required.
        string[] numbers = delta.Split(' ');
        var move = new Vector3(float.Parse(numbers[0], CultureInfo.InvariantCulture), float.Parse(numbers[1], CultureInfo.InvariantCulture), 0);
        // The pointer moves whether or not a drag is in progress.
        Input.mousePosition = Input.mousePosition + move;
        if (dragged == null)
            return;
        if (!dragging)
            ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(dragged, Event(), (handler, data) => handler.OnBeginDrag(data));
        dragging = true;
        PointerEventData eventData = Event();
        // Only the drag event carries the move as its delta.
        eventData.delta = move;
        ExecuteEvents.ExecuteHierarchy<IDragHandler>(dragged, eventData, (handler, data) => handler.OnDrag(data));
    }

    void Release()
    {
        // A press released with no Move in between sends no end-drag, just as it sent no
        // begin-drag.
        if (dragging)
            ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(dragged, Event(), (handler, data) => handler.OnEndDrag(data));
        dragged = null;
        dragging = false;
        Input.Release(0);
    }

    static void Show(GameObject each, int depth)
    {
        if (!each.activeSelf)
            return;
        TMP_Text text = each.GetComponent<TMP_Text>();
        // An object with no text, or empty text, prints its name alone. Line breaks become " / "
        // so each object stays on one output line.
        string shown = text == null || text.GetParsedText() == "" ? "" : ": " + text.GetParsedText().Replace("\n", " / ");
        Console.WriteLine(new string(' ', depth * 2) + each.name + shown);
        foreach (Transform child in each.transform)
            Show(child.gameObject, depth + 1);
    }

    static void Inspect(string target)
    {
        GameObject found = Find(target);
        if (found == null)
            return;
        foreach (Component component in found.GetComponents<Component>())
        {
            Console.WriteLine(component.GetType().Name);
            if (component is TMP_Text text)
                Console.WriteLine("  text = " + Describe(text.text));
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                Console.WriteLine("  " + field.Name + " = " + Describe(field.GetValue(component)));
        }
    }

    static string Describe(object value)
    {
        // Case order matters. Strings and Unity objects are matched before IEnumerable, since a
        // string is itself enumerable and would otherwise print as a list of characters.
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object obj:
                // A destroyed Unity object compares equal to null and prints "null"; a live one
                // prints its name and is not expanded.
                return obj == null ? "null" : obj.name;
            case string text:
                return "\"" + text + "\"";
            case System.Collections.IEnumerable list:
                return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
            // Only classes marked [Serializable] are expanded, one public field after another,
            // each value going back through Describe. Structs and other classes fall through to
            // ToString.
            case object plain when plain.GetType().IsClass && plain.GetType().IsDefined(typeof(SerializableAttribute), false):
                return "{" + string.Join(", ", plain.GetType().GetFields().Select(field => field.Name + " = " + Describe(field.GetValue(plain)))) + "}";
            default:
                return value.ToString();
        }
    }
}
