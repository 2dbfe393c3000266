/*
 * Stretches the tank bar to the drone's charge fraction and shifts it so that it shrinks toward
 * one side.
 */
using UnityEngine;

public class EnergyTankController : MonoBehaviour
{
    public DroneController droneController;
    public float maxScale = 1.72f;

    void Start()
    {
        droneController = GetComponentInParent<DroneController>();
    }

    void Update()
    {
        Vector3 localScale = transform.localScale;
        Vector3 localPosition = transform.localPosition;
        localScale.x = (float)droneController.joules / droneController.jouleCapacity;

        // Example: 50 of 100 kJ gives a scale of 0.5 and x = -0.2 + 50 * 0.2 / 100 = -0.1; a full
        // tank gives x = 0.
        localPosition.x = -0.2f + droneController.joules * 0.2f / droneController.jouleCapacity;

        transform.localScale = localScale;
        transform.localPosition = localPosition;
    }
}
