// Builds the game's two scenes as their Unity scenes would hold them, with blank placeholders for
// art and sound. Prefabs are inactive objects of the scene. Objects tagged "show" are the ones
// the host lists as seen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register hands the engine both builders in build order, so mainmenu is level 0 and Gameplay is
/// level 1 for Application.loadedLevel and LoadLevel. Each builder runs inside Engine.Load while
/// its loading flag is set. Activating objects therefore wakes no script until the whole scene
/// exists and the public fields the scripts use are filled; only then do the active roots wake.
/// Each builder empties and refills Buttons, so the host checks only the buttons of the current
/// scene.
/// </summary>
public static class Scenes
{
    /// <summary>The buttons whose state the scripts set, by the command that taps them.</summary>
    public static readonly Dictionary<string, GameObject> Buttons = new Dictionary<string, GameObject>();

    public static void Register() => Engine.Register(("mainmenu", MainMenu), ("Gameplay", Gameplay));

    /// <summary>
    /// Objects are active and tagged show by default, so View lists them once they and their
    /// parents are active. A null parent leaves a root object.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "show")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Names are numbered from 1 and every object starts inactive: Many("Bow", 5, panel) makes Bow1
    /// to Bow5, and each stays hidden until a script switches it on.
    /// </summary>
    static GameObject[] Many(string name, int count, GameObject parent) =>
        Enumerable.Range(1, count).Select(i => Make(name + i, parent, false)).ToArray();

    /// <summary>
    /// Registers the object under the command that taps it. A second button with the same command
    /// would replace the first in the table.
    /// </summary>
    static GameObject Button(string command, string name, GameObject parent, bool active = true)
    {
        var o = Make(name, parent, active);
        o.AddComponent<Button>();
        return Buttons[command] = o;
    }

    /// <summary>
    /// Labels are untagged, so they stay off the shown line, but View still prints the text of each
    /// active one.
    /// </summary>
    static Text Label(string name, GameObject parent) => Make(name, parent, true, "Untagged").AddComponent<Text>();

    static void MainMenu()
    {
        Buttons.Clear();
        var menu = Make("Menu", tag: "Untagged").AddComponent<GuiMAnager>();
        // The order of the panels fixes the indexes used below: 2 is LevelList, 3 is BowSelection
        // and 4 is Settings.
        menu.Panels = new[] { "Main", "ModeChoice", "LevelList", "BowSelection", "Settings", "QuitConfirm", "Loading" }
            .Select(name => Make(name, active: false)).ToArray();
        var bowPanel = menu.Panels[3];
        menu.ArrowBow = Many("Bow", 5, bowPanel);
        menu.Selectionbtn = new[] { Button("bowMove left", "Left", bowPanel), Button("bowMove right", "Right", bowPanel) };
        menu.weaponbtn = Button("bowselected", "Select", bowPanel);
        // Buy2 to Buy5 are tapped with unlocklocks 1 to 4, one for each bow after the first, and
        // they start hidden.
        menu.BuyBtn = Enumerable.Range(1, 4).Select(i => Button("unlocklocks " + i, "Buy" + (i + 1), bowPanel, false)).ToArray();
        menu.Camera = Make("Camera", tag: "Untagged");
        menu.DuckScore = Label("TotalScore", null);
        menu.LevelsPanels = Make("Levels", menu.Panels[2], tag: "Untagged");
        // Makes twenty level buttons, untagged so they aren't listed themselves, and locked at
        // first. Each holds a hidden child named like "Level3 open", tagged show; when that child
        // appears in the view, the level is open.
        for (int i = 1; i <= 20; i++)
        {
            var level = Button("levelload " + i, "Level" + i, menu.LevelsPanels);
            level.tag = "Untagged";
            level.GetComponent<Button>().interactable = false;
            Make("Level" + i + " open", level, false);
        }
        menu.SoundBtn = new[] { Button("sound Soundon", "SoundOn", menu.Panels[4]), Button("sound Soundoff", "SoundOff", menu.Panels[4]) };
        menu.NetworkError = Make("NetworkError", active: false);
    }

    static void Gameplay()
    {
        Buttons.Clear();
        var setup = Make("Setup", tag: "Untagged").AddComponent<Shashkay>();
        // The Scenery and Backdrop sets are inactive roots; a round shows one of each.
        setup.ShashkayGame = Many("Scenery", 7, null);
        setup.backgrounds = Many("Backdrop", 4, null);
        setup.instructions = Make("Instructions", active: false);
        setup.targetD = Label("Target", setup.instructions);
        setup.instructions2 = Make("EndlessInstructions", active: false);
        setup.slider = Make("DuckSlider", active: false);
        setup.duckslider = setup.slider.AddComponent<Slider>();
        setup.Duckgenerator = Make("DuckGenerator", active: false, tag: "Untagged");

        var generator = setup.Duckgenerator.AddComponent<DuckGenerator>();
        setup.Duckgenerator.AddComponent<AudioSource>();
        generator.duck = new AudioClip { name = "duck" };
        // Only StartPanel starts active. Index 3 is HUD, which holds the three score labels below.
        generator.Panels = new[] { "LevelComplete", "Failed", "Pause", "HUD", "StartPanel" }
            .Select(name => Make(name, active: name == "StartPanel")).ToArray();
        generator.DuckScore = Label("HighScore", generator.Panels[3]);
        generator.LevelsScore = Label("Score", generator.Panels[3]);
        generator.shoot = Label("Hunted", generator.Panels[3]);

        var shot = Make("ShotEffect", active: false);
        var feathers = Make("Feathers", active: false);
        // Each duck starts inactive with an Animator, a Collider and a DuckAI, and scores 100. All
        // ducks share the one shot effect object and the one feather effect object, which a hit
        // clones.
        GameObject Duck(string name, string tag, string lane)
        {
            var duck = Make(name, active: false, tag: tag);
            duck.AddComponent<Animator>();
            duck.AddComponent<Collider>();
            var ai = duck.AddComponent<DuckAI>();
            ai.score = 100;
            ai.duckpos = lane;
            ai.duckshoted = shot;
            ai.feathereffect = feathers;
            return duck;
        }
        // The lane whose flag sends a duck back to each point.
        string[] lanes = { "pos4", "pos3", "pos5", "pos1", "pos2" };
        // Point p sits at x = 10p, y = 20, so a duck sent from Point2 is at x 20. The point's
        // transform and its three ducks go into the DuckGenerator public fields Pointp and
        // PointpDucks, which are found by name.
        for (int p = 1; p <= 5; p++)
        {
            var point = Make("Point" + p, tag: "Untagged");
            point.transform.position = new Vector3(10 * p, 20);
            typeof(DuckGenerator).GetField("Point" + p).SetValue(generator, point.transform);
            typeof(DuckGenerator).GetField("Point" + p + "Ducks").SetValue(generator,
                Enumerable.Range(1, 3).Select(i => Duck("Point" + p + "Duck" + i, "duck", lanes[p - 1])).ToArray());
        }
        // Red and gold ducks have no lane, so View shows theirs as none.
        generator.Lduck = Enumerable.Range(1, 5).Select(i => Duck("RedDuck" + i, "red", "")).ToArray();
        generator.Gduck = Enumerable.Range(1, 5).Select(i => Duck("GoldDuck" + i, "gold", "")).ToArray();

        generator.BOW = Make("BOW", active: false, tag: "Untagged");
        var bow = generator.BOW.AddComponent<bowAndArrow>();
        bow.bows = Many("GameBow", 5, generator.BOW);
        // The arrow prefab is an inactive scene object tagged arrow. Instantiate makes active
        // copies of it, and its ArrowHead child is copied with it.
        bow.arrowPrefab = Make("Arrow", active: false, tag: "arrow");
        var arrow = bow.arrowPrefab.AddComponent<rotateArrow>();
        bow.arrowPrefab.AddComponent<Rigidbody>();
        bow.arrowPrefab.AddComponent<Renderer>();
        bow.arrowPrefab.AddComponent<AudioSource>();
        bow.arrowPrefab.AddComponent<Collider>();
        arrow.arrowHead = Make("ArrowHead", bow.arrowPrefab, tag: "Untagged");
        arrow.targetHit = new AudioClip { name = "arrow hit" };

        // Cube carries no behaviour, so a shot at it only tells the arrow, which makes it a target
        // for misses. The wall tagged Finish is what escape makes a duck touch.
        Make("Cube", tag: "Untagged").AddComponent<Collider>();
        Make("Wall", tag: "Finish").AddComponent<Collider>();
    }
}
