/*
 * Builds a grid level from a layout texture and keeps per-tile flags for walls, holes, drones and
 * warps. Create places each world 100 units apart along x by configuration index, sets its
 * configuration and runs Init, which sizes the flag and interactable arrays from the layout. Gen
 * must come after Init, since it writes into those arrays. Positions map to flat indices as row
 * times width plus column, and the static current-world index raises onWorldChange when it
 * changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class World : MonoBehaviour {
    /// <summary>
    /// Flags combine, so one tile can be both Wall and Warp.
    /// </summary>
    [System.Flags]
    public enum BlockMask {
        None = 0,
        Wall = 1,
        Hole = 2,
        Drone = 4,
        Warp = 8,

        /// <summary>
        /// Walls, holes and drones all block; warps do not.
        /// </summary>
        Impassable = Wall | Drone | Hole,
        /// <summary>
        /// Differs from Impassable only by leaving out Hole.
        /// </summary>
        ImpassableWithClaw = Wall | Drone,
        CannotDrop = Wall | Hole | Drone | Warp,
    }


    [System.NonSerialized, Header("Generation")]
    public WorldGenConfig configuration;
    public int configurationIndex;
    /// <summary>
    /// Starts at -1, so the first valid assignment counts as a change and reports prev as -1.
    /// </summary>
    static int _currentWorldIndex = -1;
    public static OnWorldChangeDelegate onWorldChange;
    public int distanceFromCore;

    [Header("Debug")]
    public BlockMask[] blocked;
    public Interactible[] interactableMap;
    public HashSet<int> warpTiles;
    public HashSet<int> emptyTiles;

    public delegate void OnWorldChangeDelegate(int prev, int current);

    /// <summary>
    /// Works only after currentWorldIndex holds an index inside Game.instance.worlds.
    /// </summary>
    public static World currentInstance => Game.instance.worlds[currentWorldIndex].world;

    public static int currentWorldIndex {
        get => _currentWorldIndex;
        set {
            if (value == _currentWorldIndex) return;

            var prev = _currentWorldIndex;
            _currentWorldIndex = value;

            if (onWorldChange != null) {
                onWorldChange(prev, value);
            }
        }
    }

    public int width { get; private set; }
    public int height { get; private set; }
    public int indexCount { get; private set; }

    /// <summary>
    /// Gives one slot per layout pixel; a 10 by 8 layout gives indexCount 80.
    /// </summary>
    void Init() {
        distanceFromCore = configuration.distanceFromCore;
        width = configuration.layout.width;
        height = configuration.layout.height;
        indexCount = width * height;

        blocked = new BlockMask[width * height];
        interactableMap = new Interactible[width * height];
        warpTiles = new HashSet<int>();
        emptyTiles = new HashSet<int>();
    }

    public void AddWarp(Vector3 pos) {
        int index = GetIndex(pos);
        // The OR keeps bits already set, such as Wall from Gen, and the set ignores a repeated
        // warp.
        blocked[index] |= BlockMask.Warp;
        warpTiles.Add(index);
    }


    public void AddPrefab(GameObject prefab, Vector3 pos, Quaternion rotation) {
        Instantiate(prefab, pos, rotation);
    }

    public void RemoveObject(GameObject o) {
        Destroy(o);
    }

    public static World Create(int configIndex) {
        var worldConfig = Game.instance.configurations[configIndex];
        var go = new GameObject(worldConfig.name);
        // The 100-per-world x offset is what GetWorldIndex and GetIndex use to tell worlds apart;
        // config 2 starts at x 200.
        go.transform.position = new Vector3(configIndex * 100, 0, 0);

        var world = go.AddComponent<World>();
        world.configurationIndex = configIndex;
        world.configuration = worldConfig;
        world.Init();
        return world;
    }

    public void Gen() {
        Color[] pixels = configuration.layout.GetPixels();
        Tileset tileset = Game.instance.tilesets[configuration.tilesetIndex];

        for (int i = 0; i < pixels.Length; i++) {
            // Pixels are read row by row, so with width 10 pixel 23 lands at column 3, row 2, the
            // same index that blocked uses.
            int x = i % width;
            int y = i / width;

            Color c = pixels[i];

            // Map pixels 0-256 to 0-12
            int type = Mathf.FloorToInt(c.r * 256) / 20;
            int decoration = Mathf.FloorToInt(c.g * 256) / 20;
            // Blue spans a full turn: 0.5 gives 180 degrees about y.
            int rot = Mathf.FloorToInt(c.b * 360);

            if (type < tileset.tiles.Count() && tileset.tiles[type] != null) {
                var prefab = tileset.tiles[type];
                var o = Instantiate(prefab);
                o.transform.SetParent(transform);
                o.transform.localPosition = new Vector3(x, 0, y);

                var g = Instantiate(Game.instance.gridPrefab);
                g.transform.SetParent(transform);
                g.transform.localPosition = new Vector3(x, 0, y);
            }
            else {
                // A tile type with no prefab, out of range or null, becomes a wall.
                blocked[i] |= BlockMask.Wall;
            }

            // Decorations do not depend on the tile branch, so they also appear on walls.
            if (decoration < tileset.decoration.Count() && tileset.decoration[decoration] != null) {
                var prefab = tileset.decoration[decoration];
                var o = Instantiate(prefab);
                o.transform.SetParent(transform);
                o.transform.localPosition = new Vector3(x, 0, y);
                o.transform.localRotation = Quaternion.Euler(0, rot, 0);
                o.name = prefab.name;
            }
        }
        foreach (var e in tileset.background) {
            var o = Instantiate(e);
            o.transform.SetParent(transform);
            o.transform.localPosition = Vector3.zero;
        }
        foreach (var e in configuration.miscElements) {
            var o = Instantiate(e);
            o.transform.SetParent(transform);
            o.transform.localPosition = Vector3.zero;
        }
    }

    public int GetIndex(Vector3 pos) {
        return GetIndex(
            Mathf.RoundToInt(pos.x),
            Mathf.RoundToInt(pos.z)
        );
    }

    /// <summary>
    /// For x 205, y 3 in a world of width 10, x becomes 5 and the index is 35.
    /// </summary>
    public int GetIndex(int x, int y) {
        y %= 100; // The same X is re-used in different worlds
        x %= 100;

        return y * width + x;
    }

    /// <summary>
    /// Reverses GetIndex within one world: index 35 with width 10 gives (5, 0, 3).
    /// </summary>
    public Vector3 GetLocalPosition(int index) {
        int x = index % width;
        int y = index / width;

        return new Vector3(x, 0, y);
    }


    public Vector3 GetWorldPos() {
        return transform.position;
    }

    /// <summary>
    /// Adds the transform offset, so the result carries the world's 100-unit x shift.
    /// </summary>
    public Vector3 GetPosition(int index) {
        return GetLocalPosition(index) + GetWorldPos();
    }

    public bool IsValid(Vector3 pos) {
        return IsValid(
            Mathf.RoundToInt(pos.x),
            Mathf.RoundToInt(pos.z)
        );
    }

    public bool IsValid(int x, int y) {
        // The same X is re-used in different worlds
        x -= 100 * configurationIndex;

        // Empty tiles are rejected before the bounds test.
        if (emptyTiles.Contains(GetIndex(x, y))) return false;

        return x >= 0
            && y >= 0
            && x < width
            && y < height;
    }

    public bool IsValid(int index) {
        return index >= 0 && index < width * height;
    }

    public static int GetWorldIndex(Vector3 pos) {
        return GetWorldIndex(
            Mathf.RoundToInt(pos.x),
            Mathf.RoundToInt(pos.z)
        );
    }

    /// <summary>
    /// Only x is used: x 205 gives world 2.
    /// </summary>
    public static int GetWorldIndex(int x, int y) {
        return x / 100;
    }

    /// <summary>
    /// Tests only the Drone bit, so walls or holes on the tile do not count.
    /// </summary>
    public bool IsOccupied(int index) {
        return (blocked[index] & BlockMask.Drone) != 0;
    }
}
