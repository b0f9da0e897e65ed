// The engine's part, since Unity can't run here: builds the menu (0) and gun (1) scenes as their
// inspectors would, runs frames, and turns typed lines into input and UI events (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Frame length in seconds: wait turns seconds into frames with it, so wait 1 runs 50 frames, and
/// the tests use it to take one step of gravity back off a velocity.
/// </summary>
public static class Program
{
    public const float Step = 0.02f;

    /// <summary>
    /// Prints the opening screen, then answers each input line with the screen after it, until
    /// Application.quitting is set or ReadLine gives null at the end of input.
    /// </summary>
    static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
            Console.WriteLine(Do(line));
    }

    public static void Start()
    {
        // Builders must be in place first, because LoadScene calls builders[index]: index 0 builds
        // Menu and 1 builds Gun.
        SceneManager.builders = new Action[] { Menu, Gun };
        SceneManager.LoadScene(0);
        // Objects get Awake and Start only inside a frame, so this frame readies the menu before
        // any screen is read.
        Engine.Frame(Step);
    }

    /// <summary>Carries out one typed line and returns what the screen shows after it.</summary>
    public static string Do(string line)
    {
        // Repeated spaces give no empty words; an empty line leaves w empty, so w[0] throws and
        // the catch answers it.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word, a non-number, an unknown key name or a non-integer argument all end in
        // the cannot read answer, with no frame run.
        try
        {
            switch (w[0])
            {
                case "wait":
                    // wait 0.5 is 0.5 / 0.02 = 25 frames; wait 0.005 rounds to 0 and runs none,
                    // and wait skips the extra frame every other command gets.
                    for (var n = MathF.Round(float.Parse(w[1]) / Step); n > 0; n--) Engine.Frame(Step);
                    return Screen();
                // Frame clears keysDown at its end, so a key counts as pressed only during the one
                // frame run below.
                case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); break;
                case "mouse": Input.mouse0 = w[1] == "down"; break;
                // The words between the first and last form the axis name, so axis Mouse
                // ScrollWheel 2 sets Mouse ScrollWheel to 2; Frame never clears axes, so the value
                // holds until set again.
                case "axis": Input.axes[string.Join(" ", w[1..^1])] = float.Parse(w[^1]); break;
                default:
                    var args = w.Skip(1).Select(a => (object)int.Parse(a)).ToArray();
                    // Takes the first MonoBehaviour in scene order, counting inactive objects,
                    // whose type is from Controller's assembly and itself declares a public
                    // instance method of that name with exactly as many parameters as integers
                    // given.
                    var target = Engine.objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().Assembly == typeof(Controller).Assembly
                        && b.GetType().GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.GetParameters().Length == args.Length);
                    if (target == null) return "nothing here answers " + line;
                    // Send prints an exception from the called method to standard error, so the
                    // line still gets a frame and a screen.
                    Engine.Send(target, w[0], args);
                    break;
            }
        }
        catch (Exception) { return "cannot read " + line; }
        Engine.Frame(Step);
        return Screen();
    }

    public static string Screen()
    {
        var c = Find<Controller>();
        if (c == null) return "menu | selected " + (Find<EventSystem>()?.currentSelectedGameObject?.name ?? "none");
        var h = Find<ButtonHandler>();
        var f = c.transform.TransformDirection(new Vector3(0, 0, 1));
        // Degrees from +z toward +x, wrapped into 0 to 360: forward (1,0,0) gives 90, and (-1,0,0)
        // gives -90 + 360 = 270.
        var heading = (MathF.Atan2(f.x, f.z) * 180 / Mathf.PI + 360) % 360;
        var shells = FindAll<ShellCollision>().ToList();
        // Reads the first active object with each tag; Child gives those objects a MeshRenderer,
        // and an unset material shows as none.
        var skin = string.Join("/", new[] { "Barrel", "Base", "Clip" }.Select(t => GameObject.FindGameObjectWithTag(t).GetComponent<MeshRenderer>().material?.name ?? "none"));
        var up = string.Join(",", h.buttons.Where(b => b.transform.position.y > 0).Select(b => b.name));
        var button = Find<Buttonmove>().transform.position;
        return $"{c.ammotext.text} | {(c.fire ? "firing" : "idle")} | heading {heading:0} | barrel {Find<Rotate>().speed:0.0} | flash {On(c.ps.isPlaying)} | smoke {On(c.smokeps.isPlaying)}"
            + $" | fire sound {On(c.audio.isPlaying)} | reload sound {On(c.reloadaudio.isPlaying)} | trigger {c.GetComponent<Animator>().lastTrigger ?? "none"} | vibrations {Handheld.vibrations}"
            + $" | shells {shells.Count} ({shells.Count(s => s.GetComponent<AudioSource>().isPlaying)} dropping) | skin {skin} | {up} up | smoke icon {On(h.smokeon.activeSelf)}"
            + $" | vibration icon {On(h.vibrateon.activeSelf)} | sounds icon {On(h.soundson.activeSelf)} | fire button {button.x:0},{button.y:0} | zoom {Find<Cursor>().cameraDistance:0.0}";
    }

    static string On(bool on) => on ? "on" : "off";
    public static T Find<T>() => FindAll<T>().FirstOrDefault();
    /// <summary>
    /// Takes each scene object's first component of type T, active or not; Find keeps the first or
    /// the default.
    /// </summary>
    public static IEnumerable<T> FindAll<T>() => Engine.objects.Select(g => g.GetComponent<T>()).Where(x => x != null);

    static void Menu()
    {
        var play = new GameObject("Play");
        play.AddComponent<PlayGame>();
        new GameObject("Levels").AddComponent<SceneOnClick>();
        new GameObject("Quit").AddComponent<QuitOnClick>();
        var events = new GameObject("EventSystem");
        var select = events.AddComponent<SelectOnInput>();
        select.events = events.AddComponent<EventSystem>();
        select.selected = play;
    }

    static void Gun()
    {
        // The prefab: out of the scene until Instantiate copies it.
        var shell = new GameObject("Shell");
        // The constructor adds every GameObject to Engine.objects; taking the template out keeps
        // it from Awake, from falling and from the shell count on the screen.
        Engine.objects.Remove(shell);
        shell.AddComponent<Rigidbody>();
        shell.AddComponent<AudioSource>();
        shell.AddComponent<ThrowSimulation>().firingAngle = 45;
        shell.AddComponent<ShellCollision>();

        var gun = new GameObject("Minigun") { tag = "Player" };
        gun.transform.position = new Vector3(0, 1, 0);
        // btnposition hangs under base, so it sits at world (0, 1.5, 1).
        Child(Child(gun, "base", new Vector3(0, 0, 0), "Base"), "btnposition", new Vector3(0, 0.5f, 1));
        Child(gun, "barrel", new Vector3(0, 0, 1), "Barrel").AddComponent<Rotate>();
        Child(gun, "clip", new Vector3(0, -0.3f, 0), "Clip");
        var c = gun.AddComponent<Controller>();
        // Offsets add to the gun's (0, 1, 0), putting the spawn point at world (0.3, 1.2, 0).
        c.spawnpoint = Child(gun, "spawnpoint", new Vector3(0.3f, 0.2f, 0)).transform;
        c.ps = Child(gun, "muzzleflash", new Vector3(0, 0, 2)).AddComponent<ParticleSystem>();
        c.smokeps = Child(gun, "smoke", new Vector3(0, 0, 2)).AddComponent<ParticleSystem>();
        gun.AddComponent<Animator>();
        // Both sources are on the gun, so GetComponent<AudioSource> there finds audio, the first
        // added.
        c.audio = gun.AddComponent<AudioSource>();
        c.reloadaudio = gun.AddComponent<AudioSource>();
        c.Shell = shell;
        c.ammotext = new GameObject("AmmoText").AddComponent<Text>();
        c.ammotext.text = "X 150";
        gun.AddComponent<RotateGun>().speed = 90;
        var h = gun.AddComponent<ButtonHandler>();
        // The index order steel, gold, camo is the number ChangeSkin takes; each name joins skin
        // and part, as camo barrel.
        h.select = new[] { "steel", "gold", "camo" }.Select(s => new SkinSelect { barrel = new Material(s + " barrel"), bases = new Material(s + " base"), clip = new Material(s + " clip") }).ToArray();
        // The buttons start at y 0, so none counts as raised on the screen until something moves
        // one.
        h.buttons = new[] { new GameObject("skin0"), new GameObject("skin1"), new GameObject("skin2") };
        h.smokeon = new GameObject("smokeon");
        h.smokeoff = new GameObject("smokeoff");
        h.vibrateon = new GameObject("vibrateon");
        h.vibrateoff = new GameObject("vibrateoff");
        h.soundson = new GameObject("soundson");
        h.soundsoff = new GameObject("soundsoff");
        gun.AddComponent<DeviceFlash>();

        new GameObject("FireButton").AddComponent<Buttonmove>();
        var spawner = new GameObject("ShellSpawner").AddComponent<ControllerShell>();
        spawner.Shell = shell;
        spawner.spawnpoint = c.spawnpoint;
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Cursor>();
        camera.transform.position = new Vector3(0, 2, -5);
        camera.transform.LookAt(gun.transform.position);
        new GameObject("target").transform.position = new Vector3(3, 0, 2);
        // Fall stops bodies at the height of the first active object tagged Ground, y 0 here.
        new GameObject("Ground") { tag = "Ground" };
        new GameObject("Back").AddComponent<SceneOnClick>();
    }

    /// <summary>
    /// The world position is the parent's plus the offset, not turned by the parent's rotation; the
    /// parent setter keeps it.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 at, string tag = null)
    {
        var g = new GameObject(name);
        if (tag != null)
        {
            g.tag = tag;
            g.AddComponent<MeshRenderer>();
        }
        g.transform.position = parent.transform.position + at;
        g.transform.parent = parent.transform;
        return g;
    }
}
