/*
 * Keeps the selection rows in step with Game.instance.drones. It destroys rows whose drone is gone
 * and instantiates the prefab for each drone that has no row yet.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using System.Linq;

public class DroneSelectionListController : MonoBehaviour
{
    List<DroneSelectionController> entries;
    public GameObject prefab;
    public float lineHeight = 15f;

    void Awake()
    {
        entries = new List<DroneSelectionController>();
    }

    void Update()
    {
        // Only the counts are compared, so rows are added or removed only when the number of
        // drones changes.
        if (entries.Count == Game.instance.drones.Count)
            return;

        if (entries.Count > Game.instance.drones.Count)
        {
            foreach(DroneSelectionController entry in entries)
            {
                if (!Game.instance.drones.Contains(entry.dc))
                    Destroy(entry.gameObject);
            }
            // The destroyed rows are removed after the loop, because removing them inside the
            // foreach would invalidate its enumerator.
            entries.RemoveAll(entry => !Game.instance.drones.Contains(entry.dc));
        }

        if (entries.Count < Game.instance.drones.Count)
        {
            foreach (DroneController drone in Game.instance.drones)
            {
                if (entries.Any(e => e.dc == drone))
                    continue;

                GameObject go = Instantiate(prefab);
                DroneSelectionController entry = go.GetComponent<DroneSelectionController>();
                entry.dc = drone;
                entries.Add(entry);

                // setup go
                go.transform.SetParent(this.transform);
                go.SetActive(true);
                RectTransform rt = go.GetComponent<RectTransform>();
                // If the new row's right offset is less than its left offset, the two x offsets
                // are swapped so the rect's width is not negative.
                if (rt.offsetMax.x < rt.offsetMin.x)
                {
                    float temp = rt.offsetMax.x;
                    rt.offsetMax = new Vector2(rt.offsetMin.x, rt.offsetMax.y);
                    rt.offsetMin = new Vector2(temp, rt.offsetMin.y);
                }
            }
        }
    }
}
