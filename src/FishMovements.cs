/*
 * Wanders the object around its starting point. It picks a random target within maxDist at the
 * starting height, moves toward it at 1 unit per second while turning gradually, and picks a new
 * target once within 0.1. A collision sends the target maxDist along the contact normal instead.
 */
using UnityEngine;

public class FishMovements : MonoBehaviour
{
    public Vector3 startingPoint;
    public float maxDist;
    public Vector3 rndShift;

    void Start()
    {
        startingPoint = transform.position;
        rndShift = startingPoint + maxDist * Random.insideUnitSphere;
        rndShift.y = startingPoint.y;
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, rndShift) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, rndShift, Time.deltaTime);
            Quaternion newRotation = Quaternion.LookRotation(rndShift - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime);
        }
        else if (Vector3.Distance(transform.position, rndShift) <= 0.1f)
        {
            rndShift = startingPoint + maxDist * Random.insideUnitSphere;
            rndShift.y = startingPoint.y;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collision");

        foreach (ContactPoint contact in collision.contacts)
        {
            // When there are several contacts, the last one in the loop sets the target.
            rndShift = startingPoint + maxDist * contact.normal;
            rndShift.y = startingPoint.y;
        }
    }
}
