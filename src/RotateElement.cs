/*
 * Spins this object about its local Z axis, frame-rate independent.
 */
using UnityEngine;

public class RotateElement : MonoBehaviour
{
    public float speed = 10f; // tốc độ xoay

    private void Update()
    {
        // Scaling by deltaTime makes speed degrees per second, so 10 gives 10°/s.
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
