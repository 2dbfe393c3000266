/*
 * Registers its position as a warp point in the world that contains it.
 */
using UnityEngine;

public class Warp : MonoBehaviour
{
    void Start()
    {
        int worldIndex = World.GetWorldIndex(transform.position);
        World w = Game.instance.worlds[worldIndex].world;
        w.AddWarp(transform.position);
    }
}
