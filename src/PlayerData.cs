/*
 * Holds the player's stage, bubble list and attack list. Every frame it updates the bubble count
 * label and eases each bubble toward its slot in a vertical column.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlayerData : MonoBehaviour
{
    public int currentStage = 1; // count from 1 (not 0)
    public List<GameObject> player_Bubbles;
    public List<GameObject> Attack_Array;

    public TMP_Text bubblesLeft;


    private void Awake()
    {
        player_Bubbles = new List<GameObject>();
    }
    void Update()
    {
        bubblesLeft.text = "Bubbles: " + player_Bubbles.Count.ToString();
        for (int x = 0; x < player_Bubbles.Count; x++)
        {
            // Slots step down 150 units from y 325. From the seventh bubble on they start from
            // 300, so index 6 targets 300 - 900 = -600.
            if (x <= 5)
            {
                player_Bubbles[x].transform.localPosition = Vector2.Lerp(player_Bubbles[x].transform.localPosition, new Vector2(-670f, (325f - (x * 150f))), 2f * Time.deltaTime);
            }
            else
            {
                player_Bubbles[x].transform.localPosition = Vector2.Lerp(player_Bubbles[x].transform.localPosition, new Vector2(-670f, (300f - (x * 150f))), 2f * Time.deltaTime);
            }
        }
    }
    
}
