/*
 * Spins about local Z at speed degrees per real-time second, ignoring timeScale.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public float speed = 10.0f;

    void Update () {
        transform.Rotate(Vector3.forward, speed * Time.unscaledDeltaTime);
    }
}
