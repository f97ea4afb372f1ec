/*
 * Plays the click sound, then starts the GameManager singleton's attack.
 */
using UnityEngine;

public class AttackerListener : MonoBehaviour
{
    public void Attack()
    {
        GameManager.instance.audioManager.click.Play();
        GameManager.instance.PlayerAttack();
    }
}
