using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The typed input: each command is what a player's taps would make, then the game runs on to one
/// second of game time (60 frames) in all. Tests call Execute too.
/// </summary>
public static partial class Commands
{
    public static bool Quitting;
    const int FramesPerCommand = 60;
    const string Help = @"scene N            load scene N (0 Loader, 1 Room, 2 Jumper, 3 Drawing, 4 Basketball, 5 Postcard, 6 Hill runner)
run SECONDS        let the game run
tap X Y | tap NAME touch a screen point, or the named object's screen point
drag X1 Y1 X2 Y2   drag between screen points (or: drag NAME X Y, drag NAME1 NAME2)
click NAME         press a button (its onClick)
toggle NAME on|off set a toggle
move NAME X Y      put the object there (stands in for the physics engine)
collide A B        A hits B (OnCollisionEnter / OnCollisionEnter2D on A)
trigger A B [exit] A enters (or leaves) B's trigger (OnTriggerEnter / OnTriggerExit on A)
state              what the game holds now
quit               leave the game (OnApplicationQuit)
NAME#N             in place of NAME: the N-th object of that name, from 0 (copies share a name)";

    public static string Execute(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return "";
        }
        try
        {
            int frames = 0;
            string answer = "ok";
            switch (a[0])
            {
                case "help":
                    return Help;
                case "state":
                    return State();
                case "quit":
                    Engine.Quit();
                    Quitting = true;
                    return "bye";
                case "scene":
                    SceneManager.LoadScene(int.Parse(a[1]));
                    break;
                case "run":
                    int n = (int)Math.Round(F(a[1]) * 60);
                    for (int i = 0; i < n; i++)
                    {
                        Engine.Step();
                    }
                    return "ran " + a[1] + " s";
                case "tap":
                    frames = Tap(Point(a, 1));
                    break;
                case "drag":
                    Vector3 from = Point(a, 1);
                    frames = Drag(from, Point(a, a.Length == 5 || (a.Length == 4 && Find(a[1]) == null) ? 3 : 2), Find(a[1]));
                    break;
                case "click":
                    // A hidden button may share its name with a prefab: the button is the one meant.
                    Button b = Find(a[1]).GetComponent<Button>() ?? Engine.Objects().Select(g => g.name == a[1] ? g.GetComponent<Button>() : null).FirstOrDefault(x => x != null);
                    if (!b.gameObject.activeInHierarchy || !b.interactable)
                    {
                        return a[1] + " is not clickable now";
                    }
                    // As the EventSystem: the press lands on the topmost target, a child EventTrigger
                    // laid over the button if there is one, which hears pointer down and up and takes
                    // the click; else the button's click handlers hear it and a group above that is
                    // not interactable stops the button.
                    EventTrigger over = b.GetComponentsInChildren<EventTrigger>().FirstOrDefault(t => t.gameObject != b.gameObject);
                    GameObject hit = over?.gameObject ?? b.gameObject;
                    PointerEventData e = new PointerEventData(null);
                    Pointer<EventTrigger>(hit, h => h.OnPointerDown(e));
                    for (; frames < PressFrames; frames++)
                    {
                        Engine.Step();
                    }
                    Pointer<EventTrigger>(hit, h => h.OnPointerUp(e));
                    if (over != null)
                    {
                        break;
                    }
                    Pointer<IPointerClickHandler>(b.gameObject, h => h.OnPointerClick(e));
                    bool open = true;
                    for (Transform t = b.transform; t != null; t = t.parent)
                    {
                        open &= t.GetComponent<CanvasGroup>()?.interactable ?? true;
                    }
                    if (!open)
                    {
                        return a[1] + " is disabled";
                    }
                    b.onClick.Invoke();
                    break;
                case "toggle":
                    Find(a[1]).GetComponent<Toggle>().isOn = a[2] == "on";
                    break;
                case "collide":
                case "trigger":
                    answer = Contact(a);
                    break;
                default:
                    string extra = Extra(a);
                    if (extra == null)
                    {
                        return "unknown command: " + a[0] + " (try help)";
                    }
                    answer = extra;
                    break;
            }
            for (int i = frames; i < FramesPerCommand; i++)
            {
                Engine.Step();
            }
            return answer;
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            return "cannot do `" + line.Trim() + "`: " + (e is NullReferenceException ? "no such object here" : "bad arguments (try help)");
        }
        catch (Exception e)
        {
            // As Unity's event system: a script's exception is logged and the game goes on.
            return "error in `" + line.Trim() + "`: " + e;
        }
    }


    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A live object by name; the one active in the hierarchy first. NAME#N: the N-th live
    /// object of that name, from 0 (copies share a name).</summary>
    public static GameObject Find(string name)
    {
        int k = name.LastIndexOf('#');
        return k < 0 ? Engine.Find(name) : Engine.Objects().Where(g => g.name == name.Remove(k)).ElementAtOrDefault(int.Parse(name.Substring(k + 1)));
    }

    /// <summary>Screen point of a world position through the main camera (the inverse of ScreenToWorldPoint).</summary>
    public static Vector3 ScreenPoint(Vector3 world)
    {
        Camera c = Camera.main;
        float h = c.orthographicSize * 2, w = h * c.aspect;
        Vector3 d = world - c.transform.position;
        return new Vector3((d.x / w + 0.5f) * Screen.width, (d.y / h + 0.5f) * Screen.height, 0);
    }

    static Vector3 Point(string[] a, int i)
    {
        GameObject go = float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? null : Find(a[i]);
        if (go == null)
        {
            return new Vector3(F(a[i]), F(a[i + 1]), 0);
        }
        return ScreenPoint(go.transform.position);
    }

    /// <summary>Press and release at p: two frames.</summary>
    public static int Tap(Vector3 p)
    {
        Press(p, TouchPhase.Began, true);
        Press(p, TouchPhase.Ended, false);
        Input.SetTouches();
        return 2;
    }

    /// <summary>Press at from, move to to over half a second, release there. Pressed on an object
    /// with drag handlers, the drag also sends them the pointer events, as Unity's EventSystem does.</summary>
    public static int Drag(Vector3 from, Vector3 to, GameObject on = null)
    {
        const int steps = 30;
        // The EventSystem's drag target: the nearest object up from the one pressed with a drag handler.
        while (on != null && on.GetComponent<IDragHandler>() == null)
        {
            on = on.transform.parent?.gameObject;
        }
        // pointerId 0: the first finger (each press is a touch too).
        PointerEventData e = new PointerEventData(null) { pressPosition = from, position = from };
        bool dragging = false;
        Press(from, TouchPhase.Began, true);
        for (int i = 1; i <= steps; i++)
        {
            Vector2 last = e.position;
            e.position = Vector3.Lerp(from, to, i / (float)steps);
            e.delta = e.position - last;
            Press(e.position, TouchPhase.Moved, true);
            if (on != null && !dragging && Vector2.Distance(e.position, from) >= DragThreshold)
            {
                dragging = true;
                Pointer<IBeginDragHandler>(on, h => h.OnBeginDrag(e));
            }
            if (dragging)
            {
                Pointer<IDragHandler>(on, h => h.OnDrag(e));
            }
        }
        Press(to, TouchPhase.Ended, false);
        if (dragging)
        {
            Pointer<IEndDragHandler>(on, h => h.OnEndDrag(e));
        }
        Input.SetTouches();
        return steps + 2;
    }

    // Frames a finger holds a button down (0.1 s).
    const int PressFrames = 6;

    // Pixels a press moves before its drag begins (the EventSystem's drag threshold).
    const float DragThreshold = 30;

    static void Pointer<T>(GameObject go, Action<T> send)
    {
        foreach (T h in go.GetComponents<T>())
        {
            if (go.activeInHierarchy && (h as Behaviour).enabled)
            {
                send(h);
            }
        }
    }

    static void Press(Vector3 p, TouchPhase phase, bool held)
    {
        Touch t = new Touch();
        t.position = p;
        t.phase = phase;
        Input.SetMouse(p, held);
        Input.SetTouches(t);
        Engine.Step();
    }

    static string Contact(string[] a)
    {
        GameObject target = Find(a[1]), other = Find(a[2]);
        if (target == null || other == null)
        {
            return "no such object here";
        }
        bool exit = a.Length > 3 && a[3] == "exit";
        if (a[0] == "trigger")
        {
            Engine.Send(target, exit ? "OnTriggerExit" : "OnTriggerEnter", other.GetComponent<Collider>());
        }
        else if (target.GetComponent<Collider2D>() != null)
        {
            Engine.Send(target, "OnCollisionEnter2D", new Collision2D { collider = other.GetComponent<Collider2D>() });
        }
        else
        {
            Engine.Send(target, "OnCollisionEnter", new Collision { gameObject = other });
        }
        return "ok";
    }

    /// <summary>Scene-specific commands; null when none knows the word.</summary>
    static string Extra(string[] a)
    {
        string answer = null;
        ExtraCommand(a, ref answer);
        return answer;
    }
    static partial void ExtraCommand(string[] a, ref string answer);

    /// <summary>What the game holds now: the scene, then what each scene's part adds.</summary>
    public static string State()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + Engine.Scene);
        LoaderState(s);
        RoomState(s);
        ToysState(s);
        MenusState(s);
        JumperState(s);
        ColoringState(s);
        BasketballState(s);
        PostcardState(s);
        HillState(s);
        var sounds = AudioSource.played.Skip(Math.Max(0, AudioSource.played.Count - 5));
        s.AppendLine("last sounds: " + string.Join(", ", sounds));
        var events = CalneNor.GoogleAnalytics.events.Skip(Math.Max(0, CalneNor.GoogleAnalytics.events.Count - 5));
        s.Append("analytics: " + string.Join(" | ", events));
        return s.ToString();
    }
    static partial void LoaderState(StringBuilder s);
    static partial void RoomState(StringBuilder s);
    static partial void ToysState(StringBuilder s);
    static partial void MenusState(StringBuilder s);
    static partial void JumperState(StringBuilder s);
    static partial void ColoringState(StringBuilder s);
    static partial void BasketballState(StringBuilder s);
    static partial void PostcardState(StringBuilder s);
    static partial void HillState(StringBuilder s);
}
