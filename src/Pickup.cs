/*
 * Grabbers action for 1 kJ, spent even when a check fails: with empty hands and a pickupable
 * Interactible ahead, the object leaves interactableMap and becomes the drone's carried object.
 */
using System.Collections;

/// <summary>
/// Grabbers, hands empty: takes the object ahead off the map and carries it.
/// </summary>
public class Pickup : Action
{
    public int cost { get { return 1; } }

    public IEnumerator Execute(DroneController dc)
    {
        if (dc.tool != Tool.Grabbers)
        {
            OutputController.instance.Log("Requires grabbers", OutputController.MessageType.Error);
            yield break;
        }
        if (dc.carried != null)
        {
            OutputController.instance.Log("Already carrying " + dc.carried.name, OutputController.MessageType.Error);
            yield break;
        }
        int tile = dc.GetTileAhead();
        Interactible target = tile == -1 ? null : dc.world.interactableMap[tile];
        if (target == null || !target.pickupable)
        {
            OutputController.instance.Log("Nothing to pick up ahead", OutputController.MessageType.Error);
            yield break;
        }
        dc.world.interactableMap[tile] = null;
        dc.carried = target;
        // Parented to the drone so it moves with it, at the place it stood; Drop later puts it
        // back into the world.
        target.transform.SetParent(dc.transform);
    }
}
