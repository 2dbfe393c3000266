/*
 * Holds the central game state in a static instance. It pairs each world configuration with a
 * World that is generated lazily, keeps the registered drones, and pauses time outside drone
 * control. Every frame it rebuilds each world's drone-blocking flags. Worlds are created on first
 * request through GetWorld and shown or hidden when World raises onWorldChange. Selecting a drone
 * switches to the control view and moves the main camera onto that drone.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
    public static Game instance;

    public Tileset[] tilesets;
    public WorldGenConfig[] configurations;

    public int droneSpawnWorldIndex;
    public int[] validDroneSpawnTiles;

    public GameObject dronePrefab;
    public List<DroneController> drones;

    public WorldConfigPair[] worlds;
    public GameView currentView;

    public GameObject mainCamera, gridPrefab;

    void Awake()
    {
        // Other scripts reach this object through Game.instance, so it is set before anything else
        // in Awake.
        instance = this;

        drones = new List<DroneController>();
        worlds = new WorldConfigPair[configurations.Length];
        for (int i = 0; i < configurations.Length; i++)
            worlds[i].config = configurations[i];

        World.onWorldChange += OnWorldSelect;
    }

    void Update()
    {
        // Time runs only in the drone control view; every other view pauses the game by setting
        // the time scale to zero.
        if (currentView == GameView.DroneControl)
            Time.timeScale = 1;
        else
            Time.timeScale = 0;

        // CLEAR TEMP BLOCKERS
        foreach (WorldConfigPair pair in worlds)
        {
            if (pair.world == null)
                continue;

            // All Drone flags are cleared before the drones mark their tiles again, so a tile a
            // drone has left is free again this frame.
            for (int i = 0; i < pair.world.indexCount; i++)
                pair.world.blocked[i] &= ~World.BlockMask.Drone;
        }
        HashSet<int> indices = new HashSet<int>();
        foreach (DroneController drone in drones)
        {
            World w = drone.world;
            indices.Clear();
            Vector3 pos = drone.transform.position;
            // A drone marks the tiles at the floor and ceiling of its x and z, up to four in all.
            // The set drops repeats, so position (3, 5.4) marks only tiles (3, 5) and (3, 6).
            indices.Add(w.GetIndex(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.z)));
            indices.Add(w.GetIndex(Mathf.CeilToInt(pos.x), Mathf.FloorToInt(pos.z)));
            indices.Add(w.GetIndex(Mathf.FloorToInt(pos.x), Mathf.CeilToInt(pos.z)));
            indices.Add(w.GetIndex(Mathf.CeilToInt(pos.x), Mathf.CeilToInt(pos.z)));
            foreach (int i in indices)
            {
                if (w.IsValid(i))
                    w.blocked[i] |= World.BlockMask.Drone;
            }
        }

    }

    public void OnDroneSelect(DroneController prevDrone, DroneController currentDrone)
    {
        currentView = GameView.DroneControl;

        int worldIndex = World.GetWorldIndex(currentDrone.transform.position);

        World.currentWorldIndex = worldIndex;

        // The Single camera class views through the drone's own camera; every other class uses the
        // main camera.
        mainCamera.GetComponent<Camera>().enabled = currentDrone.camClass != CameraClass.Single;
        currentDrone.GetComponentInChildren<Camera>().enabled = currentDrone.camClass == CameraClass.Single;

        mainCamera.transform.SetParent(currentDrone.transform);
        mainCamera.transform.localPosition = new Vector3(-World.currentInstance.height / 2, 14, -World.currentInstance.height);
    }

    public World GetDronePlacementWorld()
    {
        return GetWorld(droneSpawnWorldIndex);
    }

    public int GetDronePlacementTile()
    {
        World w = GetDronePlacementWorld();
        foreach (int i in validDroneSpawnTiles)
        {
            // Returns the first listed spawn tile that no drone occupies, or -1 when every listed
            // tile is occupied.
            if ((w.blocked[i] & World.BlockMask.Drone) == 0)
                return i;
        }
        return -1;
    }

    public void RegisterDrone(DroneController newDrone)
    {
        drones.Add(newDrone);
    }

    public void OnWorldSelect(int previous, int current)
    {
        // A negative or out-of-range previous index skips the deactivation step.
        if (previous >= 0 && worlds.Length > previous)
        {
            World prevWorld = worlds[previous].world;
            prevWorld.gameObject.SetActive(false);
        }

        World nextWorld = GetWorld(current);
        if (nextWorld != null)
            nextWorld.gameObject.SetActive(true);
    }

    public World GetWorld(int index)
    {
        // Out-of-range indices return null. An in-range world is created and generated once, on
        // its first request.
        if (index < 0 || index >= worlds.Length)
            return null;

        if (worlds[index].world == null)
        {
            worlds[index].world = World.Create(index);
            worlds[index].world.Gen();
        }
        return worlds[index].world;
    }

    public void NewDroneMode()
    {
        currentView = GameView.DroneCreation;
    }
}
