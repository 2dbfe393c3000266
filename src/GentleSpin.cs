/*
 * Turns the object about its y axis by speed degrees per second.
 */
using UnityEngine;

public class GentleSpin : MonoBehaviour
{
    public float speed = 5;

    void Update ()
    {
        float rot = speed * Time.deltaTime;
        Vector3 rotation = transform.rotation.eulerAngles;
        rotation.y += rot;
        transform.rotation = Quaternion.Euler(rotation);
	}
}
