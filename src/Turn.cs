using System.Collections;

using UnityEngine;

/// <summary>
/// Turns about Y over time, clockwise adding to the angle, and ends exactly on it.
/// </summary>
public class Turn : Action
{
    const float speed = 90f;
    float degrees;
    bool clockwise;

    public Turn(float degrees, bool clockwise)
    {
        this.degrees = degrees;
        this.clockwise = clockwise;
    }

    public int cost { get { return 1; } }

    public IEnumerator Execute(DroneController dc)
    {
        float start = dc.transform.rotation.eulerAngles.y;
        float sign = clockwise ? 1 : -1;
        for (float done = 0; done < degrees; )
        {
            done = Mathf.Min(degrees, done + speed * Time.deltaTime);
            dc.transform.rotation = Quaternion.Euler(0, start + sign * done, 0);
            yield return null;
        }
    }
}
