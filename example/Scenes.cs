using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's four scenes in code, as the engine's scene files would, with blank named
/// placeholders for the art and the sound.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Bootstrap", Bootstrap);
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Setup", Setup);
        SceneManager.Register("Game", Game);
    }

    private static void Bootstrap()
    {
        var managers = Make("Managers");
        // Managers, and Mute beneath it, outlive later scene loads; the tests find both after
        // Setup has loaded.
        managers.AddComponent<DontDestroyOnLoad>();
        managers.AddComponent<AnalyticsManager>().AnalyticsOn = true;
        var audio = managers.AddComponent<AudioManager>();
        audio.Source = managers.AddComponent<AudioSource>();
        // Every public AudioClip field gets a clip named after it, and every AudioClip[] field
        // gets two, suffixed 1 and 2: a field TakeOrder gives TakeOrder1 and TakeOrder2. Fields of
        // other types, such as lists, stay unset.
        foreach (var field in typeof(AudioManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(audio, new AudioClip(field.Name));
            }
            else if (field.FieldType == typeof(AudioClip[]))
            {
                field.SetValue(audio, new[] { new AudioClip(field.Name + "1"), new AudioClip(field.Name + "2") });
            }
        }
        var mute = Make("Mute", managers.transform);
        audio.MuteButton = mute.AddComponent<Button>();
        audio.MuteButtonImage = mute.AddComponent<Image>();
        audio.SoundOn = audio.MuteButtonImage.sprite = new Sprite("SoundOn");
        audio.SoundOff = new Sprite("SoundOff");
        managers.AddComponent<InputMapperManager>();

        // Bootstrap only hands over: this object loads Menu at once, and the tests expect it gone
        // after start.
        Make("Loader").AddComponent<LoadSceneImmediatly>().Scene = "Menu";
    }

    private static void Menu()
    {
        SceneButton("Play", null, "Setup");
        var link = Make("Link");
        link.AddComponent<Button>();
        // The quotes in the URL are kept, because the tests expect them escaped in the page call
        // and unchanged in the analytics event.
        link.AddComponent<OnClickOpenURL>().URLToGoTo = "https://example.com/?from=\"menu\"";

        var lamp = Make("Lamp");
        lamp.AddComponent<Light>();
        var shifter = lamp.AddComponent<IntensityShifter>();
        // The curve runs 0.6, 1, 0.6 over one unit of time and is stretched by a length from
        // TimeRange. With 2 to 3 seconds, the peak falls at 1 to 1.5 s and the intensity never
        // leaves 0.6 to 1.
        shifter.LightingCurve = new AnimationCurve(new Keyframe(0, 0.6f), new Keyframe(0.5f, 1), new Keyframe(1, 0.6f));
        shifter.TimeRange = new Vector2(2, 3);
    }

    private static void Setup()
    {
        var flow = Make("Setup").AddComponent<SetupInputFlow>();
        flow.InfoText = Label("Info", null);
        flow.ConfirmButton = Make("Confirm").AddComponent<DelayedAnimation>();
        // Under the confirm object, so that it shows only once every key is bound.
        SceneButton("Continue", flow.ConfirmButton.transform, "Game");
    }

    /// <summary>
    /// The player starts at the origin; the kitchen is 2.5 ahead (w), the customers' places 2.5 to
    /// the right (d), the left (a, mirrored) and behind (s).
    /// </summary>
    private static void Game()
    {
        // Prefabs hang under an inactive object, so they never wake.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);

        var game = Make("GameManager").AddComponent<GameManager>();
        game.SpawnPositions = new List<Transform> { Make("Right", null, 2.5f).transform, Make("Left", null, -2.5f).transform, Make("Back", null, 0, -2.5f).transform };
        // Index 1 must stay Left. Its scale x of -1 mirrors what stands there, and the tests
        // expect a customer there to show a HUD with scale x -1.
        game.SpawnPositions[1].localScale = new Vector3(-1, 1, 1);
        // One HUD prefab serves both customers. It lies outside their hierarchy, so a copied
        // customer still refers to this object.
        var hud = Make("HUD", prefabs.transform).AddComponent<EnemyHUD>();
        hud.PatienceBar = Make("Patience", hud.transform).AddComponent<Image>();
        hud.PatienceBar.sprite = new Sprite("PatienceBar");
        hud.TaskStatus = Make("Status", hud.transform).AddComponent<Image>();
        hud.StatusOrdering = new Sprite("StatusOrdering");
        hud.StatusWaiting = new Sprite("StatusWaiting");
        hud.StatusComplete = new Sprite("StatusComplete");
        game.EnemyPrefab = new List<EnemyController> { Customer("Diner", prefabs, hud), Customer("Critic", prefabs, hud) };

        var ui = Make("UI").AddComponent<UIManager>();
        ui.KitchenPrompt = Label("Prompt", ui.transform);
        ui.InworldOrderContainer = Make("Orders", ui.transform);
        ui.InworldOrderPrefab = Make("Order", prefabs.transform).AddComponent<InworldUIController>();
        ui.InworldOrderPrefab.OrderStatusImage = ui.InworldOrderPrefab.gameObject.AddComponent<Image>();
        ui.InworldOrderPrefab.OrderNameText = Label("Dish", ui.InworldOrderPrefab.transform);
        ui.InworldOrderPrefab.StatusWating = new Sprite("OrderWaiting");
        ui.InworldOrderPrefab.StatusComplete = new Sprite("OrderComplete");
        ui.CurrentCookingElement = Make("Cooking", ui.transform);
        ui.CurrentCookingText = Label("CookingTitle", ui.CurrentCookingElement.transform);
        ui.InputListParent = Make("Keys", ui.CurrentCookingElement.transform).transform;
        ui.InputListEntryPrefab = Make("KeyEntry", prefabs.transform).AddComponent<InputListEntryController>();
        ui.InputListEntryPrefab.Background = ui.InputListEntryPrefab.gameObject.AddComponent<Image>();
        ui.InputListEntryPrefab.Background.sprite = new Sprite("Highlight");
        ui.InputListEntryPrefab.LetterInput = Label("Key", ui.InputListEntryPrefab.transform);
        ui.EndOfGameUI = Make("EndOfGame", ui.transform);
        var end = ui.EndOfGameUI.transform;
        ui.EOGTitle = Label("Title", end);
        ui.CompletedTitleText = Label("CompletedLabel", end, "Completed");
        ui.CompletedText = Label("Completed", end);
        ui.IgnoredTitleText = Label("IgnoredLabel", end, "Ignored");
        ui.IgnoredText = Label("Ignored", end);
        ui.CorrectTitleText = Label("CorrectLabel", end, "Correct");
        ui.CorrectText = Label("Correct", end);
        ui.IncorrectTitleText = Label("IncorrectLabel", end, "Incorrect");
        ui.IncorrectText = Label("Incorrect", end);
        ui.ReportText = Label("Score", end);
        ui.MenuButton = Make("MenuButton", ui.transform).AddComponent<DelayedAnimation>();
        SceneButton("Menu", ui.MenuButton.transform, "Menu");

        var player = Make("Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<SpriteRenderer>().sprite = new Sprite("Cook");
        player.AddComponent<CharacterControls>();

        var kitchen = Make("Kitchen", null, 0, 2.5f);
        kitchen.tag = "Kitchen";
        kitchen.AddComponent<Collider>();
        kitchen.AddComponent<SpriteRenderer>().sprite = new Sprite("Stove");
    }

    private static EnemyController Customer(string name, GameObject prefabs, EnemyHUD hud)
    {
        var customer = Make(name, prefabs.transform);
        customer.tag = "Enemy";
        customer.AddComponent<Collider>();
        var enemy = customer.AddComponent<EnemyController>();
        // Patience lasts 50 to 60 s, which is longer than the 30 s the serving test waits.
        enemy.PatienceTimerRange = new Vector2(50, 60);
        enemy.HUD = hud;
        var body = Make("Body", customer.transform);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>();
        var animation = body.AddComponent<ClientAnimationManager>();
        animation.hand = Make("Hand", body.transform).AddComponent<SpriteRenderer>();
        // Index i of bodies and hands holds the same mood. Names come out as, for example,
        // DinerBodyImpatient, and the tests match the Body and Hand endings.
        foreach (var mood in new[] { "Calm", "Impatient", "Angry" })
        {
            animation.bodies.Add(new Sprite(name + "Body" + mood));
            animation.hands.Add(new Sprite(name + "Hand" + mood));
        }
        return enemy;
    }

    /// <summary>
    /// x and z are local to the parent, which is set first. y is always 0, so everything stands on
    /// one plane.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, 0, z);
        return gameObject;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void SceneButton(string name, Transform parent, string scene)
    {
        var button = Make(name, parent);
        button.AddComponent<Button>();
        button.AddComponent<OnClickLoadScene>().SceneToGoTo = scene;
    }
}
