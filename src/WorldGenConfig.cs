/*
 * Per-world generation settings set in the inspector; Game pairs each one with a world.
 */
using UnityEngine;

[System.Serializable]
public class WorldGenConfig
{
    public string name;
    public int distanceFromCore;
    public int tilesetIndex;

    public Texture2D layout;

    public bool hasSun;
    public GameObject[] miscElements;
}
