// The host: does Unity's part for the game. It registers the scenes and the Resources prefabs,
// loads "Init", runs frames at a fixed step and reads commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Every step advances one thirtieth of a second, and wait converts seconds to steps with this
    /// value.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    // From standard input, frames run at the pace of real time, as on a device.
    private static bool realTime;

    /// <summary>
    /// Start resets the engine, registers the scenes, loads Init and steps one frame; Execute
    /// relies on this having run.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Init");
        Engine.Step(FrameTime);
    }

    public static void Main()
    {
        Start();
        // This is set only after Start, so the startup frame is never paced. Calls to Execute that
        // do not come through Main run in simulated time.
        realTime = true;
        string line;
        // The loop ends at the end of input or once the engine reports a quit request, and blank
        // lines print nothing.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
                Console.WriteLine(Execute(line));
        }
    }

    public static string Execute(string line)
    {
        // An empty or too-short command causes an index error, which the catch below turns into an
        // error line.
        string[] args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (args[0])
            {
                case "wait":
                    // A real-time wait takes seconds divided by FrameTime, rounded, so wait 1
                    // gives 30 steps and wait 0.1 gives 3, each followed by a 1/30 s sleep; a quit
                    // request stops it early. Otherwise Engine.Run covers the whole span at the
                    // same step size.
                    if (realTime)
                        for (int i = 0; i < Math.Round(Number(args[1]) / FrameTime) && !Engine.QuitRequested; i++)
                        {
                            Engine.Step(FrameTime);
                            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(FrameTime));
                        }
                    else
                        Engine.Run(Number(args[1]), FrameTime);
                    return "waited " + args[1] + " s, scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                case "click":
                    return Click(args[1]);
                // A tap is a press followed by a release, each in its own frame. Coordinates are
                // screen pixels; in the adventure scene, 640 360 is the point at the cameras' x
                // and y 0.
                case "tap":
                    Mouse(args, true);
                    Mouse(args, false);
                    return "tapped " + args[1] + " " + args[2];
                case "press":
                    Mouse(args, true);
                    return "pressed " + args[1] + " " + args[2];
                case "release":
                    Mouse(args, false);
                    return "released " + args[1] + " " + args[2];
                case "touch":
                    return Contact(Find(args[1]), Find(args[2]), true);
                case "leave":
                    return Contact(Find(args[1]), Find(args[2]), false);
                case "send":
                    GameObject target = Find(args[1]);
                    // Only args[3] is passed on, after parsing by Argument, and any words after it
                    // are ignored.
                    if (args.Length > 3)
                        target.SendMessage(args[2], Argument(args[3]));
                    else
                        target.SendMessage(args[2]);
                    // Like click, tap, touch and resume, send steps one frame after acting, so the
                    // game runs a frame on what the command did. Show and pause do not step.
                    Engine.Step(FrameTime);
                    return "sent " + args[2] + " to " + args[1];
                case "show":
                    return Show(Find(args[1]));
                case "pause":
                    Engine.Pause(true);
                    return "paused";
                case "resume":
                    Engine.Pause(false);
                    Engine.Step(FrameTime);
                    return "resumed";
                case "quit":
                    Application.Quit();
                    return "quit";
            }
            return "unknown command: " + args[0];
        }
        catch (Exception e)
        {
            // Any failure, including a bad number or a missing object, comes back as a line of
            // text instead of ending Main.
            return "error: " + e.Message;
        }
    }

    public static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            // Inactive objects are reached through their active root, as Transform.Find does.
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = GameObject.Find(parts[0]);
            Transform child = root != null && parts.Length > 1 ? root.transform.Find(parts[1]) : null;
            go = child != null ? child.gameObject : null;
        }
        // For example, in the catch scene, GameObject.Find misses UI/GamePauseCanvas/Resume while
        // that canvas is hidden. The fallback then finds the root UI, and Transform.Find reaches
        // GamePauseCanvas/Resume. The root itself must be active.
        if (go == null)
            throw new Exception("no object " + path);
        return go;
    }

    static string Click(string path)
    {
        GameObject go = Find(path);
        Button button = go.GetComponent<Button>();
        // Finding the object is not enough: a button under a hidden canvas, or one that is not
        // interactable or is disabled, reports not clickable, and its listeners never run.
        if (button == null || !go.activeInHierarchy || !button.interactable || !button.enabled)
            return "not clickable: " + path;
        button.onClick.Invoke();
        Engine.Step(FrameTime);
        return "clicked " + path;
    }

    static void Mouse(string[] args, bool pressed)
    {
        // The mouse position is in screen pixels, with z set to 0.
        Input.SetMouse(new Vector3(Number(args[1]), Number(args[2]), 0f), pressed);
        Engine.Step(FrameTime);
    }

    // Sends the contact messages the physics engine would send to both objects.
    static string Contact(GameObject a, GameObject b, bool enter)
    {
        // The 2D messages need a Collider2D on both objects. Otherwise the 3D trigger messages are
        // sent, each carrying the other object's Collider, or null where it has none.
        Collider2D a2 = a.GetComponent<Collider2D>(), b2 = b.GetComponent<Collider2D>();
        string message;
        if (a2 != null && b2 != null)
        {
            // If either collider is a trigger, the contact counts as a trigger contact; for
            // example, the Killer's trigger against a falling item.
            if (a2.isTrigger || b2.isTrigger)
            {
                message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                a.SendMessage(message, b2, SendMessageOptions.DontRequireReceiver);
                b.SendMessage(message, a2, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                message = enter ? "OnCollisionEnter2D" : "OnCollisionExit2D";
                a.SendMessage(message, new Collision2D(b2, a2), SendMessageOptions.DontRequireReceiver);
                b.SendMessage(message, new Collision2D(a2, b2), SendMessageOptions.DontRequireReceiver);
                // An enter also delivers one Stay message, as a contact lasting one frame would.
                if (enter)
                {
                    a.SendMessage("OnCollisionStay2D", new Collision2D(b2, a2), SendMessageOptions.DontRequireReceiver);
                    b.SendMessage("OnCollisionStay2D", new Collision2D(a2, b2), SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else
        {
            // In this branch the messages are always the trigger ones, whether or not either 3D
            // collider is a trigger.
            message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            a.SendMessage(message, b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
            b.SendMessage(message, a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        }
        Engine.Step(FrameTime);
        return message + " " + a.name + " <-> " + b.name;
    }

    static string Show(GameObject go)
    {
        StringBuilder text = new StringBuilder();
        text.Append(go.name).Append(go.activeInHierarchy ? " active" : " inactive")
            .Append(" at ").Append(go.transform.position.ToString());
        // Only Text components on active objects are listed, including go's own Text, one per
        // indented line.
        foreach (Text label in go.GetComponentsInChildren<Text>(true).Where(t => t.gameObject.activeInHierarchy))
            text.Append("\n  ").Append(label.gameObject.name).Append(": ").Append(label.text);
        return text.ToString();
    }

    static object Argument(string value)
    {
        int number;
        // Integers are tried first, so 3 is sent as an int and 3.5 as a float, while anything else
        // stays a string.
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            return number;
        float real;
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
            return real;
        return value;
    }

    static float Number(string value)
    {
        // The invariant culture makes a dot the decimal separator in every locale. Malformed input
        // throws, and the exception reaches Execute's catch.
        return float.Parse(value, CultureInfo.InvariantCulture);
    }
}
