/*
 * Builds the game's scene in code: prefabs under an inactive holder, a Game with one tileset and
 * three world configurations, and UI panels for creation, warp, drones and the console, wired to
 * their controllers. All of it is made under an inactive Scene root, so nothing under it wakes
 * before every reference is set; activating the root last wakes it all. Layout strings become
 * textures whose colour channels carry tile, decoration and rotation.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's Unity scene holds, then activates it. Art is blank placeholders:
/// plain objects with the game's components.
/// </summary>
public static class Scene
{
    // '#' wall, '.' floor, 'S' spawn tile; on floor: 'B' battery, 'C' crate, 'R' rock, 'W' warp.
    // The top row is the far side (+z); a drone starts facing it.
    static readonly string[] baseLayout = { "#######", "#..W..#", "#.....#", "#B.R.C#", "#.....#", "#SSS..#", "#######" };
    static readonly string[] ridgeLayout = { "######", "#.W..#", "#....#", "######" };
    static readonly string[] coreLayout = { "#####", "#...#", "#.W.#", "#####" };
    /// <summary>
    /// A character's index here is its decoration number in Layout: 'B' 1 to 'W' 4; '.', '#' or 'S'
    /// give -1, turned into 0, no decoration. The order must match the tileset's decoration array.
    /// </summary>
    const string decorations = "-BCRW";

    public static void Build()
    {
        Engine.NewScene();
        // Statics outlive a scene; tests build many.
        World.onWorldChange = null;
        World.currentWorldIndex = -1;

        // Prefabs are assets: kept under an object that is never active.
        Transform prefabs = Make("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        GameObject scene = Make("Scene", null);
        scene.SetActive(false);

        Interactible battery = Make("Battery", prefabs).AddComponent<Interactible>();
        // cableUser makes it a socket for Drain and Deposit; it starts with 50 kJ.
        battery.cableUser = true;
        battery.joules = 50;
        Interactible crate = Make("Crate", prefabs).AddComponent<Interactible>();
        crate.pickupable = true;
        Interactible rock = Make("Rock", prefabs).AddComponent<Interactible>();
        // Crush puts a copy of this Rubble prefab where the rock stood.
        rock.crushedPrefab = Make("Rubble", prefabs);
        rock.crushedPrefab.AddComponent<Interactible>();
        GameObject warp = Make("Warp", prefabs);
        warp.AddComponent<Warp>();
        warp.AddComponent<GentleSpin>();

        GameObject drone = Make("Drone", prefabs);
        drone.AddComponent<DroneController>();
        Make("Camera", drone.transform).AddComponent<Camera>();
        // The light starts off, so the first LightToggle switches it on.
        Make("Light", drone.transform).AddComponent<Light>().enabled = false;
        Make("Tank", drone.transform).AddComponent<EnergyTankController>();

        Game game = Make("Game", scene.transform).AddComponent<Game>();
        // Decoration 0 is null, no decoration; the rest follow the order of decorations.
        game.tilesets = new[] { new Tileset {
            tiles = new[] { Make("Floor", prefabs) },
            decoration = new[] { null, battery.gameObject, crate.gameObject, rock.gameObject, warp },
            background = new[] { Make("Backdrop", prefabs) } } };
        // Array order gives world indexes 0 Base, 1 Ridge, 2 Core. HyperJump charges 10 kJ per
        // step of distanceFromCore: Base (3) to Ridge (5) costs 20 kJ, Ridge to Core (0) 50 kJ.
        game.configurations = new[] {
            new WorldGenConfig { name = "Base", distanceFromCore = 3, layout = Layout(baseLayout), hasSun = true, miscElements = new[] { Make("Sun", prefabs) } },
            new WorldGenConfig { name = "Ridge", distanceFromCore = 5, layout = Layout(ridgeLayout), miscElements = new GameObject[0] },
            new WorldGenConfig { name = "Core", distanceFromCore = 0, layout = Layout(coreLayout), miscElements = new GameObject[0] } };
        int width = baseLayout[0].Length;
        // Tile i is y * width + x, with y counted from the bottom row as in Layout: the 'S' row,
        // sixth from the top, has y = 1, so tiles 8, 9 and 10. Every row must be as wide as the
        // first.
        game.validDroneSpawnTiles = Enumerable.Range(0, baseLayout.Length * width)
            .Where(i => baseLayout[baseLayout.Length - 1 - i / width][i % width] == 'S').ToArray();
        game.dronePrefab = drone;
        game.gridPrefab = Make("Grid", prefabs);
        game.mainCamera = Make("Main Camera", scene.transform);
        game.mainCamera.AddComponent<Camera>();

        GameObject ui = UI("UI", scene.transform);
        OutputController output = ui.AddComponent<OutputController>();
        output.maxLines = 30;
        output.backupField = AddLabel(ui.transform, "Backup", "");
        output.backupField.enabled = false;

        GameObject creation = UI("Creation", ui.transform);
        DroneCreationController creator = creation.AddComponent<DroneCreationController>();
        creator.cameraGroup = creation.AddComponent<ToggleGroup>();
        creator.cpuGroup = creation.AddComponent<ToggleGroup>();
        creator.toolGroup = creation.AddComponent<ToggleGroup>();
        // Toggle i stands for the enum's i-th name, names coming in value order.
        creator.camToggles = AddToggles(typeof(CameraClass), creation.transform, creator.cameraGroup);
        creator.cpuToggles = AddToggles(typeof(CPUClass), creation.transform, creator.cpuGroup);
        creator.toolToggles = AddToggles(typeof(Tool), creation.transform, creator.toolGroup);
        creator.capacitySlider = AddSlider(creation.transform, "Capacity", 10, 500, 100);
        creator.fillSlider = AddSlider(creation.transform, "Fill", 0, 100, 50);
        creator.capacityText = AddLabel(creation.transform, "Capacity label", "");
        creator.fillText = AddLabel(creation.transform, "Fill label", "");
        creator.createButtonText = AddButton(creation.transform, "Create", creator.Create);

        GameObject worldEntry = UI("World entry", prefabs);
        WorldSelectionController worldSelection = worldEntry.AddComponent<WorldSelectionController>();
        worldSelection.worldName = AddLabel(worldEntry.transform, "Name", "");
        worldSelection.cost = AddLabel(worldEntry.transform, "Cost", "");
        // The listener is set on the prefab; Instantiate maps a listener's target to its copy, so
        // each entry calls its own controller's OnClick.
        worldEntry.AddComponent<Button>().onClick.AddListener(worldSelection.OnClick);
        GameObject warpPanel = UI("Warp", ui.transform);
        warpPanel.AddComponent<WorldSelectionListController>().prefab = worldEntry;

        GameObject droneEntry = UI("Drone entry", prefabs);
        droneEntry.AddComponent<Button>().onClick.AddListener(droneEntry.AddComponent<DroneSelectionController>().OnClick);
        // This Text sits on the entry itself; GetComponentInChildren searches the object's own
        // components first, so Program's label matching finds it.
        droneEntry.AddComponent<Text>();
        GameObject droneList = UI("Drones", ui.transform);
        droneList.AddComponent<DroneSelectionListController>().prefab = droneEntry;

        GameObject console = UI("Console", ui.transform);
        output.textField = AddLabel(console.transform, "Output", "");
        ParseInput parser = UI("Input", console.transform).AddComponent<ParseInput>();
        parser.outputField = output.textField;
        parser.inputField = parser.gameObject.AddComponent<InputField>();
        // AddButton returns the label, whose parent is the button object the control view shows
        // and hides.
        GameObject newDrone = AddButton(ui.transform, "New Drone", game.NewDroneMode).transform.parent.gameObject;

        // ToggleUI shows the objects of the starting view.
        ToggleUI views = ui.AddComponent<ToggleUI>();
        views.toDisplayOnCreation = new[] { creation, droneList };
        views.toDisplayOnWarp = new[] { warpPanel, droneList };
        views.toDisplayOnControl = new[] { console, droneList, newDrone };
        // All five listed objects start inactive, the drone list included, though it belongs to
        // every view.
        foreach (GameObject go in views.toDisplayOnControl.Append(creation).Append(warpPanel))
            go.SetActive(false);

        scene.SetActive(true);
    }

    /// <summary>
    /// A layout image: red picks the tile (none: a wall), green the decoration, blue its rotation.
    /// </summary>
    static Texture2D Layout(string[] rows)
    {
        int width = rows[0].Length, height = rows.Length;
        Color[] pixels = new Color[width * height];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                // Pixel row y reads string height - 1 - y, so the last string lies at z = 0 and
                // the first is the far side.
                char c = rows[height - 1 - y][x];
                // '#' gives red 1, every other character red 0; green is the decoration number
                // times 20/256; blue cycles 0, 0.25, 0.5, 0.75 with x + y. The base's 'W' at x =
                // 3, y = 5 gives (0, 80/256, 0).
                pixels[y * width + x] = new Color(c == '#' ? 1 : 0, Math.Max(0, decorations.IndexOf(c)) * 20 / 256f, (x + y) % 4 / 4f);
            }
        Texture2D layout = new Texture2D(width, height);
        layout.SetPixels(pixels);
        return layout;
    }

    static GameObject Make(string name, Transform parent, bool ui = false)
    {
        GameObject go = new GameObject(name);
        if (ui)
            go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        return go;
    }

    static GameObject UI(string name, Transform parent)
    {
        return Make(name, parent, true);
    }

    static Text AddLabel(Transform parent, string name, string text)
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Returns the button's label.</summary>
    static Text AddButton(Transform parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Button>().onClick.AddListener(onClick);
        // The label child's text is the button's name, so "/New" in Program matches New Drone by
        // either.
        return AddLabel(go.transform, "Label", name);
    }

    static Slider AddSlider(Transform parent, string name, float min, float max, float value)
    {
        Slider slider = UI(name, parent).AddComponent<Slider>();
        // Range before value: Unity's Slider clamps value to its range, and the default 0 to 1
        // would turn 100 into 1.
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    /// <summary>One toggle for each value of the enum, in its order, labelled with its name; the first is on.</summary>
    static Toggle[] AddToggles(Type options, Transform parent, ToggleGroup group)
    {
        return Enum.GetNames(options).Select((option, i) =>
        {
            Toggle toggle = UI(option, parent).AddComponent<Toggle>();
            AddLabel(toggle.transform, "Label", option);
            toggle.group = group;
            toggle.isOn = i == 0;
            return toggle;
        }).ToArray();
    }
}
