// The console host: it does the engine's part for the game's scripts. It builds the scenes, runs
// frames and turns typed commands into input, clicks, UI button calls and physics contacts.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static command driver: Start sets the engine's shared globals and builds scene 0, then Run
/// handles one typed line at a time, so Start must run before any command.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        // Without a save directory the host prints usage and stops; the levels directory is
        // optional.
        if (args.Length < 1)
        {
            Console.WriteLine("usage: dotnet run --project example -- SAVE_DIR [LEVELS_DIR]");
            return;
        }
        Start(args[0], args.Length > 1 ? args[1] : null);
        // Commands are read until input ends or Engine.quit is set, as Application.Quit does.
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    // SAVE_DIR is the persistent data path; with LEVELS_DIR the platform is Android.
    public static void Start(string saveDir, string levelsDir)
    {
        // Reset drops every object, timer, held key and touch and zeroes the clock, so calling
        // Start again begins from an empty world.
        Engine.Reset();
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        // A levels directory makes the platform Android; Scenes.Build also reads LevelsDir to load
        // thirteen level files into gameManager.lvl in scene 3.
        Application.platform = levelsDir == null ? RuntimePlatform.LinuxPlayer : RuntimePlatform.Android;
        Scenes.LevelsDir = levelsDir;
        // Resources.Load is routed to Scenes.Prefab and later scene loads to Scenes.Build.
        Resources.Factory = Scenes.Prefab;
        Engine.BuildScene = Scenes.Build;
        Scenes.Build(0);
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces count as one and a blank line does nothing.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        // A missing argument or an unparsable number lands in the general catch and is printed, so
        // one bad command never ends the loop.
        try
        {
            switch (a[0])
            {
                case "frames":
                    // The count is parsed again on each pass, and running stops early once the
                    // game quits.
                    for (int i = 0; i < int.Parse(a[1]) && !Engine.quit; i++) Engine.Frame();
                    break;
                case "key":
                    // The key is down for exactly one frame: GetKeyDown sees it during that Frame,
                    // which clears down at its end, and the key is released afterwards.
                    Input.held.Add(a[1]); Input.down.Add(a[1]);
                    Engine.Frame();
                    Input.held.Remove(a[1]);
                    break;
                // hold keeps the key held across later frames until release; its down state still
                // lasts only until the end of the next Frame.
                case "hold": Input.held.Add(a[1]); Input.down.Add(a[1]); break;
                case "release": Input.held.Remove(a[1]); break;
                case "mouse": Input.mousePosition = new Vector3(F(a[1]), F(a[2]), 0); break;
                case "touch":
                    Vector2 at = new Vector2(F(a[1]), F(a[2]));
                    // The first touch begins and later ones move with the offset from the last
                    // position, e.g. 100,100 then 130,90 gives delta (30,-10); between commands
                    // Frame turns the touch Stationary.
                    Input.touch = Input.touch == null
                        ? new Touch { phase = TouchPhase.Began, position = at }
                        : new Touch { phase = TouchPhase.Moved, position = at, deltaPosition = at - Input.touch.Value.position };
                    break;
                case "untouch":
                    // The end keeps the last position, and Frame drops the touch after the frame
                    // that sees Ended.
                    if (Input.touch != null) Input.touch = new Touch { phase = TouchPhase.Ended, position = Input.touch.Value.position };
                    break;
                // click sends OnMouseDown only and leaves the mouse position unchanged.
                case "click": Engine.Send(Find(a[1]), "OnMouseDown"); break;
                case "drag":
                    GameObject o = Find(a[1]);
                    // The mouse is first put on the object's screen point for OnMouseDown, then on
                    // world x,y at the object's depth for OnMouseDrag; both need a camera tagged
                    // MainCamera for Camera.main.
                    Input.mousePosition = Camera.main.WorldToScreenPoint(o.transform.position);
                    Engine.Send(o, "OnMouseDown");
                    Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(F(a[2]), F(a[3]), o.transform.position.z));
                    Engine.Send(o, "OnMouseDrag");
                    break;
                // Words after the method name are joined back with single spaces into one
                // argument.
                case "press": Press(a[1], a[2], string.Join(" ", a.Skip(3))); break;
                case "enter": Contact("OnTriggerEnter", Find(a[1]), Find(a[2])); break;
                case "exit": Contact("OnTriggerExit", Find(a[1]), Find(a[2])); break;
                // The collision carries only an x component of relative velocity.
                case "hit": Engine.Send(Find(a[1]), "OnCollisionEnter", new Collision { relativeVelocity = new Vector3(F(a[2]), 0, 0) }); break;
                case "move":
                    Transform t = Find(a[1]).transform;
                    t.position = new Vector3(F(a[2]), F(a[3]), t.position.z);
                    break;
                case "show": Engine.Print(Show(Find(a[1]))); break;
                // LoadScene only records the index; in the Frame that follows, the old scene's
                // scripts run once more, then its objects (except those whose root is marked keep)
                // are removed and the new scene is built.
                case "scene": SceneManager.LoadScene(int.Parse(a[1])); Engine.Frame(); break;
                default: Engine.Print("unknown command: " + a[0]); break;
            }
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown inside Press's reflected call are unwrapped so that the script's
            // own exception is printed.
            Engine.Print("exception: " + e.InnerException);
        }
        catch (Exception e)
        {
            Engine.Print("error: " + e.Message);
        }
    }

    /// <summary>
    /// Invariant culture, so 3.5 parses the same on any locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // NAME, or NAME#k for the k-th object of that name; inactive objects included.
    static GameObject Find(string spec)
    {
        // Door#2 is the second object named Door, and a bare name means the first; a k below 1 or
        // past the count gives null and the error below.
        string[] p = spec.Split('#');
        int k = p.Length > 1 ? int.Parse(p[1]) : 1;
        GameObject o = Engine.All().Where(g => g.name == p[0]).ElementAtOrDefault(k - 1);
        if (o == null) throw new ArgumentException("no object " + spec);
        return o;
    }

    // A UI control calling a public method of a component on the object, with its argument.
    static void Press(string spec, string method, string arg)
    {
        // With #k only that object is searched; with a bare name every object of that name is, in
        // creation order.
        GameObject[] objs = spec.Contains('#') ? new[] { Find(spec) } : Engine.All().Where(g => g.name == spec).ToArray();
        foreach (MonoBehaviour c in objs.SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m == null) continue;
            // Every parameter gets the same argument text converted to its type, so a
            // parameterless method ignores it; e.g. press BtnUse UseToggle true calls
            // UseToggle(true).
            m.Invoke(c, m.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            // Only the first component that has the method is called.
            return;
        }
        throw new ArgumentException("no method " + method + " on " + spec);
    }

    // Both colliders get the message, as in Unity.
    static void Contact(string message, GameObject trigger, GameObject other)
    {
        // Each side receives the other's Collider.
        Engine.Send(trigger, message, other.GetComponent<Collider>());
        Engine.Send(other, message, trigger.GetComponent<Collider>());
    }

    static string Show(GameObject o)
    {
        Transform t = o.transform;
        // One line: name, active state, transform, then a few values for each component type it
        // knows.
        StringBuilder s = new StringBuilder(o.name + (o.activeInHierarchy ? " active" : " inactive"));
        s.Append(" pos " + t.position + " rot " + t.eulerAngles + " scale " + t.localScale);
        foreach (Component c in o.GetComponents<Component>())
        {
            // LineRenderer is matched before the general Renderer case, which would otherwise take
            // it.
            switch (c)
            {
                case Image i: s.Append(" sprite " + (i.sprite == null ? "none" : i.sprite.name) + " enabled " + i.enabled); break;
                case RawImage r: s.Append(" alpha " + r.color.a.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case Text x: s.Append(" text \"" + x.text + "\""); break;
                case Button b: s.Append(" interactable " + b.interactable); break;
                // A source shows only while playing, that is, until its clip length has passed on
                // the engine clock.
                case AudioSource au: if (au.isPlaying) s.Append(" playing " + au.clip.name); break;
                case HingeJoint h: s.Append(" motor " + h.motor.targetVelocity.ToString(CultureInfo.InvariantCulture)); break;
                case ConfigurableJoint j: s.Append(" anchor " + j.connectedAnchor); break;
                case LineRenderer l: s.Append(" line " + l.enabled + " " + string.Join(" ", l.points)); break;
                case Renderer r: s.Append(" texture " + (r.material.mainTexture == null ? "none" : r.material.mainTexture.name) + " colour " + r.material.color + " enabled " + r.enabled); break;
                case Camera cam: s.Append(" background " + cam.backgroundColor + " orthographic " + cam.orthographic + " size " + cam.orthographicSize); break;
            }
        }
        return s.ToString();
    }
}
