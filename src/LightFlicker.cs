/*
 * Blinks the assigned light off for 0.15 seconds every 8 to 12 seconds, looping for as long as the
 * component runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    public Light light;

    void Start()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        while (true)
        {
            // Realtime waits ignore Time.timeScale, so flickering continues while the game is
            // paused or slowed.
            yield return new WaitForSecondsRealtime(Random.Range(8f, 12f));
            light.enabled = false;
            yield return new WaitForSecondsRealtime(0.15f);
            light.enabled = true;
        }
    }
}
