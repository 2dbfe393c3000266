/*
 * Reports, for a drone with grabbers, the name, stored kJ and possible uses of the object on the
 * tile ahead; it never waits a frame, and each failed check logs and ends it.
 */
using System.Collections;

/// <summary>
/// Grabbers: tells what the object ahead is, its kJ and what can be done with it.
/// </summary>
public class Inspect : Action
{
    public int cost { get { return 1; } }

    public IEnumerator Execute(DroneController dc)
    {
        if (dc.tool != Tool.Grabbers)
        {
            OutputController.instance.Log("Requires grabbers", OutputController.MessageType.Error);
            yield break;
        }
        int tile = dc.GetTileAhead();
        // A tile of -1 is off the map and must not index interactableMap.
        Interactible target = tile == -1 ? null : dc.world.interactableMap[tile];
        if (target == null)
        {
            OutputController.instance.Log("Nothing there", OutputController.MessageType.Output);
            yield break;
        }
        // For example, a 5 kJ object that can be picked up and cabled logs "name: 5 kJ, pickup,
        // cable".
        OutputController.instance.Log(target.name + ": " + target.joules + " kJ" +
            (target.pickupable ? ", pickup" : "") +
            (target.crushable ? ", crush" : "") +
            (target.cableUser ? ", cable" : ""), OutputController.MessageType.Output);
    }
}
