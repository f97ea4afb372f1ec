/*
 * Spins 360 degrees a second about z, plus a Perlin-noise turn about x of up to about 10 degrees
 * each frame; random offsets keep copies out of step.
 */
using UnityEngine;

public class RotationY360perS1 : MonoBehaviour {

    private float noiseOffset;

    void Start()
    {
        noiseOffset = Random.Range(0f, 100f);
    }

    // Update is called once per frame
    void Update () {
        float noise = Mathf.PerlinNoise(noiseOffset, Time.time);
        noise = (noise * 20f) - 10f;

        transform.Rotate(noise, 0, 360 * Time.deltaTime);
    }
}
