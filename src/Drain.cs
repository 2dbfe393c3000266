using System.Collections;

using UnityEngine;

/// <summary>
/// Cable: takes kJ from the socket ahead, as much as it holds and the tank takes.
/// </summary>
public class Drain : Action
{
    public int cost { get { return 0; } }

    public IEnumerator Execute(DroneController dc)
    {
        if (dc.tool != Tool.Cable)
        {
            OutputController.instance.Log("Requires a cable", OutputController.MessageType.Error);
            yield break;
        }
        int tile = dc.GetTileAhead();
        Interactible source = tile == -1 ? null : dc.world.interactableMap[tile];
        if (source == null || !source.cableUser)
        {
            OutputController.instance.Log("No cable socket ahead", OutputController.MessageType.Error);
            yield break;
        }
        int taken = Mathf.Min(source.joules, dc.jouleCapacity - dc.joules);
        source.joules -= taken;
        dc.joules += taken;
    }
}
