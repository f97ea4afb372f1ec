/*
 * Button handler that sets GameManager's mode to 0 and plays the click sound.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public void ButtonPressed()
    {
        GameManager.instance.currentMode = 0;
        GameManager.instance.audioManager.click.Play();
    }
}
