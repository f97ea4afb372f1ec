/*
 * Runs the battle as a state machine on currentMode, checked every frame in Update. Mode -1 shows
 * the menu, 0 loads the current stage's enemy and starts the intro cutscene, and 1 deals fresh
 * bubbles. Mode 2 watches for a win or a loss, and 4 and 5 show the win and lose screens. Cutscene
 * coroutines and WinTransition move the mode on when they finish. Bubbles drive Swap and PopBubble
 * through the shared selection fields, and an attack runs as a coroutine that scores the bubbles
 * in Attack_Array and removes them from the front of player_Bubbles.
 */
using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GameManager : MonoBehaviour
{
    public PlayerData playerData;
    public EnemyData enemyData;
    public AudioManager audioManager;
    public GameUIManager gameUIManager;

    public GameObject bubble;
    public int health;
    public int diceNum;
    public int bubbleNum;

    //Speech Scene
    public string name;
    public string dialogue;
    public Texture enemyImage;

    public GameObject menuCanvas, gameCanvas, winCanvas, loseCanvas, introSceneCanvas, loseSceneCanvas;

    public TMP_Text bossName;
    public RawImage bossImage;

    public TMP_Text calculator;

    /// <summary>
    /// Set in Awake; other scripts reach the manager through it.
    /// </summary>
    public static GameManager instance { get; private set; }

    /// <summary>
    /// Modes with no branch in Update, such as 6, 7 and 8, leave the screen to a running coroutine
    /// until it sets the next mode.
    /// </summary>
    public int currentMode;
    /// <summary>
    /// Bubble clicks set 0 when the selection is cleared, 1 for a chosen unpopped bubble and 2 for
    /// a chosen popped one; at 3, the next click on a popped bubble performs a swap.
    /// </summary>
    public int playerAction;

    public GameObject selectedBubble1;
    public GameObject selectedBubble2;

    /// <summary>
    /// Counts the swaps made since the last attack; each one takes one point off the next attack's
    /// damage, and Attack resets it.
    /// </summary>
    private int swapCount;

    public bool swappingDone;

    // Set while an attack plays out, so its bubbles can't be used for a second attack and no new
    // bubble joins them.
    private bool attacking;

    void Awake()
    {
        // Destroying the older instance removes only that component, not its GameObject, and the
        // newest manager becomes the instance.
        if (instance != null) Destroy(instance);
        instance = this;
    }

    private void Start()
    {
        audioManager.idle.Play();
    }

    /// <summary>
    /// Modes 1 to 5 each show one canvas (menu, game, win, lose, intro) and hide the rest. Mode 6
    /// hides all but loseSceneCanvas and leaves it as it was, so callers enable that canvas
    /// themselves.
    /// </summary>
    private void SwapUI(int mode)
    {
        if (mode == 1)
        {
            menuCanvas.SetActive(true);
            gameCanvas.SetActive(false);
            winCanvas.SetActive(false);
            loseCanvas.SetActive(false);
            introSceneCanvas.SetActive(false);
            loseSceneCanvas.SetActive(false);
        }
        if (mode == 2)
        {
            menuCanvas.SetActive(false);
            gameCanvas.SetActive(true);
            winCanvas.SetActive(false);
            loseCanvas.SetActive(false);
            introSceneCanvas.SetActive(false);
            loseSceneCanvas.SetActive(false);
        }
        if (mode == 3)
        {
            menuCanvas.SetActive(false);
            gameCanvas.SetActive(false);
            winCanvas.SetActive(true);
            loseCanvas.SetActive(false);
            introSceneCanvas.SetActive(false);
            loseSceneCanvas.SetActive(false);
        }
        if (mode == 4)
        {
            menuCanvas.SetActive(false);
            gameCanvas.SetActive(false);
            winCanvas.SetActive(false);
            loseCanvas.SetActive(true);
            introSceneCanvas.SetActive(false);
            loseSceneCanvas.SetActive(false);
        }
        if (mode == 5)
        {
            menuCanvas.SetActive(false);
            gameCanvas.SetActive(false);
            winCanvas.SetActive(false);
            loseCanvas.SetActive(false);
            introSceneCanvas.SetActive(true);
            loseSceneCanvas.SetActive(false);
        }
        if (mode == 6)
        {
            menuCanvas.SetActive(false);
            gameCanvas.SetActive(false);
            winCanvas.SetActive(false);
            loseCanvas.SetActive(false);
            introSceneCanvas.SetActive(false);
        }
    }

    void Update()
    {
        if (currentMode == -1)
        {
            SwapUI(1);
        }
        else if (currentMode == 0)
        {
            // This branch runs for a single frame: it reads the stage's health, die size and
            // bubble count, starts the intro cutscene and waits in mode 6 until the cutscene sets
            // mode 1.
            audioManager.idle.Stop();
            audioManager.mainGame.Play();
            SwapUI(5);
            health = enemyData.GetEnemyData("Health", playerData.currentStage);
            diceNum = enemyData.GetEnemyData("Dice", playerData.currentStage);
            bubbleNum = enemyData.GetEnemyData("Bubble", playerData.currentStage);
            name = enemyData.GetEnemyName(playerData.currentStage);
            bossName.text = name;
            dialogue = enemyData.GetEnemySpeech(playerData.currentStage);
            enemyImage = enemyData.GetEnemyTexture(playerData.currentStage);
            bossImage.texture = enemyImage;
            introSceneCanvas.GetComponent<EnemyIntroScene>().PlayCutscene(enemyImage, name);
            currentMode = 6;
        }
        else if (currentMode == 1)
        {
            SwapUI(2);
            // Old bubbles are destroyed first so a new round never mixes leftovers with the new
            // hand.
            for (int i = 0; i < playerData.player_Bubbles.Count; i++)
            {
                Destroy(playerData.player_Bubbles[i]);
            }
            playerData.player_Bubbles.Clear();
            for (int i = 0; i < bubbleNum; i++)
            {
                GameObject newBubble = Instantiate(bubble);
                newBubble.transform.parent = gameCanvas.transform.Find("Frame");
                newBubble.GetComponent<Bubble>().currentPlace = i;
                newBubble.GetComponent<Bubble>().previousPlace = i;
                newBubble.GetComponent<Bubble>().maxNum = diceNum;
                // The integer Random.Range excludes its maximum, so a diceNum of 6 gives 1 to 6.
                int rand = Random.Range(1, diceNum+1);
                newBubble.GetComponent<Bubble>().number = rand;
                // The GameObject name carries the number, because a popped bubble displays its
                // name.
                newBubble.name = rand.ToString();
                playerData.player_Bubbles.Add(newBubble);
            }
            currentMode++;
        }
        else if (currentMode == 2)
        {
            SwapUI(2);
            // Mode 8 is set at once so the next frame does not start a second WinTransition.
            if(health <= 0)
            {
                currentMode = 8;
                StartCoroutine(WinTransition());
            }
            // Running out of bubbles counts as a loss only while the boss still has health, so
            // an attack that beats the boss with the last bubbles wins.
            else if (playerData.player_Bubbles.Count() <= 0)
            {
                // Mode 7 stops this branch from running again while the dialogue cutscene plays;
                // the cutscene then sets mode 5.
                currentMode = 7;
                SwapUI(6);
                loseSceneCanvas.SetActive(true);
                loseSceneCanvas.GetComponent<EnemyDialogueScene>().PlayCutscene(enemyImage, dialogue);
                audioManager.mainGame.Stop();
                audioManager.idle.Play();
                audioManager.lose.Play();
            }
        }
        else if (currentMode == 4)
        {
            SwapUI(3);
        }
        else if (currentMode == 5)
        {
            SwapUI(4);
        }
    }

    private IEnumerator WinTransition()
    {
        yield return new WaitForSeconds(1f);
        // The stage advances before the win screen, so the next mode 0 loads the following enemy.
        playerData.currentStage++;
        currentMode = 4;
        audioManager.mainGame.Stop();
        audioManager.idle.Play();
        audioManager.win.Play();
    }

    /// <summary>
    /// Plays the coffee animation on every call but reorders only when both selections are set. The
    /// two bubbles trade places in player_Bubbles and in Attack_Array at the same indices, then
    /// both selections clear and swapCount rises.
    /// </summary>
    public void Swap()
    {
        PlayerAnimationManager.instance.PlayCoffee();
        if (selectedBubble1 != null && selectedBubble2 != null)
        {
            // The indices come only from player_Bubbles. They fit Attack_Array because PopBubble
            // keeps popped bubbles at the front of player_Bubbles in the same order as
            // Attack_Array.
            int indexOfFirstBubble = playerData.player_Bubbles.IndexOf(selectedBubble1);
            int indexOfSecondBubble = playerData.player_Bubbles.IndexOf(selectedBubble2);
            Swap(playerData.player_Bubbles, indexOfFirstBubble, indexOfSecondBubble);
            Swap(playerData.Attack_Array, indexOfFirstBubble, indexOfSecondBubble);

            //clear both selections after swapping
            selectedBubble1 = null;
            selectedBubble2 = null;
            swapCount++;
        }
    }
    /// <summary>
    /// Pops selectedBubble1 only if it is unpopped and no attack is running. It moves the bubble
    /// just behind those already popped and appends it to Attack_Array.
    /// </summary>
    public void PopBubble()
    {
        PlayerAnimationManager.instance.PlayCoffee();
        if (selectedBubble1 != null)
        {
            Bubble selectedBubbleComponent = selectedBubble1.GetComponent<Bubble>();
            // No bubble pops while an attack plays out, which would use it up uncounted.
            if (selectedBubbleComponent != null && selectedBubbleComponent.isPop == false && !attacking)
            {
                selectedBubbleComponent.isPop = true;
                int tally = 0;
                audioManager.countingNumbers.Play();
                // Counts popped bubbles until it meets an unpopped one or the selected one. With
                // [A*, B*, C, D] and D selected, tally is 2 at C, so D moves to index 2, giving
                // [A, B, D, C]. The loop breaks right after the list changes, so the enumerator
                // never advances over the altered list.
                foreach (var obj in playerData.player_Bubbles)
                {
                    if (obj.GetComponent<Bubble>().isPop && obj != selectedBubble1)
                    {
                        tally++;
                    }
                    else
                    {
                        playerData.player_Bubbles.Remove(selectedBubble1);
                        playerData.player_Bubbles.Insert(tally, selectedBubble1);
                        playerData.Attack_Array.Add(selectedBubble1);
                        break;
                    }
                }
            }
        }
        // The selection clears whether or not a pop happened.
        selectedBubble1 = null;
    }

    public bool AttackCheck()
    {
        // An attack needs at least two popped bubbles in ascending order and none under way.
        if (attacking || playerData.Attack_Array.Count() < 2)
        {
            return false;
        }
        else
        {
            // Equal neighbours pass, so the numbers 2, 3, 3 are in order while 4, 2 are not.
            return CheckIfInOrder(playerData.Attack_Array);
        }
    }
    /// <summary>
    /// Does not call AttackCheck itself, so callers must confirm the attack is allowed before
    /// calling.
    /// </summary>
    public void PlayerAttack()
    {
        StartCoroutine(Attack());
    }

    private IEnumerator Attack()
    {
        // Set first so PopBubble and AttackCheck refuse while damage is worked out.
        attacking = true;
        PlayerAnimationManager.instance.PlayTyping();
        StartCoroutine(gameUIManager.DamageAnim());
        float damage = 0;
        foreach (var obj in playerData.Attack_Array)
        {
            damage += obj.GetComponent<Bubble>().number;
        }
        audioManager.damageEnemy.Play();
        yield return new WaitForSeconds(0.15f);
        calculator.text = damage.ToString();
        yield return new WaitForSeconds(0.15f);
        calculator.text = damage.ToString() + "-" + swapCount.ToString();
        yield return new WaitForSeconds(0.15f);
        calculator.text = damage.ToString() + "-" + swapCount.ToString() + "+2*" + playerData.Attack_Array.Count().ToString();
        yield return new WaitForSeconds(0.15f);
        calculator.text = damage.ToString() + "-" + swapCount.ToString() + "+2*" + playerData.Attack_Array.Count().ToString() + " = " + ((int)System.Math.Round(damage - swapCount + (2 * playerData.Attack_Array.Count()))).ToString() + " DMG";
        // Damage is the sum of the numbers, minus swaps, plus 2 per bubble. For example, 2, 3 and
        // 5 with one swap give 10 - 1 + 2*3 = 15, shown as "10-1+2*3 = 15 DMG". Health may drop
        // below 0, and mode 2 treats anything up to 0 as a win.
        damage = damage - swapCount + (2 * playerData.Attack_Array.Count());
        health = health - (int)System.Math.Round(damage);
        // The attacking bubbles are the first tally entries of player_Bubbles, so removing index 0
        // that many times destroys exactly those bubbles.
        int tally = playerData.Attack_Array.Count();
        playerData.Attack_Array.Clear();
        for (int i = 0; i < tally; i++)
        {
            Destroy(playerData.player_Bubbles[0]);
            playerData.player_Bubbles.RemoveAt(0);
        }
        swapCount = 0;
        // The flag drops before the final 1.5 second wait, so new pops and attacks may begin while
        // the result is still shown.
        attacking = false;
        yield return new WaitForSeconds(1.5f);
        calculator.text = "";
    }

    /// <summary>
    /// Works on any IList; for a List, an index of -1 from a failed IndexOf throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static void Swap<T>(IList<T> list, int indexA, int indexB)
    {
        T tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
    }

    /// <summary>
    /// A list of zero or one item counts as in order.
    /// </summary>
    private bool CheckIfInOrder(List<GameObject> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            Bubble bubbleA = list[i].GetComponent<Bubble>();
            Bubble bubbleB = list[i + 1].GetComponent<Bubble>();
            if (bubbleA.number > bubbleB.number)
            {
                return false; // Not sorted in ascending order
            }
        }

        return true; // All elements are in order
    }
}
