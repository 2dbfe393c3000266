/*
 * Registers the object at its tile in its world's interactable map. An object counts as crushable
 * when it has a crushed prefab assigned.
 */
using UnityEngine;

public class Interactible : MonoBehaviour
{
    public bool pickupable;
    public bool cableUser;
    public GameObject crushedPrefab;
    public int joules;

    public bool crushable { get { return crushedPrefab != null; } }

    public void Start()
    {
        int worldIndex = World.GetWorldIndex(transform.position);
        World w = Game.instance.worlds[worldIndex].world;
        w.interactableMap[w.GetIndex(transform.position)] = this;
    }
}
