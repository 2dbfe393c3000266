/*
 * Contract for a drone command: its cost, plus a coroutine that runs it against a DroneController.
 */
using System.Collections;
using System.Collections.Generic;

public interface Action {
    int cost { get; }
    IEnumerator Execute(DroneController dc); 
}
