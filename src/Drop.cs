/*
 * Grabbers action: checks the tool, that something is carried and that the tile ahead can take it,
 * then moves the carried object from the drone onto that tile and into the world's
 * interactableMap. A failed check logs an error and changes nothing.
 */
using System.Collections;

/// <summary>
/// Grabbers: puts the carried object on the tile ahead.
/// </summary>
public class Drop : Action
{
    public int cost { get { return 0; } }

    public IEnumerator Execute(DroneController dc)
    {
        if (dc.tool != Tool.Grabbers)
        {
            OutputController.instance.Log("Requires grabbers", OutputController.MessageType.Error);
            yield break;
        }
        if (dc.carried == null)
        {
            OutputController.instance.Log("Nothing carried", OutputController.MessageType.Error);
            yield break;
        }
        World w = dc.world;
        int tile = dc.GetTileAhead();
        if (tile == -1 || (w.blocked[tile] & World.BlockMask.CannotDrop) != 0 || w.interactableMap[tile] != null)
        {
            OutputController.instance.Log("Cannot drop here", OutputController.MessageType.Error);
            yield break;
        }
        // Parented to the world first, keeping its place, then snapped to the tile centre.
        dc.carried.transform.SetParent(w.transform);
        dc.carried.transform.position = w.GetPosition(tile);
        w.interactableMap[tile] = dc.carried;
        dc.carried = null;
    }
}
