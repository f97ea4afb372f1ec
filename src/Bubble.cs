/*
 * A clickable bubble that holds a die value, drifts on screen and shows a die icon until it is
 * popped, then its number. In mode 2, clicks write the shared selection and playerAction on
 * GameManager. An unpopped bubble becomes the pop target and a popped one becomes the swap source.
 * When playerAction is 3, a second popped bubble completes a swap through GameManager.Swap, after
 * which SwapUpdate lowers both numbers. Update reads the same selection fields each frame to tint
 * selected bubbles yellow.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Bubble : MonoBehaviour
{
    /// <summary>
    /// Highest die value this bubble can show; Update turns on the d4, d6 or d20 icon only when
    /// this is 4, 6 or 20.
    /// </summary>
    public int maxNum;
    public int number;
    public int currentPlace;
    public int previousPlace;
    public bool red;
    public bool isPop;
    public GameObject text;
    public GameObject d4;
    public GameObject d6;
    public GameObject d20;

    // velocity in the x axis
    private float horizontalSpeed = 1.0f;
    // velocity in the y axis
    private float verticalSpeed = 1.0f;

    // range of the bubble movement on the x axis
    private float horizontalAmplitude = 0.025f;
    // range of the bubble movement on the y axis
    private float verticalAmplitude = 0.025f;

    /// <summary>
    /// Each bubble gets its own speeds in [-1, 1], so neighbours drift out of step; a negative
    /// speed reverses the direction of the sine.
    /// </summary>
    private void Start()
    {
        horizontalSpeed = Random.Range(-1.0f, 1.0f);
        verticalSpeed = Random.Range(-1.0f, 1.0f);
    }

    /// <summary>
    /// Clicks do nothing outside mode 2.
    /// </summary>
    public void OnMouseDown()
    {
        var gameManager = GameManager.instance;
        if (gameManager.currentMode == 2)
        {
            // A second click on the selected bubble clears the selection and resets playerAction
            // to 0.
            if (gameManager.selectedBubble1 == gameObject)
            {
                GameManager.instance.audioManager.click.Play();
                gameManager.selectedBubble1 = null;
                gameManager.playerAction = 0;
            }
            else if (isPop == false)
            {
                if (gameManager.selectedBubble1 != gameObject)
                {
                    GameManager.instance.audioManager.click.Play();
                    gameManager.selectedBubble1 = gameObject;
                    gameManager.playerAction = 1;
                }
            }
            else
            {
                if (gameManager.playerAction == 3)
                {
                    GameManager.instance.audioManager.click.Play();
                    GameObject firstBubble = gameManager.selectedBubble1;
                    // Only neighbours in Attack_Array may swap: positions 2 and 3 differ by 1 and
                    // pass, while positions 0 and 2 differ by 2, so the click returns and the
                    // first selection stays.
                    if (Mathf.Abs(gameManager.playerData.Attack_Array.IndexOf(gameObject) - gameManager.playerData.Attack_Array.IndexOf(firstBubble)) > 1)
                    {
                        return;
                    }
                    gameManager.selectedBubble2 = gameObject;
                    gameManager.Swap();
                    // Both bubbles lose one point per swap, after GameManager.Swap has reordered
                    // the lists.
                    SwapUpdate();
                    firstBubble.GetComponent<Bubble>().SwapUpdate();
                    gameManager.playerAction = 0;
                }
                if (gameManager.selectedBubble1 != gameObject)
                {
                    GameManager.instance.audioManager.click.Play();
                    gameManager.selectedBubble1 = gameObject;
                    GameManager.instance.playerAction = 2;
                }
            }
        }
    }

    /// <summary>
    /// Lowers the number by one with a floor of 0 (1 becomes 0, and 0 stays 0), then renames the
    /// GameObject, because the popped text is read from the name.
    /// </summary>
    public void SwapUpdate()
    {
        number--;
        if (number <= 0)
        {
            number = 0;
        }
        gameObject.name = number.ToString();
    }


    private void Update()
    {
        // A popped bubble hides every die icon and shows its GameObject name as text.
        if (isPop)
        {
            d4.SetActive(false);
            d6.SetActive(false);
            d20.SetActive(false);
            text.GetComponent<TMP_Text>().text = gameObject.name;
            text.SetActive(true);

        }
        else
        {
            if (maxNum == 4)
            {
                d4.SetActive(true);
            }
            if (maxNum == 6)
            {
                d6.SetActive(true);
            }
            if (maxNum == 20)
            {
                d20.SetActive(true);
            }
        }

        // The sine and cosine offsets are added to the current position every frame, so each frame
        // steps at most 0.025 units per axis instead of circling a fixed point.
        transform.localPosition = new Vector2(transform.localPosition.x + Mathf.Sin(Time.time * horizontalSpeed) * horizontalAmplitude, transform.localPosition.y + Mathf.Cos(Time.time * verticalSpeed) * verticalAmplitude);

        // The tint follows selectedBubble1 and selectedBubble2 as read each frame, so a change
        // there needs no call here.
        if (GameManager.instance.selectedBubble1 == gameObject || GameManager.instance.selectedBubble2 == gameObject)
        {
            gameObject.GetComponent<RawImage>().color = Color.yellow;
        }
        else
        {
            gameObject.GetComponent<RawImage>().color = Color.white;
        }
    }
}
