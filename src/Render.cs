using System.Collections;

using UnityEngine;

/// <summary>
/// The drone's own camera renders one frame.
/// </summary>
public class Render : Action
{
    public int cost { get { return 1; } }

    public IEnumerator Execute(DroneController dc)
    {
        dc.GetComponentInChildren<Camera>().Render();
        yield break;
    }
}
