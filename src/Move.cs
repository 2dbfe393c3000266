using System.Collections;

using UnityEngine;

/// <summary>
/// Moves forward (backward for a negative distance) one tile at a time, stopping before a blocked
/// tile.
/// </summary>
public class Move : Action
{
    const float speed = 2f;
    float distance;

    public Move(float distance)
    {
        this.distance = distance;
    }

    public int cost { get { return Mathf.CeilToInt(Mathf.Abs(distance)); } }

    public IEnumerator Execute(DroneController dc)
    {
        // Grabbers can hold on across holes.
        World.BlockMask blocking = dc.tool == Tool.Grabbers ? World.BlockMask.ImpassableWithClaw : World.BlockMask.Impassable;
        Vector3 forward = dc.transform.forward;
        Vector3 direction = new Vector3(Mathf.Round(forward.x), 0, Mathf.Round(forward.z)) * Mathf.Sign(distance);

        for (float left = Mathf.Abs(distance); left > 0; left--)
        {
            World w = dc.world;
            Vector3 from = dc.transform.position;
            Vector3 step = direction * Mathf.Min(1, left);
            Vector3 to = from + step;

            // A drone marks every tile it touches; its own mark never blocks it.
            World.BlockMask mask = blocking;
            if (Mathf.Abs(Mathf.RoundToInt(to.x) - from.x) < 1 && Mathf.Abs(Mathf.RoundToInt(to.z) - from.z) < 1)
                mask &= ~World.BlockMask.Drone;
            if (!w.IsValid(to) || (w.blocked[w.GetIndex(to)] & mask) != 0)
            {
                OutputController.instance.Log("Path blocked", OutputController.MessageType.Error);
                yield break;
            }

            for (float done = 0; done < 1; )
            {
                done = Mathf.Min(1, done + speed * Time.deltaTime);
                dc.transform.position = from + step * done;
                yield return null;
            }
        }
    }
}
