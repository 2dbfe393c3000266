/*
 * Drives the drone creation screen. Each frame it reads the chosen camera, CPU and tool toggles
 * and the capacity and fill sliders, then shows those values and the cost from
 * DroneController.GetCost. Create builds, registers and activates a drone from the same
 * selections. Awake must run first, because Update and Create both look up the active toggles in
 * the dictionaries it fills.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using System;
using System.Linq;

public class DroneCreationController : MonoBehaviour
{
    #region CONFIG OPTIONS
    public Toggle[] camToggles, cpuToggles, toolToggles;

    public Dictionary<Toggle, CameraClass> cameraOptions;
    public Dictionary<Toggle, CPUClass> cpuOptions;
    public Dictionary<Toggle, Tool> toolOptions;
    #endregion

    public ToggleGroup cameraGroup, cpuGroup, toolGroup;
    public Slider capacitySlider, fillSlider;
    public Text capacityText, fillText, createButtonText;

    #region INIT
    public void Awake()
    {
        cameraOptions = new Dictionary<Toggle, CameraClass>();
        cpuOptions = new Dictionary<Toggle, CPUClass>();
        toolOptions = new Dictionary<Toggle, Tool>();

        // Toggles at positions 0, 1, 2… are paired with the enum values in the order
        // Enum.GetValues returns them, which is ascending underlying value. A toggle array shorter
        // than its enum throws IndexOutOfRangeException.
        int index = 0;
        foreach (CameraClass c in Enum.GetValues(typeof(CameraClass)))
            cameraOptions[camToggles[index++]] = c;

        index = 0;
        foreach (CPUClass c in Enum.GetValues(typeof(CPUClass)))
            cpuOptions[cpuToggles[index++]] = c;

        index = 0;
        foreach (Tool c in Enum.GetValues(typeof(Tool)))
            toolOptions[toolToggles[index++]] = c;
    }
    #endregion

    #region UI UPDATE
    public void Update()
    {
        // Each group needs an active toggle, since First throws on an empty sequence.
        CameraClass camClass = cameraOptions[cameraGroup.ActiveToggles().First()];
        CPUClass cpuClass = cpuOptions[cpuGroup.ActiveToggles().First()];
        Tool tool = toolOptions[toolGroup.ActiveToggles().First()];

        int capacity = Mathf.RoundToInt(capacitySlider.value);
        int fill = Mathf.RoundToInt(fillSlider.value);
        // Example: a fill of 30 with a capacity of 120 gives 30 * 100 / 120 = 25%.
        int fillPerc = Mathf.RoundToInt(fill * 100f / capacity);

        capacityText.text = "Capacity: " + capacity + " kJ";
        fillText.text = "Fill: " + fill + " kJ  (" + fillPerc + "%)";

        // Tying the fill slider's maximum to the capacity keeps fill from exceeding it, because
        // the slider clamps its value to the new range.
        fillSlider.maxValue = capacity;

        int cost = DroneController.GetCost(camClass, cpuClass, tool, capacity, fill);
        createButtonText.text = "Create New Drone (" + cost + " kJ)";
    }
    #endregion

    //////////////////////////////////////////////////
    //    GAME INTERACTION    ////////////////////////
    //////////////////////////////////////////////////
    #region GAME INTERACTION
    private const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public void Create()
    {
        string dcName;
        do
        {
            // A name is "VAC", then two random capital letters, then a number from 10 to 99
            // (Range's integer upper bound is exclusive), e.g. VACQK42. The loop draws again until
            // no registered drone has that name.
            dcName = "VAC" +
                new string(Enumerable.Repeat(chars, 2).Select(s => s[UnityEngine.Random.Range(0, s.Length)]).ToArray()) +
                UnityEngine.Random.Range(10, 100);
        }
        while (Game.instance.drones.Any(d => d.name == dcName));

        CameraClass camClass = cameraOptions[cameraGroup.ActiveToggles().First()];
        CPUClass cpuClass = cpuOptions[cpuGroup.ActiveToggles().First()];
        Tool tool = toolOptions[toolGroup.ActiveToggles().First()];

        int capacity = Mathf.RoundToInt(capacitySlider.value);
        int fill = Mathf.RoundToInt(fillSlider.value);

        DroneController drone = DroneController.Create(Game.instance.dronePrefab, dcName, camClass, cpuClass, tool, capacity, fill);
        // A null result means no drone was made, so nothing is registered or made active.
        if (drone == null)
            return;

        Game.instance.RegisterDrone(drone);
        DroneController.active = drone;
    }
    #endregion
}
