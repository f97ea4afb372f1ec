/*
 * Turns about y at the public field's rate in degrees per second, plus a Perlin-noise turn about x
 * of up to about 10 degrees each frame.
 */
using UnityEngine;

public class RotationY360perS2 : MonoBehaviour {

    private float noiseOffset;

    public float xShitCode;

    void Start()
    {
        noiseOffset = Random.Range(0f, 100f);
    }

    // Update is called once per frame
    void Update () {
        float noise = Mathf.PerlinNoise(noiseOffset, Time.time);
        noise = (noise * 20f) - 10f;

        // Only the y term is scaled by deltaTime, so the noise turn grows with frame rate.
        transform.Rotate(noise, xShitCode * Time.deltaTime, 0);
    }
}
