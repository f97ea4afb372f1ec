/*
 * Click handler that plays a sound, sets playerAction to 3 and asks GameUIManager to show the swap
 * direction.
 */
using UnityEngine;

public class SwapListenerr : MonoBehaviour
{
    [SerializeField]
    private GameUIManager gameUIManager;

    public void Swap()
    {
        GameManager.instance.audioManager.click.Play();

        GameManager.instance.playerAction = 3;
        gameUIManager.ShowSwapDirection();
    }
}
