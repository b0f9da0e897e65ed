/*
 * Drives the example's menu and gun scenes through Program.Do, one typed line at a time, and
 * checks the screen text and component state that follow. Engine state, input, counters and
 * PlayerPrefs are static, so tests run one at a time and each starts by resetting them and loading
 * the menu. Most tests first call OnMouseDown, which the first test shows reaches the gun scene,
 * then read numbers back from the screen with Num or inspect components found with Program.Find.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the player does, then the rules they rest on, through the example's scenes.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with a reset engine, a new
    /// empty prefs file and the menu scene.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        Program.Start();
    }

    static string Do(string line) => Program.Do(line);
    /// <summary>
    /// Reads the number after a label and a space: from X 140 | firing with label X it gives 140;
    /// no match makes float.Parse throw.
    /// </summary>
    static float Num(string screen, string label) => float.Parse(Regex.Match(screen, label + @" (-?[\d.]+)").Groups[1].Value);
    static ShellCollision[] Shells() => Program.FindAll<ShellCollision>().ToArray();

    /// <summary>
    /// Fires for at most ten 0.02 s frames until the first shell appears, then stops; Shells()[0]
    /// throws if none came.
    /// </summary>
    static ShellCollision OneShell()
    {
        Do("Fire");
        for (var frames = 0; frames < 10 && Shells().Length == 0; frames++) Do("wait 0.02");
        Do("Stopfire");
        return Shells()[0];
    }

    [Fact]
    public void PlayLoadsTheGunScene() => Assert.StartsWith("X 150 | idle", Do("OnMouseDown"));

    [Fact]
    public void ButtonsLoadScenesByIndex()
    {
        // X 150, with its space, is the text the Gun builder sets, so this shows a freshly built
        // scene.
        Assert.StartsWith("X 150", Do("LoadByIndex 1"));
        Assert.StartsWith("menu", Do("LoadByIndex 0"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Do("Quit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void MenuSelectsOnceUntilDisabled()
    {
        Assert.Equal("menu | selected none", Do("wait 0.1"));
        // Do never clears axes, so Vertical stays at 1 for the rest of this test; the second none
        // shows a held axis does not select again until the EventSystem object is disabled.
        Assert.Equal("menu | selected Play", Do("axis Vertical 1"));
        var events = Program.Find<EventSystem>();
        events.SetSelectedGameObject(null);
        Assert.Equal("menu | selected none", Do("wait 0.1"));
        events.gameObject.SetActive(false);
        events.gameObject.SetActive(true);
        Assert.Equal("menu | selected Play", Do("wait 0.1"));
    }

    [Fact]
    public void FireShootsAndCountsDown()
    {
        Do("OnMouseDown");
        var screen = Do("Fire");
        foreach (var shown in new[] { "firing", "flash on", "smoke off", "fire sound on", "trigger Shoot", "vibrations 0" }) Assert.Contains(shown, screen);
        // wait 1 is 50 frames; the range allows one round either side of 140.
        Assert.InRange(Num(Do("wait 1"), "X"), 139, 141);
        Assert.Equal(1, Program.Find<Controller>().audio.time, 2);
        Do("Stopfire");
        Do("VibrationEffect");
        Assert.Contains("vibrations 2", Do("Fire"));
    }

    [Fact]
    public void FiringThrowsShells()
    {
        Do("OnMouseDown");
        Do("Fire");
        Assert.InRange(Num(Do("wait 0.5"), "shells"), 4, 5);
    }

    [Fact]
    public void StopfireSmokesOnlyWithThePref()
    {
        Do("OnMouseDown");
        Do("Fire");
        var screen = Do("Stopfire");
        foreach (var shown in new[] { "idle", "flash off", "smoke off", "fire sound off" }) Assert.Contains(shown, screen);
        Do("SmokeEffect");
        Do("Fire");
        Assert.Contains("smoke on", Do("Stopfire"));
    }

    [Fact]
    public void EmptyMagazineStopsAndRefills()
    {
        Do("OnMouseDown");
        Do("Fire");
        // wait 20 is 1000 frames; after the refill the text reads X150, without the space of the
        // builder's X 150.
        Assert.StartsWith("X150 | idle", Do("wait 20"));
        Assert.Contains("trigger DoReload", Do("wait 0.1"));
    }

    [Fact]
    public void FireIsIgnoredOnAnEmptyMagazine()
    {
        Do("OnMouseDown");
        Program.Find<Controller>().ammocount = 0;
        Assert.Contains("idle | heading 0 | barrel 0.0 | flash off | smoke off | fire sound off | reload sound off | trigger none", Do("Fire"));
    }

    [Fact]
    public void RKeyReloads()
    {
        Do("OnMouseDown");
        Do("Fire");
        Do("wait 0.5");
        Assert.Contains("X150 | firing | heading 0 | barrel 2.0 | flash on | smoke off | fire sound off | reload sound on | trigger DoReload", Do("key R"));
    }

    [Fact]
    public void NextAndPreviousTurnInSteps()
    {
        Do("OnMouseDown");
        Assert.Contains("heading 45", Do("Next"));
        Do("Previous");
        // Two Previous steps back from 45 reach -45, which Screen wraps to 315.
        Assert.Contains("heading 315", Do("Previous"));
    }

    [Fact]
    public void HeldSidesTurnAtSpeed()
    {
        Do("OnMouseDown");
        Do("RightDown");
        Do("wait 1");
        Do("RightUp");
        Assert.Contains("heading 92", Do("wait 1"));
        Do("LeftDown");
        Do("wait 1");
        Assert.Contains("heading 0", Do("LeftUp"));
    }

    [Fact]
    public void BarrelSpinsAndSlowsDown()
    {
        Do("OnMouseDown");
        Do("Fire");
        var up = GameObject.FindGameObjectWithTag("Barrel").transform.TransformDirection(Vector3.up);
        Assert.Equal(1, Math.Abs(up.x), 3);
        Do("Stopfire");
        Assert.Contains("barrel 1.0", Do("wait 1"));
        Assert.Contains("barrel 0.0", Do("wait 1"));
    }

    [Fact]
    public void SkinsChangeMaterialsAndRaiseTheirButton()
    {
        Assert.Contains("skin none/none/none | skin0 up", Do("OnMouseDown"));
        Assert.Contains("skin camo barrel/camo base/camo clip | skin2 up", Do("ChangeSkin 2"));
    }

    [Fact]
    public void ChoosingTheRaisedSkinKeepsItsButtonUp()
    {
        Do("OnMouseDown");
        Do("ChangeSkin 0");
        // Only the chosen button rises, to y 15; the others stay at 0.
        Assert.Equal(new float[] { 15, 0, 0 }, Program.Find<ButtonHandler>().buttons.Select(b => b.transform.position.y));
    }

    [Fact]
    public void SettingsToggleIconsAndPrefs()
    {
        Do("OnMouseDown");
        foreach (var (call, icon, pref) in new[] { ("SmokeEffect", "smoke", "issmoke"), ("VibrationEffect", "vibration", "isvibrate"), ("SoundEffect", "sounds", "issounds") })
        {
            Assert.Contains(icon + " icon on", Do(call));
            Assert.Equal(1, PlayerPrefs.GetInt(pref));
            Assert.Contains(icon + " icon off", Do(call));
            Assert.Equal(0, PlayerPrefs.GetInt(pref));
        }
    }

    [Fact]
    public void SettingsSurviveSceneAndRestart()
    {
        Do("OnMouseDown");
        Do("SoundEffect");
        Do("LoadByIndex 0");
        Assert.Contains("sounds icon on", Do("LoadByIndex 1"));
        var prefs = PlayerPrefs.path;
        Engine.Reset();
        // Reset moved prefs to a new temporary file; setting the old path back makes the next read
        // load that file again, as after a restart.
        PlayerPrefs.path = prefs;
        Program.Start();
        Assert.Contains("smoke icon off | vibration icon off | sounds icon on", Do("OnMouseDown"));
    }

    [Fact]
    public void UnknownPrefValueLeavesIcons()
    {
        // 5 is neither on nor off, so both smoke icons stay active.
        PlayerPrefs.SetInt("issmoke", 5);
        Do("OnMouseDown");
        var handler = Program.Find<ButtonHandler>();
        Assert.True(handler.smokeon.activeSelf && handler.smokeoff.activeSelf);
    }

    [Fact]
    public void ShellsFlyAtTheTargetAndVanish()
    {
        Do("OnMouseDown");
        var spawn = Program.Find<Controller>().spawnpoint.position;
        var shell = OneShell();
        // Fall adds one step of gravity to the velocity before moving, so subtracting that step
        // gives the launch velocity when a single Fall step has run.
        var launch = shell.GetComponent<Rigidbody>().velocity - Physics.gravity * Program.Step;
        var toTarget = GameObject.Find("target").transform.position - spawn;
        var distance = Vector3.Distance(toTarget, new Vector3());
        // A 45 degree throw over distance d needs speed sqrt(d g): spawn (0.3, 1.2, 0) to target
        // (3, 0, 2) gives d = sqrt(12.73) ≈ 3.57, so speed ≈ sqrt(35.0) ≈ 5.92.
        Assert.Equal(MathF.Sqrt(distance * 9.81f), Vector3.Distance(launch, new Vector3()), 3);
        var cos = (launch.x * toTarget.x + launch.y * toTarget.y + launch.z * toTarget.z) / distance / MathF.Sqrt(distance * 9.81f);
        // The cosine between the launch and the straight line to the target must equal cos 45°.
        Assert.Equal(MathF.Cos(MathF.PI / 4), cos, 3);
        // wait 5.1 is 255 frames, by which time every shell must be gone.
        Assert.Contains("shells 0", Do("wait 5.1"));
    }

    [Fact]
    public void LandingShellsSoundWithSoundsOn()
    {
        Do("OnMouseDown");
        Do("SoundEffect");
        var shell = OneShell();
        Assert.Contains("shells 1 (1 dropping)", Do("wait 1"));
        Assert.False(shell.isground);
        Assert.Contains("(0 dropping)", Do("UnGrounded"));
        Assert.Contains("(1 dropping)", Do("Grounded"));
    }

    [Fact]
    public void LandingShellsAreSilentWithSoundsOff()
    {
        Do("OnMouseDown");
        OneShell();
        Assert.Contains("shells 1 (0 dropping)", Do("wait 1"));
        Assert.Contains("(0 dropping)", Do("Grounded"));
    }

    [Fact]
    public void HeldScreenThrowsShells()
    {
        Do("OnMouseDown");
        Do("mouse down");
        var held = Num(Do("wait 0.5"), "shells");
        Assert.InRange(held, 4, 5);
        Do("mouse up");
        // Releasing the mouse stops new shells, so the count holds through the next half second.
        Assert.Equal(held, Num(Do("wait 0.5"), "shells"));
    }

    [Fact]
    public void FireButtonFollowsTheGun()
    {
        Do("OnMouseDown");
        Do("Next");
        var expected = Camera.main.WorldToScreenPoint(GameObject.Find("btnposition").transform.position);
        // After the turn, the fire button must sit on the camera's projection of btnposition.
        Assert.Equal(0, Vector3.Distance(expected, Program.Find<Buttonmove>().transform.position), 3);
    }

    [Fact]
    public void ScrollZooms()
    {
        Do("OnMouseDown");
        Assert.Contains("zoom 11.0", Do("axis Mouse ScrollWheel 2"));
    }

    [Fact]
    public void ZoomIsHeldBetweenFiveAndTwenty()
    {
        Do("OnMouseDown");
        // Scrolling far past either end shows the zoom clamped to 20 and 5.
        Assert.Contains("zoom 20.0", Do("axis Mouse ScrollWheel 100"));
        Assert.Contains("zoom 5.0", Do("axis Mouse ScrollWheel -100"));
    }
}
