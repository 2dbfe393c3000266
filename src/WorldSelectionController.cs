/*
 * One entry in the world list. It shows its world's name and the kJ a jump there would cost the
 * active drone, and it queues that jump when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldSelectionController : MonoBehaviour {
    public int worldIndex;
    public Text cost, worldName;

    World world {
        get {
            return Game.instance.worlds[worldIndex].world;
        }
    }

    WorldGenConfig worldConfig {
        get {
            return Game.instance.configurations[worldIndex];
        }
    }

    public void OnClick() {
        var dc = DroneController.active;
        if (dc == null)
            return;

        int dcWorldIndex = dc.worldIndex;

        HyperJump action = new HyperJump(worldIndex, dcWorldIndex);
        dc.Enqueue(action);
    }

    void Update() {
        worldName.text = worldConfig.name;
        var dc = DroneController.active;

        if (dc == null) {
            // With no active drone there is no jump to price, so the field is cleared.
            cost.text = string.Empty;
        } else {
            int dcWorldIndex = dc.worldIndex;

            // Rebuilt every frame, so the cost follows the drone's current world.
            HyperJump action = new HyperJump(worldIndex, dcWorldIndex);

            cost.text = action.cost.ToString() + " kJ";

        }
    }

}
