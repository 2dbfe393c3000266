using System.Collections;

/// <summary>
/// Gives kJ from the tank to the cable socket ahead; any drone can.
/// </summary>
public class Deposit : Action
{
    int amount;

    public Deposit(int amount)
    {
        this.amount = amount;
    }

    public int cost { get { return amount; } }

    public IEnumerator Execute(DroneController dc)
    {
        int tile = dc.GetTileAhead();
        Interactible target = tile == -1 ? null : dc.world.interactableMap[tile];
        if (target == null || !target.cableUser)
        {
            OutputController.instance.Log("No cable socket ahead", OutputController.MessageType.Error);
            yield break;
        }
        target.joules += amount;
    }
}
