/*
 * Reads one typed command at a time and turns it into a scene change, a listing, a tap, a click, a
 * toggle, typing or a run of frames, all against the objects in GameObject.sceneObjects. LoadScene
 * empties that list and runs the scene's builder, whose GameObject constructors refill it, then
 * sends Start. After each command, Run loads any scene a script asked SceneManager for, and
 * repeats until none is pending. Tap numbers index the list that the last show printed, so a show
 * must come before a tap. The builders make objects with Add and AddSprite and set the scripts'
 * fields the way the scenes hold them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, as Unity would do it: builds each scene's objects and wires them as the scene
/// holds them, calls Start, follows SceneManager.LoadScene, and turns typed commands into taps,
/// clicks, toggles, typing and frames.
/// </summary>
public static class Host {

    /// <summary>
    /// Each wait advances in frames of this length: wait 1 runs Math.Round(1 / 0.1) = 10 frames
    /// with Time.deltaTime 0.1, and wait 0.04 rounds to 0 frames and runs none.
    /// </summary>
    public const float FrameSeconds = 0.1f;
    /// <summary>
    /// Set only after a known scene has been built; show prints it last.
    /// </summary>
    public static string sceneName;
    /// <summary>
    /// Tap numbers refer to this list as the last show printed it, not to the current scene; before
    /// any show it is empty, so every tap fails its range check.
    /// </summary>
    private static List<GameObject> shown = new List<GameObject>();

    /// <summary>
    /// Each builder only creates and wires objects; Start is sent afterwards by LoadScene. The main
    /// menu and statistics scenes are a single object each.
    /// </summary>
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> {
        { "MainMenuScene", () => new GameObject("defaultSettingsLoader", typeof(DefaultSettingsLoader)) },
        { "SettingsScene", BuildSettingsScene },
        { "PlayScene", BuildPlayScene },
        { "GameOverScene", BuildGameOverScene },
        { "StatisticsScene", () => new GameObject("highscores", typeof(Text), typeof(StatisticsController)) }
    };

    public static void LoadScene(string name) {
        // An unknown name leaves the current scene, its objects and sceneName untouched.
        if (!scenes.ContainsKey(name)) {
            Console.WriteLine("no scene " + name);
            return;
        }
        // Cleared before building, so the new scene's objects, which add themselves as they are
        // constructed, are the only ones in the list.
        GameObject.sceneObjects.Clear();
        scenes[name]();
        sceneName = name;
        Console.WriteLine("scene " + name);
        // False sorts before true, so objects holding a PositioningScript get Start first, and the
        // rest follow in creation order because OrderBy is stable. The ToList copy lets a Start
        // create objects without breaking this loop, but objects created that way get no Start
        // from it.
        foreach (GameObject gameObject in GameObject.sceneObjects.OrderBy(o => o.GetComponent<PositioningScript>() == null).ToList()) {
            gameObject.SendMessage("Start");
        }
    }

    public static void Run(string line) {
        // Splits into at most two parts: "type Ann Lee" gives the command "type" and the argument
        // "Ann Lee". A blank line gives [""], which reaches case "" and does nothing.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        // Looked up before the switch for click and toggle. It is the first active object whose
        // name is the whole argument, or null, in which case their when guards fail and the
        // default message is printed.
        GameObject named = GameObject.sceneObjects.FirstOrDefault(o => o.name == argument && o.activeInHierarchy);
        int number;
        float seconds;
        switch (words[0]) {
            case "scene":
                LoadScene(argument);
                break;
            case "show":
                Show();
                break;
            // A number that isn't a valid index of the last show's listing falls through to the
            // default message.
            case "tap" when int.TryParse(argument, out number) && number >= 0 && number < shown.Count:
                shown[number].SendMessage("OnMouseDown");
                break;
            case "click" when named?.GetComponent<Button>() != null:
                named.GetComponent<Button>().onClick.Invoke();
                break;
            case "toggle" when named?.GetComponent<Toggle>() != null:
                named.GetComponent<Toggle>().isOn = !named.GetComponent<Toggle>().isOn;
                break;
            // Goes to the first InputField in the scene, active or not and whatever its name, and
            // replaces its whole text with the argument.
            case "type" when Find<InputField>() != null:
                Find<InputField>().text = argument;
                break;
            case "wait" when float.TryParse(argument, out seconds):
                for (int frame = 0; frame < Math.Round(seconds / FrameSeconds); frame++) {
                    Time.deltaTime = FrameSeconds;
                    // The active set is taken again each frame, so an object switched on or off
                    // during one frame's Update counts from the next frame. The copy also lets
                    // Update create objects.
                    foreach (GameObject gameObject in GameObject.sceneObjects.Where(o => o.activeInHierarchy).ToList()) {
                        gameObject.SendMessage("Update");
                    }
                }
                break;
            case "":
                break;
            default:
                Console.WriteLine("can't do that here: " + line.Trim());
                break;
        }
        // Unity loads a scene asked for by a script once the frame's work is done.
        while (SceneManager.requestedScene != null) {
            string requested = SceneManager.requestedScene;
            SceneManager.requestedScene = null;
            LoadScene(requested);
        }
    }

    /// <summary>
    /// Searches all scene objects, active or not, in creation order. It gives null for reference
    /// types when nothing in the scene has a T.
    /// </summary>
    public static T Find<T>() {
        return GameObject.sceneObjects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    private static void Show() {
        // Only active objects are listed, and this listing stays the one tap uses until the next
        // show.
        shown = GameObject.sceneObjects.Where(o => o.activeInHierarchy).ToList();
        for (int i = 0; i < shown.Count; i++) {
            GameObject o = shown[i];
            SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
            // Casting to Vector2 drops z from the printed position.
            string line = i + " " + o.name + (o.transform.parent == null ? "" : " in " + o.transform.parent.gameObject.name)
                + " at " + (Vector2)o.transform.position;
            if (sr != null) {
                // Only green and yellow are named, so white or any other colour adds nothing. A
                // renderer without a sprite prints "sprite" with no name after it.
                line += " sprite " + sr.sprite?.name + (sr.color.Equals(Color.green) ? " green" : sr.color.Equals(Color.yellow) ? " yellow" : "");
            }
            if (o.GetComponent<Toggle>() != null) {
                line += o.GetComponent<Toggle>().isOn ? " on" : " off";
            }
            if (o.GetComponent<Text>() != null) {
                line += " text \"" + o.GetComponent<Text>().text + "\"";
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("scene " + sceneName);
    }

    private static T Add<T>(string name, Transform parent = null, float width = 0, float height = 0) where T : Component {
        GameObject gameObject = new GameObject(name, typeof(RectTransform), typeof(T));
        // worldPositionStays false keeps the local position and scale as they are, so the object
        // sits at the parent's origin and takes the parent's scale. Width and height default to 0.
        gameObject.transform.SetParent(parent, false);
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
        return gameObject.GetComponent<T>();
    }

    private static SpriteRenderer AddSprite(string name, Transform parent = null, float scale = 1) {
        // Each sprite is 1 by 1 world unit and named after its object, so the object's world size
        // is its scale times its parents' scales. For example, a slot at 120 under content,
        // scrollView and the canvas (scale 10/1920) is 120 × 10 / 1920 = 0.625 units wide.
        SpriteRenderer sr = new GameObject(name, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sr.transform.SetParent(parent, false);
        sr.transform.localScale = new Vector3(scale, scale, 1);
        sr.sprite = new Sprite(name, 1, 1);
        return sr;
    }

    private static Sprite[] SetRepresentatives() {
        // Gives one sprite per GameLooks value, in enum order, taken as the first picture of the
        // folder of that name, so index 0 belongs to sprite set 1. An empty folder makes [0]
        // throw.
        return Enum.GetNames(typeof(DefaultSettingsLoader.GameLooks)).Select(looks => Resources.LoadAll<Sprite>(looks)[0]).ToArray();
    }

    private static void BuildSettingsScene() {
        SettingsChanger changer = new GameObject("settingsChanger", typeof(SettingsChanger)).GetComponent<SettingsChanger>();
        changer.numberOfColorsObject = Add<Text>("numberOfPictures").gameObject;
        changer.numberOfSlotsObject = Add<Text>("numberOfSlots").gameObject;
        changer.myTextBox = Add<Text>("possibleCodes");
        changer.colorsBackButton = Add<Button>("cb");
        changer.colorsForwardButton = Add<Button>("cf");
        changer.slotsBackButton = Add<Button>("sb");
        changer.slotsForwardButton = Add<Button>("sf");
        changer.setBackButton = Add<Button>("setb");
        changer.setForwardButton = Add<Button>("setf");
        changer.duplicatesToggle = Add<Toggle>("duplicates");
        changer.hardcoreToggle = Add<Toggle>("hardcore");
        changer.musicToggle = Add<Toggle>("music");
        changer.sRenderer = AddSprite("spriteSet");
        changer.sprites = SetRepresentatives();
    }

    /// <summary>
    /// A portrait screen of 1080 x 1920 under a camera of orthographic size 5, so the world is
    /// 5.625 x 10 and the canvas scales 1920 units to 10. Slots and feedback are 120 canvas units.
    /// </summary>
    private static void BuildPlayScene() {
        Screen.width = 1080;
        Screen.height = 1920;
        // Camera.main is set only here, so the other scenes run with whatever camera was set last.
        Camera.main = new GameObject("mainCamera", typeof(Camera)).GetComponent<Camera>();
        Camera.main.orthographicSize = 5;
        Canvas canvas = Add<Canvas>("canvas", null, 1080, 1920);
        float canvasScale = 10f / 1920;
        canvas.transform.localScale = new Vector3(canvasScale, canvasScale, 1);
        ScrollRect scrollView = Add<ScrollRect>("scrollView", canvas.transform, 1080, 1200);
        RectTransform content = Add<RectTransform>("content", scrollView.transform, 1080, 1200);

        PositioningScript positioning = new GameObject("positioning", typeof(PositioningScript)).GetComponent<PositioningScript>();
        Container container = new GameObject("container", typeof(Container)).GetComponent<Container>();
        GameController controller = new GameObject("gameController", typeof(GameController)).GetComponent<GameController>();
        controller.positioningScript = positioning;
        controller.chosenPlaceablesContainer = container;

        // These templates stay at the root with scale 1. The stub's Instantiate copies components
        // field by field, so any copy keeps the positioningScript reference set here.
        SpriteRenderer placed = AddSprite("placed");
        placed.gameObject.AddComponent<PlaceableBehaviour>().positioningScript = positioning;
        SpriteRenderer placeable = AddSprite("placeable");
        placeable.gameObject.AddComponent<PlaceableBehaviour>().positioningScript = positioning;
        // The slot template lives in the scroll view's content at 120 canvas units, and it is
        // given the placed template and the shared container.
        SpriteRenderer slot = AddSprite("slot", content, 120);
        SlotBehaviour slotBehaviour = slot.gameObject.AddComponent<SlotBehaviour>();
        slotBehaviour.positioningScript = positioning;
        slotBehaviour.placedObject = placed.gameObject;
        slotBehaviour.chosenPlaceablesContainer = container;

        positioning.slot = slot.gameObject;
        positioning.placed = placed.gameObject;
        positioning.placeable = placeable.gameObject;
        // The feedback background sits in content like the slot, while the feedback piece and both
        // backgrounds stay at the root at scale 1.
        positioning.feedbackBackground = AddSprite("feedbackBackground", content, 120).gameObject;
        positioning.feedbackObject = AddSprite("feedback").gameObject;
        positioning.scrollView = scrollView.gameObject;
        positioning.canvas = canvas;
        positioning.topBackgroundSr = AddSprite("topBackground");
        positioning.bottomBackgroundSr = AddSprite("bottomBackground");
        positioning.finishMoveButton = Add<Button>("finish", canvas.transform, 1080, 150);
        // Only the finish button gets a listener from the host; back has none.
        positioning.finishMoveButton.onClick.AddListener(controller.FinishMove);
        positioning.backButton = Add<Button>("back", canvas.transform, 1080, 150);

        ScoreScript score = Add<Text>("score", canvas.transform).gameObject.AddComponent<ScoreScript>();
        score.scoreLabel = score.GetComponent<Text>();
    }

    private static void BuildGameOverScene() {
        SaveHighScoreOnClick saver = new GameObject("gameOver", typeof(SaveHighScoreOnClick)).GetComponent<SaveHighScoreOnClick>();
        saver.highScoreText = Add<Text>("highScoreText");
        saver.highScoreText.text = "New highscore! Your name:";
        saver.nickNameField = Add<InputField>("nickNameField");
        saver.placeholder = Add<Text>("placeholder", saver.nickNameField.transform);
        saver.placeholder.text = "Enter name...";
        saver.nickName = Add<Text>("nickName", saver.nickNameField.transform);
        saver.nickNameField.textComponent = saver.nickName;
        saver.achievementUnlockedText = Add<Text>("achievementUnlockedText");
        // GameLooks has three values, so the three representatives are sprite sets 1, 2 and 3.
        Sprite[] representatives = SetRepresentatives();
        saver.spriteSetRepresentative1 = representatives[0];
        saver.spriteSetRepresentative2 = representatives[1];
        saver.spriteSetRepresentative3 = representatives[2];
        // Both buttons are active roots, so click playAgain and click continue find them by name.
        Add<Button>("playAgain").onClick.AddListener(saver.SaveHighScoreAndPlayAgain);
        Add<Button>("continue").onClick.AddListener(saver.SaveHighScoreAndContinue);
    }
}
