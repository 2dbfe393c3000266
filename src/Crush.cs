/*
 * Hammer action: once RunQueue has taken its 5 kJ, checks the tool and that the tile ahead holds a
 * crushable Interactible, then swaps that object for a copy of its crushed prefab, same position
 * and rotation. A failed check logs an error; the kJ stay spent.
 */
using System.Collections;

/// <summary>
/// Hammer: replaces the object ahead by its crushed prefab.
/// </summary>
public class Crush : Action
{
    public int cost { get { return 5; } }

    public IEnumerator Execute(DroneController dc)
    {
        if (dc.tool != Tool.Hammer)
        {
            OutputController.instance.Log("Requires a hammer", OutputController.MessageType.Error);
            yield break;
        }
        World w = dc.world;
        int tile = dc.GetTileAhead();
        Interactible target = tile == -1 ? null : w.interactableMap[tile];
        if (target == null || !target.crushable)
        {
            OutputController.instance.Log("Nothing to crush ahead", OutputController.MessageType.Error);
            yield break;
        }
        w.interactableMap[tile] = null;
        w.RemoveObject(target.gameObject);
        w.AddPrefab(target.crushedPrefab, target.transform.position, target.transform.rotation);
    }
}
