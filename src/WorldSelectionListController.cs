/*
 * On start, makes one active copy of the prefab for each entry in Game.instance.worlds, parents it
 * here and gives it its index.
 */
using UnityEngine;

public class WorldSelectionListController : MonoBehaviour {
    public GameObject prefab;

    // Use this for initialization
    void Start() {
        for (int i = 0; i < Game.instance.worlds.Length; i++) {
            var gameObj = Instantiate(prefab);
            gameObj.SetActive(true);
            gameObj.transform.SetParent(transform);

            var controller = gameObj.GetComponent<WorldSelectionController>();
            controller.worldIndex = i;
        }
    }
}
