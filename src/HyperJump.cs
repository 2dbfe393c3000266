using System.Collections;
using System.Linq;

using UnityEngine;

/// <summary>
/// Jumps the drone to the first free warp tile of another world, which becomes the current one.
/// </summary>
public class HyperJump : Action
{
    int targetWorld, currentWorld;

    public HyperJump(int targetWorld, int currentWorld)
    {
        this.targetWorld = targetWorld;
        this.currentWorld = currentWorld;
    }

    /// <summary>
    /// 10 kJ per step of distance from the core between the two worlds.
    /// </summary>
    public int cost
    {
        get
        {
            WorldGenConfig[] configs = Game.instance.configurations;
            return 10 * Mathf.Abs(configs[targetWorld].distanceFromCore - configs[currentWorld].distanceFromCore);
        }
    }

    public IEnumerator Execute(DroneController dc)
    {
        Game.instance.currentView = GameView.DroneControl;
        World target = Game.instance.GetWorld(targetWorld);
        // A new world's warps register themselves in their first frame.
        yield return null;

        int tile = target.warpTiles.Where(i => !target.IsOccupied(i)).DefaultIfEmpty(-1).First();
        if (tile == -1)
        {
            OutputController.instance.Log("No free warp in " + target.name, OutputController.MessageType.Error);
            yield break;
        }
        dc.transform.position = target.GetPosition(tile);
        World.currentWorldIndex = targetWorld;
    }
}
