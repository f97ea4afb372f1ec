/*
 * Holds named AudioSource references that other scripts play and stop directly.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource click, countingNumbers, damageEnemy, win, lose, coffeeMachine, bubblePop, swish, mainGame, idle;
}
