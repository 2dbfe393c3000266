using System.Collections;

using UnityEngine;

/// <summary>
/// Switches the drone's light on or off; needs an advanced CPU.
/// </summary>
public class LightToggle : Action
{
    public int cost { get { return 0; } }

    public IEnumerator Execute(DroneController dc)
    {
        if (dc.cpuClass != CPUClass.Advanced)
        {
            OutputController.instance.Log("Requires an advanced CPU", OutputController.MessageType.Error);
            yield break;
        }
        Light light = dc.GetComponentInChildren<Light>();
        light.enabled = !light.enabled;
    }
}
