/*
 * Spins 360 degrees a second about z, plus a Perlin-noise turn about y of up to about 10 degrees
 * each frame.
 */
using UnityEngine;

public class RotationY360perS : MonoBehaviour {

    private float noiseOffset;

    void Start()
    {
        // A random offset gives each copy its own noise curve.
        noiseOffset = Random.Range(0f, 100f);
    }

    // Update is called once per frame
    void Update () {
        float noise = Mathf.PerlinNoise(noiseOffset, Time.time);
        noise = (noise * 20f) - 10f;

        transform.Rotate(0, noise, 360 * Time.deltaTime);
    }
}
