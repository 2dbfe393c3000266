/*
 * Refueler action: the amount is paid from this drone's tank as the cost, then added to another
 * drone in the same world standing on the tile ahead.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// Refueler: gives kJ to the drone ahead, up to its capacity.
/// </summary>
public class Refuel : Action
{
    int amount;

    public Refuel(int amount)
    {
        this.amount = amount;
    }

    public int cost { get { return amount; } }

    public IEnumerator Execute(DroneController dc)
    {
        if (dc.tool != Tool.Refueler)
        {
            OutputController.instance.Log("Requires a refueler", OutputController.MessageType.Error);
            yield break;
        }
        int tile = dc.GetTileAhead();
        DroneController target = Game.instance.drones.Find(d => d != dc && d.worldIndex == dc.worldIndex && d.world.GetIndex(d.transform.position) == tile);
        if (tile == -1 || target == null)
        {
            OutputController.instance.Log("No drone ahead", OutputController.MessageType.Error);
            yield break;
        }
        // Excess is lost: amount 30 on a drone at 90 of 100 kJ fills it to 100, yet 30 was paid.
        target.joules = Mathf.Min(target.jouleCapacity, target.joules + amount);
    }
}
