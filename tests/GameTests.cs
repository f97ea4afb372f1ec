/*
 * Tests drive a GameScene through text commands ("click" by button name, "wait" in seconds,
 * "bubble" by list index, "mouse", "pick" and "look" for a text snapshot). They check GameManager
 * state and that snapshot. Stage, Pop and Attack chain into the usual turn: start and sit through
 * the intro, fix the rolls, pop bubbles, then attack with a mid-attack check of the calculator.
 * Each helper reads the same GameManager the scene holds, so a helper's effects carry into the
 * next one within a test.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// GameManager.instance and PlayerAnimationManager.instance are static, so one scene runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, each driven the way a player does, through the start's commands. Stage 1 has
/// 30 health and six bubbles of a four-faced die.
/// </summary>
public class GameTests
{
    // Starts stage 1 and sets the first bubbles' rolls, top first.
    private static GameScene Stage(params int[] numbers)
    {
        // A fresh scene opens on the menu; "wait 6" covers the intro, which is still showing at
        // 2.5 seconds and gone by 6 in the start test below.
        var scene = new GameScene();
        scene.Run("click Start");
        scene.Run("wait 6");
        // More numbers than the stage has bubbles (six in stage 1) makes the list indexer throw
        // ArgumentOutOfRangeException.
        for (int i = 0; i < numbers.Length; i++)
        {
            Bubbles(scene)[i].GetComponent<Bubble>().number = numbers[i];
            // The name is kept equal to the roll because the start test shows the game names each
            // bubble after its number, and later checks read names.
            Bubbles(scene)[i].name = numbers[i].ToString();
        }
        return scene;
    }

    private static List<GameObject> Bubbles(GameScene scene)
    {
        // Callers that compare before and after an action copy this with ToList, since the game
        // may reorder the list itself.
        return scene.gameManager.playerData.player_Bubbles;
    }

    private static void Pop(GameScene scene, params int[] bubbles)
    {
        // Each index is read against the list as it stands after the previous pop, because a
        // popped bubble moves to the front behind those popped before it; popping index 2 then 3
        // takes the original third and fourth.
        foreach (int bubble in bubbles)
        {
            scene.Run("bubble " + bubble);
            scene.Run("click Pop");
        }
    }

    private static void Attack(GameScene scene, string calculator)
    {
        scene.Run("click Attack");
        // The calculator line is checked 0.6 seconds into the attack, and the further 1.6 seconds
        // let the attack end before the caller's next command.
        scene.Run("wait 0.6");
        Assert.Equal(calculator, scene.gameManager.calculator.text);
        scene.Run("wait 1.6");
    }

    private static bool Interactable(GameScene scene, string button)
    {
        // Buttons are looked up by object name directly under the game canvas.
        return scene.gameManager.gameCanvas.transform.Find(button).GetComponent<Button>().interactable;
    }

    [Fact]
    public void OpeningShowsTheMenuWithMusicAndAGrowingTitle()
    {
        var scene = new GameScene();
        TMP_Text title = scene.gameManager.menuCanvas.transform.Find("Title").GetComponent<TMP_Text>();
        var titles = new List<string> { title.text };
        // Over 325 frames each new title text is recorded once, so the list holds the sequence of
        // distinct titles.
        for (int frame = 0; frame < 325; frame++)
        {
            scene.Run("wait 0");
            if (title.text != titles.Last())
            {
                titles.Add(title.text);
            }
        }

        Assert.True(scene.gameManager.menuCanvas.activeInHierarchy);
        Assert.True(scene.gameManager.audioManager.idle.isPlaying);
        // Range(2, 9) gives two to ten o's, so the title grows by one o per step from "Bubble
        // Soort" to ten o's and then snaps back to "Bubble Sort".
        IEnumerable<string> growing = Enumerable.Range(2, 9).Select(os => "Bubble S" + new string('o', os) + "rt");
        Assert.Equal(growing.Prepend("Bubble Sort").Append("Bubble Sort"), titles);
    }

    [Fact]
    public void TutorialOpensAndCloses()
    {
        var scene = new GameScene();
        GameObject panel = scene.gameManager.menuCanvas.transform.Find("TutorialPanel").gameObject;

        scene.Run("click Tutorial");
        Assert.True(panel.activeSelf);
        scene.Run("click Close");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void StartPlaysTheIntroThenShowsTheStageWithItsBubbles()
    {
        var scene = new GameScene();
        scene.Run("click Start");
        scene.Run("wait 2.5");
        // The snapshot at 2.5 seconds falls inside the intro and the one at 6 seconds falls in
        // play.
        string intro = scene.Run("look");
        scene.Run("wait 3.5");
        string game = scene.Run("look");

        Assert.Contains("Intro\n", intro);
        Assert.Contains("EnemyName \"Intern Ivy\"", intro);
        Assert.Contains("EnemyImage [Intern Ivy]", intro);
        Assert.True(scene.gameManager.gameCanvas.activeSelf);
        Assert.Equal(6, Bubbles(scene).Count);
        Assert.All(Bubbles(scene), bubble =>
        {
            // Stage 1 rolls a four-faced die, so every number lies in 1 to 4.
            Assert.InRange(bubble.GetComponent<Bubble>().number, 1, 4);
            Assert.Equal(bubble.GetComponent<Bubble>().number.ToString(), bubble.name);
            Assert.True(bubble.transform.Find("D4").gameObject.activeSelf);
            Assert.False(bubble.transform.Find("D6").gameObject.activeSelf);
        });
        Assert.Contains("HP \"30/30 HP\"", game);
        Assert.Contains("BubblesLeft \"Bubbles: 6\"", game);
    }

    [Fact]
    public void ABubbleClickSelectsItAndASecondClearsIt()
    {
        GameScene scene = Stage();
        GameObject first = Bubbles(scene)[0];

        scene.Run("bubble 0");
        Assert.Equal(first, scene.gameManager.selectedBubble1);
        Assert.Equal(Color.yellow, first.GetComponent<RawImage>().color);
        Assert.True(Interactable(scene, "Pop"));

        // Clicking the selected bubble again deselects it, restores its colour and disables Pop.
        scene.Run("bubble 0");
        Assert.Null(scene.gameManager.selectedBubble1);
        Assert.Equal(Color.white, first.GetComponent<RawImage>().color);
        Assert.False(Interactable(scene, "Pop"));
    }

    [Fact]
    public void PopRevealsTheSelectedBubbleAndLinesItUpBehindThoseBefore()
    {
        GameScene scene = Stage(2, 3, 1, 4);
        GameObject third = Bubbles(scene)[2], fourth = Bubbles(scene)[3];

        Pop(scene, 2);
        Assert.Equal(new[] { third }, scene.gameManager.playerData.Attack_Array);
        Assert.Equal(third, Bubbles(scene)[0]);
        Pop(scene, 3);
        Assert.Equal(new[] { third, fourth }, scene.gameManager.playerData.Attack_Array);
        Assert.Equal(fourth, Bubbles(scene)[1]);
        // The roll is revealed 0.2 seconds after the pop, when the number text replaces the die
        // face.
        scene.Run("wait 0.2");
        Assert.Equal("1", third.transform.Find("Text").GetComponent<TMP_Text>().text);
        Assert.True(third.transform.Find("Text").gameObject.activeSelf);
        Assert.False(third.transform.Find("D4").gameObject.activeSelf);
        Assert.Contains("Player [drink", scene.Run("look"));

        List<GameObject> before = Bubbles(scene).ToList();
        // With nothing selected after the last pop, Pop changes neither the order nor the attack
        // list.
        scene.Run("click Pop");
        Assert.Equal(before, Bubbles(scene));
        Assert.Equal(2, scene.gameManager.playerData.Attack_Array.Count);
    }

    [Fact]
    public void SortSwapsAPoppedBubbleWithItsNeighbourAtAPointEach()
    {
        GameScene scene = Stage(1, 4, 3);
        Pop(scene, 0, 1, 2);
        GameObject one = Bubbles(scene)[0], four = Bubbles(scene)[1], three = Bubbles(scene)[2];

        scene.Run("bubble 0");
        scene.Run("click Sort");
        // Index 2 is not beside the selected index 0, so no swap happens and the roll is
        // untouched.
        scene.Run("bubble 2");
        Assert.Equal(new[] { one, four, three }, Bubbles(scene).Take(3));
        Assert.Equal(1, one.GetComponent<Bubble>().number);

        // Swapping the neighbours costs each a point: four goes 4 to 3 and one goes 1 to 0, and
        // names follow the new rolls.
        scene.Run("bubble 1");
        Assert.Equal(new[] { four, one, three }, Bubbles(scene).Take(3));
        Assert.Equal(Bubbles(scene).Take(3), scene.gameManager.playerData.Attack_Array);
        Assert.Equal(new[] { "3", "0" }, new[] { four.name, one.name });
        Assert.Equal(0, one.GetComponent<Bubble>().number);

        // The second swap puts the pair back; one, already at 0, stays at 0 while four drops from
        // 3 to 2.
        scene.Run("click Sort");
        scene.Run("bubble 1");
        Assert.Equal(new[] { one, four, three }, scene.gameManager.playerData.Attack_Array);
        Assert.Equal(new[] { 0, 2 }, new[] { one.GetComponent<Bubble>().number, four.GetComponent<Bubble>().number });
    }

    [Fact]
    public void AttackNeedsAnAscendingRunAndDealsItsSumLessSwapsPlusTwoABubble()
    {
        GameScene scene = Stage(4, 3, 3, 4, 2, 2);
        // A single popped bubble is not enough to attack, and 4 then 3 is a descending run.
        Pop(scene, 0);
        Assert.False(Interactable(scene, "Attack"));
        Pop(scene, 1);
        Assert.False(Interactable(scene, "Attack"));
        // Swapping 4 and 3 costs each a point, leaving 2 then 3, ascending.
        scene.Run("bubble 1");
        scene.Run("click Sort");
        scene.Run("bubble 0");
        Assert.True(Interactable(scene, "Attack"));
        // 2 plus 3 gives 5, less the one swap, plus 2 for each of the two bubbles: 8 damage,
        // taking 30 to 22.
        Attack(scene, "5-1+2*2 = 8 DMG");
        Assert.Equal(22, scene.gameManager.health);

        // The remaining bubbles are 3, 4, 2, 2, so popping indices 0 and 1 queues 3 then 4.
        Pop(scene, 0, 1);
        scene.Run("click Attack");
        // This snapshot is taken on the press, while the boss name and HP flash red and HP still
        // reads 22.
        string flashing = scene.Run("look");
        // Neither a second press nor a pop while the attack plays out changes it.
        scene.Run("click Attack");
        scene.Run("wait 0.2");
        Assert.Contains("Player [pressed", scene.Run("look"));
        Pop(scene, 2);
        scene.Run("wait 0.4");
        // Only the first press counts and the pop during the attack is ignored: 3 plus 4, no
        // swaps, plus 4 for two bubbles gives 11, taking 22 to 11.
        Assert.Equal("7-0+2*2 = 11 DMG", scene.gameManager.calculator.text);
        Assert.Equal(11, scene.gameManager.health);
        Assert.Equal(2, Bubbles(scene).Count);
        Assert.Contains("BossName \"Intern Ivy\" red", flashing);
        Assert.Contains("HP \"22/30 HP\" red", flashing);
        Assert.Contains("BossName \"Intern Ivy\"\n", scene.Run("look"));

        // The two leftover 2s make an equal run, which still enables Attack.
        Pop(scene, 0, 1);
        Assert.True(Interactable(scene, "Attack"));
    }

    [Fact]
    public void BeatingTheBossShowsTheWinScreenAndNextStartsStageTwo()
    {
        // Five 4s deal 20 plus 2 times 5, exactly 30, so health reaches 0.
        GameScene scene = Stage(4, 4, 4, 4, 4);
        Pop(scene, 0, 1, 2, 3, 4);
        scene.Run("click Attack");
        scene.Run("wait 0.7");
        Assert.Equal(0, scene.gameManager.health);
        // The second before the win screen is not play: a bubble click does nothing.
        scene.Run("bubble 0");
        Assert.Null(scene.gameManager.selectedBubble1);
        Assert.False(scene.gameManager.winCanvas.activeSelf);

        // After the second-long pause the win screen shows, the stage counter advances and the win
        // sound plays once.
        scene.Run("wait 1");
        Assert.True(scene.gameManager.winCanvas.activeSelf);
        Assert.Equal(2, scene.gameManager.playerData.currentStage);
        Assert.Contains("win x1", scene.Run("look"));

        scene.Run("click Next");
        // Stage 2 brings a new boss with 40 HP and seven bubbles on a six-sided die.
        scene.Run("wait 6");
        Assert.Contains("BossName \"Printer Pete\"", scene.Run("look"));
        Assert.Equal(40, scene.gameManager.health);
        Assert.Equal(7, Bubbles(scene).Count);
        Assert.All(Bubbles(scene), bubble => Assert.True(bubble.transform.Find("D6").gameObject.activeSelf));
    }

    [Fact]
    public void BeatingTheBossWithTheLastBubblesWinsAndNeverPlaysTheLoseScene()
    {
        GameScene scene = Stage(1, 1, 4, 4, 4, 4);
        Pop(scene, 0, 1);
        // Two 1s deal 6, leaving 24; the four 4s then deal 16 plus 8, exactly 24, using the last
        // bubbles.
        Attack(scene, "2-0+2*2 = 6 DMG");
        Pop(scene, 0, 1, 2, 3);
        scene.Run("click Attack");
        // Nine seconds is enough for the lose scene to have started had running out of bubbles
        // triggered it.
        scene.Run("wait 9");

        Assert.Empty(Bubbles(scene));
        Assert.True(scene.gameManager.winCanvas.activeSelf);
        Assert.Equal(2, scene.gameManager.playerData.currentStage);
        // The snapshot's last line lists the sounds played.
        string sounds = scene.Run("look").Split('\n').Last();
        Assert.Contains("win x1", sounds);
        Assert.DoesNotContain("lose", sounds);
    }

    [Fact]
    public void RunningOutOfBubblesPlaysTheBossSpeechThenTheLoseScreenAndRetryReplays()
    {
        GameScene scene = Stage(1, 1, 1, 1, 1, 1);
        // Three attacks of 6 use all six bubbles but leave the boss at 12 HP, which triggers the
        // lose scene.
        for (int attack = 0; attack < 3; attack++)
        {
            Pop(scene, 0, 1);
            Attack(scene, "2-0+2*2 = 6 DMG");
        }
        string speech = scene.Run("look");

        Assert.Contains("LoseScene\n", speech);
        Assert.Contains("EnemyName \"Fetch me a coffee on your way out.\"", speech);
        Assert.Contains("lose x1", speech);
        // After six seconds the speech gives way to the lose screen.
        scene.Run("wait 6");
        Assert.True(scene.gameManager.loseCanvas.activeSelf);
        Assert.False(scene.gameManager.loseSceneCanvas.activeSelf);

        scene.Run("click Retry");
        // Retry restarts stage 1 with full health and a fresh set of six bubbles.
        scene.Run("wait 6");
        Assert.Equal(1, scene.gameManager.playerData.currentStage);
        Assert.Equal(30, scene.gameManager.health);
        Assert.Equal(6, Bubbles(scene).Count);
    }

    [Fact]
    public void TheSceneryFlickersAnimatesFollowsTheMouseAndTurns()
    {
        var scene = new GameScene();
        Light light = Object.FindObjectsOfType<Light>(false).Single();
        RawImage monitor = Object.FindObjectsOfType<ObjectAnimationManager>(false).Single().GetComponent<RawImage>();
        Transform background = Object.FindObjectsOfType<ParallaxEffect>(false).Single().transform;
        Transform[] rotators = new[] { "Rotator", "Rotator1", "Rotator2" }.Select(name => Object.FindObjectsOfType<Transform>(false).Single(found => found.name == name)).ToArray();
        Vector3[] angles = rotators.Select(rotator => rotator.localEulerAngles).ToArray();
        var frames = new List<string> { monitor.texture.name };
        bool wentOff = false;
        // The mouse is placed at 1920, 1080 before the frames run, and the background ends with
        // both local coordinates below -30.
        scene.Run("mouse 1920 1080");
        for (int frame = 0; frame < 620; frame++)
        {
            scene.Run("wait 0");
            // The light only has to go off on some frame; the later check shows it ends back on.
            wentOff |= !light.enabled;
            if (monitor.texture.name != frames.Last())
            {
                frames.Add(monitor.texture.name);
            }
        }

        Assert.True(wentOff);
        Assert.True(light.enabled);
        // Only the first four distinct monitor textures are checked, showing the three frames
        // cycle back to the first.
        Assert.Equal(new[] { "monitor 0", "monitor 1", "monitor 2", "monitor 0" }, frames.Take(4));
        Assert.True(background.localPosition.x < -30f && background.localPosition.y < -30f);
        Assert.All(Enumerable.Range(0, 3), i => Assert.NotEqual(angles[i], rotators[i].localEulerAngles));
    }

    [Fact]
    public void TheDropdownSampleAsksForASelectionThenShowsBothValues()
    {
        var scene = new GameScene();
        TMP_Text text = Object.FindObjectsOfType<DropdownSample>(false).Single().transform.Find("Text").GetComponent<TMP_Text>();

        // Show with neither dropdown picked reports an error instead of values.
        scene.Run("click Show");
        Assert.Equal("Error: Please make a selection", text.text);
        // The picked indices appear in the result as "2 - 1", first dropdown first.
        scene.Run("pick Dropdown 2");
        scene.Run("pick DropdownWithPlaceholder 1");
        scene.Run("click Show");
        Assert.Equal("Selected values:\n2 - 1", text.text);
    }

    [Fact]
    public void EnemyDataGivesNothingOutsideTheFourStagesOrForAnUnknownTarget()
    {
        EnemyData enemyData = new GameScene().gameManager.enemyData;

        // Stages 0 and 5 fall outside the four stages and yield empty text, no texture and 0.
        foreach (int stage in new[] { 0, 5 })
        {
            Assert.Equal("", enemyData.GetEnemyName(stage));
            Assert.Equal("", enemyData.GetEnemySpeech(stage));
            Assert.Null(enemyData.GetEnemyTexture(stage));
            Assert.Equal(0, enemyData.GetEnemyData("Health", stage));
        }
        // The field name is matched by case, so "health" gives 0 where "Health" is the known
        // field.
        Assert.Equal(0, enemyData.GetEnemyData("health", 1));
    }
}
