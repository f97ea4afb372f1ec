/*
 * Keeps the battle screen's buttons and enemy display in step with the shared GameManager.instance
 * state. Awake locks all three buttons. After that, Update sets pop and sort from playerAction,
 * sets attack from AttackCheck and refreshes the enemy HP label every frame, which overwrites any
 * pop or sort state set by the click handlers. DamageAnim is a coroutine that flashes the enemy
 * display red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class GameUIManager : MonoBehaviour
{
    [SerializeField]
    private Button BtnSort;
    [SerializeField]
    private Button BtnPop;
    [SerializeField]
    private Button BtnAttack;
    [SerializeField]
    List<GameObject> AttackArray = new List<GameObject>();
    [SerializeField]
    TextMeshProUGUI EnemyHPText;
    [SerializeField]
    TextMeshProUGUI EnemyNameText;
    [SerializeField]
    RawImage EnemyImage;

    /// <summary>
    /// Buttons start locked so none can be pressed before the first Update reads the player's
    /// action.
    /// </summary>
    void Awake()
    {
        BtnPop.interactable = false;
        BtnSort.interactable = false;
        BtnAttack.interactable = false;
    }

    public void OnBubbleClick()
    {
        // Pop is enabled only once a first bubble is selected, and only until the next Update
        // recomputes it.
        if (GameManager.instance.selectedBubble1 != null)
        {
            BtnPop.interactable = true;
        }
    }

    public void ShowSwapDirection()
    {
    }

    public void OnPopClick()
    {
        BtnPop.interactable = false;

        // This assigns the list reference, so this field and the player's list are the same
        // object.
        AttackArray = GameManager.instance.playerData.Attack_Array;

    }

    void Update()
    {
        // Change buttons according to playermode
        switch(GameManager.instance.playerAction)
        {
            // Action 0 locks both buttons, 1 allows pop only and 2 allows sort only; any other
            // value, such as 3, locks both.
            case 0:
                BtnPop.interactable = false;
                BtnSort.interactable = false;
                break;
            case 1:
                BtnPop.interactable = true;
                BtnSort.interactable = false;
                break;
            case 2:
                BtnPop.interactable = false;
                BtnSort.interactable = true;
                break;
            default:
                BtnPop.interactable = false;
                BtnSort.interactable = false;
                break;
        }
        EnableAttack(GameManager.instance.AttackCheck());

        updateEnemyHP();
    }

    public void EnableAttack(bool isEnable)
    {
        BtnAttack.interactable = isEnable;
    }

    private void updateEnemyHP()
    {
        // The label reads current/maximum, for example 40/100 HP, where the maximum is the Health
        // entry for the player's current stage.
        EnemyHPText.text = GameManager.instance.health.ToString() + "/" + GameManager.instance.enemyData.GetEnemyData("Health", GameManager.instance.playerData.currentStage).ToString() + " HP";


    }

    /// <summary>
    /// Run with StartCoroutine. It shows three red phases separated by white ones, each held for
    /// about 0.1 s of frame time, and ends white after roughly 0.5 s.
    /// </summary>
    public IEnumerator DamageAnim()
    {
        EnemyHPText.color = Color.red;
        EnemyNameText.color = Color.red;
        EnemyImage.color = Color.red;

        float elapsedTime = 0f;

        // Time.deltaTime adds up once per frame, so each phase lasts at least 0.1 s and can
        // overrun by one frame.
        while (elapsedTime < 0.1f)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        EnemyHPText.color = Color.white;
        EnemyNameText.color = Color.white;
        EnemyImage.color = Color.white;

        elapsedTime = 0f;

        while (elapsedTime < 0.1f)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        EnemyHPText.color = Color.red;
        EnemyNameText.color = Color.red;
        EnemyImage.color = Color.red;

        elapsedTime = 0f;

        while (elapsedTime < 0.1f)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        EnemyHPText.color = Color.white;
        EnemyNameText.color = Color.white;
        EnemyImage.color = Color.white;

        elapsedTime = 0f;

        while (elapsedTime < 0.1f)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        EnemyHPText.color = Color.red;
        EnemyNameText.color = Color.red;
        EnemyImage.color = Color.red;

        elapsedTime = 0f;

        while (elapsedTime < 0.1f)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        EnemyHPText.color = Color.white;
        EnemyNameText.color = Color.white;
        EnemyImage.color = Color.white;
    }
}
