/*
 * Shows or hides the tutorial object from two button handlers, each of which plays the click sound
 * first.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public GameObject tutorial;

    public void ButtonPressed_Open()
    {
        GameManager.instance.audioManager.click.Play();
        tutorial.SetActive(true);
    }
    public void ButtonPressed_Close()
    {
        GameManager.instance.audioManager.click.Play();
        tutorial.SetActive(false);
    }
}
