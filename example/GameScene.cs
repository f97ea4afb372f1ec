/*
 * Builds the game world in code and drives it from typed commands. The constructor clears the
 * engine and creates the GameManager with its player, enemy and audio data. It then builds the
 * menu, game, win and lose canvases with their buttons wired to the game's scripts, two cutscene
 * canvases, an inactive bubble prefab and some decorative objects, and runs one frame so that
 * active components wake before any command. Run turns each command into a button click, a bubble
 * click, a dropdown pick, a mouse move, a wait or a text description of the scene. It then runs
 * one more frame unless an exception it does not catch escapes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene the game loads, built in code with every field wired as the inspector would set it,
/// and the typed commands that stand in for the mouse and the screen. Textures are blank
/// placeholders named after what they show.
/// </summary>
public class GameScene
{
    public readonly GameManager gameManager;
    public readonly GameUIManager gameUIManager;

    public GameScene()
    {
        // Clearing first means objects from an earlier scene do not show up in FindObjectsOfType
        // results, and the frame count and Time.time restart at zero.
        Engine.Clear();

        GameObject manager = new GameObject("GameManager");
        gameManager = manager.AddComponent<GameManager>();
        gameManager.currentMode = -1;
        gameManager.playerData = manager.AddComponent<PlayerData>();
        gameManager.playerData.Attack_Array = new List<GameObject>();
        gameManager.enemyData = manager.AddComponent<EnemyData>();
        // Each call fills six fields whose names are built from the round word. For example, "Two"
        // sets roundTwo_Health to 40, roundTwo_DiceNumber to 6 and roundTwo_BubbleNumber to 7, and
        // gives roundTwo_Tex a blank texture named "Printer Pete".
        Round(gameManager.enemyData, "One", "Intern Ivy", "Fetch me a coffee on your way out.", 30, 4, 6);
        Round(gameManager.enemyData, "Two", "Printer Pete", "Paper jam. Your career, that is.", 40, 6, 7);
        Round(gameManager.enemyData, "Three", "Manager Mona", "Let's circle back after you lose.", 50, 6, 8);
        Round(gameManager.enemyData, "Four", "Deadline Dora", "Time's up. It always was.", 70, 20, 8);
        gameManager.audioManager = manager.AddComponent<AudioManager>();
        // Each public field of AudioManager gets its own child object, named after the field, that
        // carries an AudioSource. AudioSource.Play records its object's name, so the sounds that
        // look reports carry these field names.
        foreach (FieldInfo sound in typeof(AudioManager).GetFields())
        {
            sound.SetValue(gameManager.audioManager, Child(manager, sound.Name).AddComponent<AudioSource>());
        }

        gameManager.menuCanvas = new GameObject("Menu");
        TextMeshProUGUI title = Text(gameManager.menuCanvas, "Title", "Bubble Sort");
        Set(title.gameObject.AddComponent<TitleUIController>(), "m_TextMeshProUGUI", title);
        Button start = Button(gameManager.menuCanvas, "Start");
        // Listeners run in the order they were added, so any listener added to the same button
        // later runs after this one.
        start.onClick.AddListener(start.gameObject.AddComponent<StartGame>().ButtonPressed);
        Button open = Button(gameManager.menuCanvas, "Tutorial");
        Tutorial tutorial = open.gameObject.AddComponent<Tutorial>();
        open.onClick.AddListener(tutorial.ButtonPressed_Open);
        // The panel is built active so that its Text and Close children can be added under it, and
        // only then hidden. While it is hidden, Click reports its Close button as not shown.
        tutorial.tutorial = Child(gameManager.menuCanvas, "TutorialPanel");
        Text(tutorial.tutorial, "Text", "Pop bubbles to see their numbers, sort them in ascending order, then attack.");
        Button(tutorial.tutorial, "Close").onClick.AddListener(tutorial.ButtonPressed_Close);
        tutorial.tutorial.SetActive(false);

        gameManager.gameCanvas = new GameObject("Game");
        Child(gameManager.gameCanvas, "Frame");
        gameManager.bossName = Text(gameManager.gameCanvas, "BossName", "");
        // The boss image starts with no texture, and look shows it as "no texture" until the game
        // sets one.
        gameManager.bossImage = Image(gameManager.gameCanvas, "BossImage", null);
        gameManager.calculator = Text(gameManager.gameCanvas, "Calculator", "");
        gameManager.playerData.bubblesLeft = Text(gameManager.gameCanvas, "BubblesLeft", "");
        gameUIManager = gameManager.gameCanvas.AddComponent<GameUIManager>();
        // The same GameUIManager instance is shared by the GameManager, the scene's own field and
        // the Sort listener, and ClickBubble calls it directly.
        gameManager.gameUIManager = gameUIManager;
        Set(gameUIManager, "EnemyHPText", Text(gameManager.gameCanvas, "HP", ""));
        Set(gameUIManager, "EnemyNameText", gameManager.bossName);
        Set(gameUIManager, "EnemyImage", gameManager.bossImage);
        Button pop = Button(gameManager.gameCanvas, "Pop");
        pop.onClick.AddListener(pop.gameObject.AddComponent<PopLisitener>().Pop);
        // A click on Pop runs PopLisitener.Pop first and GameUIManager.OnPopClick second.
        pop.onClick.AddListener(gameUIManager.OnPopClick);
        Button sort = Button(gameManager.gameCanvas, "Sort");
        SwapListenerr swap = sort.gameObject.AddComponent<SwapListenerr>();
        Set(swap, "gameUIManager", gameUIManager);
        sort.onClick.AddListener(swap.Swap);
        Button attack = Button(gameManager.gameCanvas, "Attack");
        attack.onClick.AddListener(attack.gameObject.AddComponent<AttackerListener>().Attack);
        Set(gameUIManager, "BtnPop", pop);
        Set(gameUIManager, "BtnSort", sort);
        Set(gameUIManager, "BtnAttack", attack);
        // The canvas is built active and hidden at the end. Its behaviours stay unawakened until
        // it is shown, because a frame wakes only components whose object is active in the
        // hierarchy.
        gameManager.gameCanvas.SetActive(false);

        gameManager.winCanvas = new GameObject("Win");
        Button next = Button(gameManager.winCanvas, "Next");
        next.onClick.AddListener(next.gameObject.AddComponent<StartGame>().ButtonPressed);
        gameManager.winCanvas.SetActive(false);
        gameManager.loseCanvas = new GameObject("Lose");
        Button retry = Button(gameManager.loseCanvas, "Retry");
        retry.onClick.AddListener(retry.gameObject.AddComponent<StartGame>().ButtonPressed);
        gameManager.loseCanvas.SetActive(false);
        gameManager.introSceneCanvas = Cutscene<EnemyIntroScene>("Intro");
        gameManager.loseSceneCanvas = Cutscene<EnemyDialogueScene>("LoseScene");

        // The bubble prefab sits under an inactive parent, so only its copies run.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The field holds the prefab itself, so the bubble's children and the Bubble component
        // below belong to it and are copied with it.
        gameManager.bubble = Image(prefabs, "Bubble", "bubble").gameObject;
        Bubble bubble = gameManager.bubble.AddComponent<Bubble>();
        bubble.text = Text(gameManager.bubble, "Text", "").gameObject;
        bubble.d4 = Image(gameManager.bubble, "D4", "d4").gameObject;
        bubble.d6 = Image(gameManager.bubble, "D6", "d6").gameObject;
        bubble.d20 = Image(gameManager.bubble, "D20", "d20").gameObject;
        // The number text and the three die images start hidden. Instantiate copies each object's
        // active flag, so every copy starts with them hidden as well.
        foreach (GameObject hidden in new[] { bubble.text, bubble.d4, bubble.d6, bubble.d20 })
        {
            hidden.SetActive(false);
        }

        // The player image is a root object with no parent. Its first texture, "idle 0", has the
        // same name as the first of the idle frames built below.
        PlayerAnimationManager player = Image(null, "Player", "idle 0").gameObject.AddComponent<PlayerAnimationManager>();
        player.idle = Frames("idle", 4);
        player.drink = Frames("drink", 4);
        player.pressed = Frames("pressed", 4);

        GameObject lamp = new GameObject("Light");
        // LightFlicker gets the Light on its own object. Describe prints that light's enabled flag
        // as "light on" or "light off".
        lamp.AddComponent<LightFlicker>().light = lamp.AddComponent<Light>();
        Image(null, "Monitor", "monitor 0").gameObject.AddComponent<ObjectAnimationManager>().images = Frames("monitor", 3);
        Image(null, "Background", "background").gameObject.AddComponent<ParallaxEffect>();
        new GameObject("Rotator").AddComponent<RotationY360perS>();
        new GameObject("Rotator1").AddComponent<RotationY360perS1>();
        // Only this third rotator gets xShitCode set, to 90; the other two keep their defaults.
        new GameObject("Rotator2").AddComponent<RotationY360perS2>().xShitCode = 90f;

        GameObject sample = new GameObject("DropdownSample");
        DropdownSample dropdowns = sample.AddComponent<DropdownSample>();
        Set(dropdowns, "text", Text(sample, "Text", ""));
        Set(dropdowns, "dropdownWithoutPlaceholder", Child(sample, "Dropdown").AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Child(sample, "DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // This dropdown starts at -1, while the other keeps the int default of 0.
        withPlaceholder.value = -1;
        Set(dropdowns, "dropdownWithPlaceholder", withPlaceholder);
        Button(sample, "Show").onClick.AddListener(dropdowns.OnButtonClick);

        // Loading the scene: every component wakes before the first command.
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one typed command, then runs one frame, and returns what it has to say.
    /// </summary>
    public string Run(string command)
    {
        // Empty entries are dropped, so "  look " gives one word. A blank line gives no words,
        // FirstOrDefault returns null for it, and only the frame after the switch runs.
        string[] words = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        string answer = "";
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "click":
                    // The remaining words are joined with single spaces, so "click   Next" looks
                    // for a button named "Next".
                    answer = Click(string.Join(" ", words.Skip(1)));
                    break;
                case "bubble":
                    answer = ClickBubble(int.Parse(words[1]));
                    break;
                case "pick":
                    // Only dropdowns on active objects are searched. A missing name makes First
                    // throw InvalidOperationException, which the catch below turns into "cannot
                    // do". The value is assigned directly, with no click.
                    Object.FindObjectsOfType<TMP_Dropdown>(false).First(dropdown => dropdown.name == words[1]).value = int.Parse(words[2]);
                    break;
                case "mouse":
                    // Both numbers are parsed with the invariant culture, and z is always 0.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                    break;
                case "wait":
                    // The frame count is the seconds divided by the 0.02 frame length, rounded.
                    // "wait 1" runs 50 frames and "wait 0.1" runs 5, each plus the frame after
                    // every command. A zero or negative time runs no extra frames.
                    for (int frame = (int)System.Math.Round(Number(words[1]) / Engine.FrameLength); frame > 0; frame--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "look":
                    answer = Look();
                    break;
                default:
                    answer = "commands: click NAME, bubble N, pick NAME N, mouse X Y, wait S, look";
                    break;
            }
        }
        catch (System.Exception error) when (error is System.FormatException || error is System.IndexOutOfRangeException || error is System.InvalidOperationException)
        {
            answer = "cannot do: " + command;
        }
        // This frame runs after successful, failed and empty commands alike, so each command
        // advances time by at least one frame.
        Engine.Frame();
        return answer;
    }

    private static string Click(string name)
    {
        // Inactive buttons are included, and the first one whose object is active in the hierarchy
        // is chosen. Where several buttons share a name, this picks the visible one, in creation
        // order.
        Button[] buttons = Object.FindObjectsOfType<Button>(true).Where(button => button.name == name).ToArray();
        Button shown = buttons.FirstOrDefault(button => button.gameObject.activeInHierarchy);
        if (shown == null)
        {
            return name + " is not shown";
        }
        if (!shown.interactable)
        {
            return name + " is not interactable";
        }
        // Invoking onClick runs every listener directly, so the interactable check above is the
        // only gate.
        shown.onClick.Invoke();
        return "";
    }

    private string ClickBubble(int index)
    {
        List<GameObject> bubbles = gameManager.playerData.player_Bubbles;
        // An index outside the list, including any index while the list is empty, or a bubble that
        // is hidden, gives the "not shown" message and sends nothing.
        if (index < 0 || index >= bubbles.Count || !bubbles[index].activeInHierarchy)
        {
            return "bubble " + index + " is not shown";
        }
        // OnMouseDown is sent to every MonoBehaviour on the bubble in place of a real mouse press,
        // and the UI manager is told afterwards.
        bubbles[index].SendMessage("OnMouseDown");
        gameUIManager.OnBubbleClick();
        return "";
    }

    /// <summary>
    /// What is on screen, in place of the renderer, then the sounds played since the last look.
    /// </summary>
    private static string Look()
    {
        var screen = new StringBuilder();
        // Only components on objects active in the hierarchy are found, so hidden canvases and the
        // inactive prefab root are left out. Roots appear in creation order.
        foreach (Transform root in Object.FindObjectsOfType<Transform>(false).Where(transform => transform.parent == null))
        {
            Describe(root, "", screen);
        }
        // Repeats are counted, so played sounds a, b, a are reported as "a x2, b x1".
        IEnumerable<string> sounds = Engine.played.GroupBy(sound => sound).Select(sound => sound.Key + " x" + sound.Count());
        screen.Append("sounds: " + (Engine.played.Count > 0 ? string.Join(", ", sounds) : "none"));
        // The list is emptied, so the next look reports only sounds played after this one.
        Engine.played.Clear();
        return screen.ToString();
    }

    private static void Describe(Transform shown, string indent, StringBuilder screen)
    {
        screen.Append(indent + shown.name);
        TMP_Text text = shown.GetComponent<TMP_Text>();
        if (text != null)
        {
            // Line breaks are escaped so that each object stays on a single output line.
            screen.Append(" \"" + text.text?.Replace("\n", "\\n") + "\"" + Tint(text.color));
        }
        RawImage image = shown.GetComponent<RawImage>();
        if (image != null)
        {
            screen.Append(" [" + (image.texture == null ? "no texture" : image.texture.name) + "]" + Tint(image.color));
        }
        // The position is printed only when it is not exactly the origin, with at most one
        // decimal. The cutscene's enemy name prints as " at (-1300, -275)".
        if (!shown.localPosition.Equals(new Vector3(0f, 0f, 0f)))
        {
            screen.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", shown.localPosition.x, shown.localPosition.y));
        }
        Vector3 angles = shown.localEulerAngles;
        // The angles are printed in whole degrees, and only when at least one of them is not zero.
        if (!angles.Equals(new Vector3(0f, 0f, 0f)))
        {
            screen.Append(string.Format(CultureInfo.InvariantCulture, " turned ({0:0}, {1:0}, {2:0})", angles.x, angles.y, angles.z));
        }
        Button button = shown.GetComponent<Button>();
        if (button != null)
        {
            screen.Append(button.interactable ? " button on" : " button off");
        }
        Light light = shown.GetComponent<Light>();
        if (light != null)
        {
            screen.Append(light.enabled ? " light on" : " light off");
        }
        screen.AppendLine();
        for (int i = 0; i < shown.childCount; i++)
        {
            // Only children active themselves are visited, and their parent was visited already,
            // so every line printed belongs to an object active in the hierarchy. Each level
            // indents by two more spaces.
            if (shown.GetChild(i).gameObject.activeSelf)
            {
                Describe(shown.GetChild(i), indent + "  ", screen);
            }
        }
    }

    private static string Tint(Color color)
    {
        // The comparison is exact on all four channels, so white with alpha 0.5 or any near-red
        // prints as " tinted".
        return color.Equals(Color.white) ? "" : color.Equals(Color.red) ? " red" : color.Equals(Color.yellow) ? " yellow" : " tinted";
    }

    private static float Number(string word)
    {
        // The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Round(EnemyData enemyData, string round, string name, string speech, int health, int dice, int bubbles)
    {
        Set(enemyData, "round" + round + "_Name", name);
        Set(enemyData, "round" + round + "_Speech", speech);
        Set(enemyData, "round" + round + "_Health", health);
        Set(enemyData, "round" + round + "_DiceNumber", dice);
        Set(enemyData, "round" + round + "_BubbleNumber", bubbles);
        Set(enemyData, "round" + round + "_Tex", new Texture2D { name = name });
    }

    /// <summary>
    /// The cutscene component gets its two borders, its enemy image and its enemy name, and the
    /// canvas is returned hidden. Its component therefore wakes only once the canvas is shown.
    /// </summary>
    private static GameObject Cutscene<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject canvas = new GameObject(name);
        T cutscene = canvas.AddComponent<T>();
        Set(cutscene, "borderUp", Image(canvas, "BorderUp", "border", 0f, 740f).gameObject);
        Set(cutscene, "borderDown", Image(canvas, "BorderDown", "border", 0f, -740f).gameObject);
        Set(cutscene, "enemyImage", Image(canvas, "EnemyImage", null, 1300f, -100f).gameObject);
        TextMeshProUGUI enemyName = Text(canvas, "EnemyName", "");
        // Text takes no position, so this one is set afterwards. The Vector2 converts to a Vector3
        // with z at 0.
        enemyName.transform.localPosition = new Vector2(-1300f, -275f);
        Set(cutscene, "enemyName", enemyName.gameObject);
        canvas.SetActive(false);
        return canvas;
    }

    private static Texture[] Frames(string name, int count)
    {
        // Frames are named with a space and a zero-based index, so Frames("idle", 4) gives "idle
        // 0" through "idle 3".
        return Enumerable.Range(0, count).Select(frame => new Texture2D { name = name + " " + frame }).ToArray<Texture>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the new object at the root.
        child.transform.parent = parent?.transform;
        return child;
    }

    private static TextMeshProUGUI Text(GameObject parent, string name, string text)
    {
        TextMeshProUGUI shown = Child(parent, name).AddComponent<TextMeshProUGUI>();
        shown.text = text;
        return shown;
    }

    private static RawImage Image(GameObject parent, string name, string texture, float x = 0f, float y = 0f)
    {
        RawImage shown = Child(parent, name).AddComponent<RawImage>();
        // A null texture name gives an image with no texture, which look prints as "no texture".
        shown.texture = texture == null ? null : new Texture2D { name = texture };
        shown.transform.localPosition = new Vector2(x, y);
        return shown;
    }

    private static Button Button(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Button>();
    }

    // The inspector's part: serialized fields are set by name, private ones included.
    private static void Set(object target, string field, object value)
    {
        // GetField searches the target's runtime type. With these flags it does not return private
        // fields that are declared only in a base class.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
