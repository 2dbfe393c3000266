using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One list entry that shows a drone's name, world and charge, and selects that drone on click.
/// </summary>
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
        if (dc == null)
            return;

        DroneController.active = dc;
    }

    public void Update()
    {
        if (dc == null)
            return;

        World w = Game.instance.worlds[World.GetWorldIndex(dc.transform.position)].world;
        string worldName;
        if (w == null)
            worldName = " ";
        else
            worldName = w.name;
        text.text = dc.name + "|" + worldName + "|" + dc.joules + "kJ";

        // Once a drone's charge reaches zero its button is disabled for good, since nothing here
        // turns it back on.
        if (dc.joules <= 0)
        {
            button.enabled = false;
            text.color = Color.gray;
        }
        else
        {
            text.color = Color.white;
        }
    }
}
