/*
 * Button handler that plays the pop sound, then asks GameManager to pop a bubble.
 */
using UnityEngine;

public class PopLisitener : MonoBehaviour
{
    public void Pop()
    {
        GameManager.instance.audioManager.bubblePop.Play();
        GameManager.instance.PopBubble();
    }
}
