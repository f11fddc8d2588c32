/*
 * When a traffic car enters this trigger, asks this object and its parents to drive 0.5 slower
 * than that car.
 */
using UnityEngine;

public class SafetyDistance : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "TrafficCar")
        {
            // For example, a car at speed 12 yields 11.5.
            float speed = other.gameObject.GetComponent<TrafficCar>().speed - 0.5f;

            SendMessageUpwards("SetSpeed", speed);
        }
    }
}
