/*
 * One row of the drone list: each frame it shows its drone's name, world and charge, and clicking
 * it makes that drone active.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneSelectionController : MonoBehaviour
{
    public DroneController dc;

    Text text;
    Button button;

    public void Start()
    {
        text = GetComponentInChildren<Text>();
        button = GetComponentInChildren<Button>();
    }

    public void OnClick()
    {
        // A row with no assigned drone ignores clicks and skips its per-frame update.
        if (dc == null)
            return;

        DroneController.active = dc;
    }

    public void Update()
    {
        if (dc == null)
            return;

        // A world that has not been created yet is shown as a blank name.
        World w = Game.instance.worlds[World.GetWorldIndex(dc.transform.position)].world;
        string worldName;
        if (w == null)
            worldName = " ";
        else
            worldName = w.name;
        text.text = dc.name + "|" + worldName + "|" + dc.joules + "kJ";

        // At zero charge the button is disabled until the drone is recharged.
        if (dc.joules <= 0)
        {
            button.enabled = false;
            text.color = Color.gray;
        }
        else
        {
            button.enabled = true;
            text.color = Color.white;
        }
    }
}
