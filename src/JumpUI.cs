using System.Collections;

/// <summary>
/// On a warp tile: opens the warp selection, whose entries enqueue the jump.
/// </summary>
public class JumpUI : Action
{
    public int cost { get { return 0; } }

    public IEnumerator Execute(DroneController dc)
    {
        World w = dc.world;
        if (!w.warpTiles.Contains(w.GetIndex(dc.transform.position)))
        {
            OutputController.instance.Log("No warp here", OutputController.MessageType.Error);
            yield break;
        }
        Game.instance.currentView = GameView.WarpSelection;
    }
}
