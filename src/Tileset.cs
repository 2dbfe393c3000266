/*
 * Serializable groups of tile, decoration and background prefabs, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Tileset
{
    public GameObject[] tiles;
    public GameObject[] decoration;
    public GameObject[] background;
}
