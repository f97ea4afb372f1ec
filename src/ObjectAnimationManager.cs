/*
 * Cycles a RawImage through the images array as a looping flipbook, advancing one frame each time
 * the accumulated time reaches waitTime.
 */
using UnityEngine;

public class ObjectAnimationManager : MonoBehaviour
{

    public Texture[] images;
    public float waitTime = 0.03f;
    private float currentTime;
    private int frameNumber = 0;
    void FixedUpdate()
    {
        currentTime += Time.deltaTime;
        if(currentTime >= waitTime)
        {
            // Resetting to zero discards the overshoot, so frames can run slightly slower than
            // waitTime.
            currentTime = 0;
            frameNumber += 1;
            if(frameNumber >= images.Length)
            {
                frameNumber = 0;
            }
            gameObject.GetComponent<UnityEngine.UI.RawImage>().texture = images[frameNumber];
        }
    }
}
