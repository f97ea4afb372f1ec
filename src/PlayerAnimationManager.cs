/*
 * Plays the player's flipbook animation on a RawImage, choosing the idle, drink or pressed frame
 * set by animMode. A static instance lets other code call PlayCoffee or PlayTyping. Each of these
 * starts a coroutine that switches the mode for 0.75 s and then returns to idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimationManager : MonoBehaviour
{
    public static PlayerAnimationManager instance { get; private set; }

    public int animMode = 1;
    public Texture[] idle;
    public Texture[] drink;
    public Texture[] pressed;
    public float waitTime = 0.15f;
    private float currentTime;
    private int frameNumber = 0;

    private void Awake()
    {
        // A newer instance replaces the old one; Destroy on the component removes only that
        // script, not its GameObject.
        if (instance != null)
        {
            Destroy(instance);
        }

        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        if(currentTime >= waitTime)
        {
            currentTime = 0;
            frameNumber += 1;

            // Modes are 1 idle, 2 drink and 3 pressed. frameNumber wraps to 0 at the end of the
            // active array, and any other mode leaves the texture unchanged.
            if(animMode == 1)
            {
                if (frameNumber >= idle.Length)
                {
                    frameNumber = 0;
                }
                gameObject.GetComponent<UnityEngine.UI.RawImage>().texture = idle[frameNumber];
            }

            if(animMode == 2)
            {
                if (frameNumber >= drink.Length)
                {
                    frameNumber = 0;
                }
                gameObject.GetComponent<UnityEngine.UI.RawImage>().texture = drink[frameNumber];
            }

            if (animMode == 3)
            {
                if (frameNumber >= pressed.Length)
                {
                    frameNumber = 0;
                }
                gameObject.GetComponent<UnityEngine.UI.RawImage>().texture = pressed[frameNumber];
            }
        }
    }

    public void PlayCoffee()
    {
        // Stopping earlier coroutines keeps a previous Coffee or Typing from reverting to idle
        // partway through the new one.
        StopAllCoroutines();
        StartCoroutine(Coffee());
    }

    IEnumerator Coffee()
    {
        animMode = 2;
        frameNumber = 0;
        yield return new WaitForSeconds(0.75f);
        animMode = 1;
    }

    public void PlayTyping()
    {
        StopAllCoroutines();
        StartCoroutine(Typing());
    }

    IEnumerator Typing()
    {
        animMode = 3;
        frameNumber = 0;
        yield return new WaitForSeconds(0.75f);
        animMode = 1;
    }
}
