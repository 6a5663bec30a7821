/*
 * Removes any object tagged Obstacle or Oil that enters this object's trigger collider.
 */
using UnityEngine;

public class DestroyObjects : MonoBehaviour
{
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Obstacle") || other.gameObject.CompareTag("Oil"))
        {
            Destroy(other.gameObject);
        }
    }
}
