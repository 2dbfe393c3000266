using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A remote drone: its parts, its tank and the queue of actions it runs one at a time.
/// </summary>
public class DroneController : MonoBehaviour
{
    static DroneController _active;

    /// <summary>
    /// The drone the console commands; setting it always tells the game, which shows its world.
    /// </summary>
    public static DroneController active
    {
        get { return _active; }
        set
        {
            DroneController previous = _active;
            _active = value;
            Game.instance.OnDroneSelect(previous, value);
        }
    }

    public CameraClass camClass;
    public CPUClass cpuClass;
    public Tool tool;
    public int joules, jouleCapacity;
    public Interactible carried;

    Queue<Action> queue = new Queue<Action>();
    IEnumerator running;
    float fusion;

    public int worldIndex { get { return World.GetWorldIndex(transform.position); } }
    public World world { get { return Game.instance.GetWorld(worldIndex); } }

    // Price table of the parts, indexed by the enums of Game.2.cs.
    static readonly int[] cameraCost = { 5, 10, 20 }, cpuCost = { 10, 30 }, toolCost = { 10, 60, 15, 15, 20 };

    public static int GetCost(CameraClass camClass, CPUClass cpuClass, Tool tool, int capacity, int fill)
    {
        return cameraCost[(int)camClass] + cpuCost[(int)cpuClass] + toolCost[(int)tool] + capacity / 10 + fill;
    }

    /// <summary>
    /// Places a copy of the prefab on the first free spawn tile, facing +z; null when every spawn
    /// tile holds a drone.
    /// </summary>
    public static DroneController Create(GameObject prefab, string name, CameraClass camClass, CPUClass cpuClass, Tool tool, int capacity, int fill)
    {
        int tile = Game.instance.GetDronePlacementTile();
        if (tile == -1)
        {
            OutputController.instance.Log("No free spawn tile", OutputController.MessageType.Error);
            return null;
        }

        GameObject go = Instantiate(prefab, Game.instance.GetDronePlacementWorld().GetPosition(tile), Quaternion.identity);
        go.name = name;
        DroneController dc = go.GetComponent<DroneController>();
        dc.camClass = camClass;
        dc.cpuClass = cpuClass;
        dc.tool = tool;
        dc.jouleCapacity = capacity;
        dc.joules = fill;
        go.SetActive(true);
        return dc;
    }

    void Start()
    {
        StartCoroutine(RunQueue());
    }

    void Update()
    {
        // A fusion reactor adds 1 kJ per second of game time, up to capacity.
        if (tool != Tool.FusionReactor)
            return;
        fusion += Time.deltaTime;
        int whole = (int)fusion;
        fusion -= whole;
        joules = Mathf.Min(jouleCapacity, joules + whole);
    }

    public void Enqueue(Action action)
    {
        queue.Enqueue(action);
    }

    /// <summary>
    /// Advanced CPU only: drops the queue and ends the running action where it is.
    /// </summary>
    public void StopAction()
    {
        if (cpuClass != CPUClass.Advanced)
        {
            OutputController.instance.Log("Requires an advanced CPU", OutputController.MessageType.Error);
            return;
        }
        queue.Clear();
        running = null;
    }

    /// <summary>
    /// The tile in front of the drone in its world, or -1 off the map.
    /// </summary>
    public int GetTileAhead()
    {
        Vector3 ahead = transform.position + transform.forward;
        return world.IsValid(ahead) ? world.GetIndex(ahead) : -1;
    }

    // Waits on frames, not game time, so a jump picked while time is paused still runs.
    IEnumerator RunQueue()
    {
        while (true)
        {
            if (queue.Count == 0)
            {
                yield return null;
                continue;
            }

            Action action = queue.Dequeue();
            if (action.cost > joules)
            {
                OutputController.instance.Log("Not enough energy: " + action.cost + " kJ needed", OutputController.MessageType.Error);
                queue.Clear();
                continue;
            }

            joules -= action.cost;
            running = action.Execute(this);
            while (running != null && running.MoveNext())
                yield return running.Current;
            running = null;
        }
    }
}
