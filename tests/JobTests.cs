/*
 * Plays the example game through scripted scenarios, one per job, and checks the captured console
 * output, the scene objects and the manager singletons. Each test starts afresh through
 * Playthrough, which replays frames at a fixed step of a thirtieth of a second, so a 1.5 second
 * wait is about 45 frames. Sounds, page calls and analytics events show up only as lines in
 * Output, so most checks are substring searches. Forget clears the log wherever a later check must
 * ignore what came before.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Playthrough;

/// <summary>
/// One test for each job in the jobs list, played on the example's scenes.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartUpSendsTheLanguagePlaysTheMenuLoopAndKeepsTheManagers()
    {
        Start();
        Assert.Contains("Success sending event: BootstrapStartup - Data: CurrentLanguage - ", Output);
        Assert.Contains("[sound] MenuLoop", Output);
        // Start has run only a tenth of a second, yet the bootstrap loader must already be gone.
        Assert.Null(Find("Loader"));
        Wait(1.5f);
        Type("click Play");
        // Managers and the mute button still exist after Play loads the next scene, so they
        // outlive the menu.
        Assert.NotNull(Find("Info"));
        Assert.NotNull(Find("Managers"));
        Assert.NotNull(Find("Mute"));
    }

    [Fact]
    public void MenuButtonsShowAfterTheirDelayThenOpenTheLinkAndLoadSetup()
    {
        Start();
        // Both buttons stay hidden during their delay, which is why each test waits 1.5 seconds
        // before clicking.
        Assert.Null(Find("Play"));
        Assert.Null(Find("Link"));
        Wait(1.5f);
        Type("click Link");
        // The page call escapes the quotes in the URL inside the script string, while the
        // analytics event logs the URL unescaped.
        Assert.Contains("[page] window.open(\"https://example.com/?from=\\\"menu\\\"\",\"_blank\")", Output);
        Assert.Contains("[sound] ButtonPress", Output);
        Assert.Contains("URLOpened - Data: Url - https://example.com/?from=\"menu\"", Output);
        Type("click Play");
        Assert.Contains("SceneTransitionTo - Data: Scene - Setup", Output);
        Assert.NotNull(Find("Info"));
    }

    [Fact]
    public void MuteSilencesEverySoundUntilClickedAgain()
    {
        Start();
        Wait(1.5f);
        Type("click Mute");
        Assert.Equal("SoundOff", Find("Mute").GetComponent<Image>().sprite.name);
        // Clearing the log keeps any sound from before the mute out of the check that follows.
        Forget();
        Type("click Link");
        Assert.DoesNotContain("[sound]", Output);
        Type("click Mute");
        Assert.Equal("SoundOn", Find("Mute").GetComponent<Image>().sprite.name);
        Type("click Link");
        Assert.Contains("[sound] ButtonPress", Output);
    }

    [Fact]
    public void KeySetupBindsSixUniqueKeysThenLoadsTheGame()
    {
        Start();
        Wait(1.5f);
        Type("click Play");
        var info = Find("Info").GetComponent<Text>();
        Assert.Equal("Enter key for Interact Action", info.text);
        Type("e");
        Assert.Contains("[sound] ValidAction", Output);
        Assert.Equal("Enter 5 other random unique keys", info.text);
        // Both characters are refused, because e is already bound and the space is blank. That
        // gives two InvalidAction sounds and leaves only the Interact binding.
        Type("e ");
        Assert.Equal(2, Count("[sound] InvalidAction"));
        Assert.Single(InputMapperManager.Instance.KeyDictionary);
        // Five fresh digits fill the remaining bindings, but the Continue button needs about 1.6
        // seconds more before it can be clicked.
        Type("12345");
        Assert.Equal("Cool we're done here", info.text);
        Assert.Null(Find("Continue"));
        Wait(1.6f);
        Type("click Continue");
        // The kitchen prompt shows the key bound to Interact, here e.
        Assert.Equal("Press [e]", UIManager.Instance.KitchenPrompt.text);
    }

    [Fact]
    public void CustomersArriveOnEverySpawnPositionWithOrders()
    {
        StartGame();
        Assert.Contains("[sound] AmbianceLoop", Output);
        // The first customer is already present after StartGame, so its arrival is taken as now.
        // The loop records a time whenever the count grows, until three exist, and Until fails the
        // test after 9000 frames.
        var arrivals = new List<float> { Time.time };
        Until(() =>
        {
            if (All<EnemyController>().Length > arrivals.Count) arrivals.Add(Time.time);
            return arrivals.Count == 3;
        });
        // The gaps must fall within 15 to 20 and then 12 to 17 seconds, with an extra tenth on
        // each upper bound as slack for frame-by-frame detection.
        Assert.InRange(arrivals[1] - arrivals[0], 15, 20.1f);
        Assert.InRange(arrivals[2] - arrivals[1], 12, 17.1f);
        Wait(0.1f);
        Assert.Equal(3, Count("[sound] OrderAppears"));
        Assert.EndsWith("BodyCalm", Sprite(All<EnemyController>().Last().GetComponentInChildren<ClientAnimationManager>()));
        // Every spawn position holds exactly one customer as its child, so no two customers share
        // a place.
        Assert.All(GameManager.Instance.SpawnPositions, p => Assert.Single(All<EnemyController>(), c => c.transform.parent == p));
        foreach (var customer in All<EnemyController>())
        {
            Assert.InRange(customer.CurrentOrder.KeysRequired.Count, 5, 7);
            Assert.False(string.IsNullOrEmpty(customer.CurrentOrder.CurrentOrderName));
            Assert.Equal("StatusOrdering", customer.GetComponentInChildren<EnemyHUD>().TaskStatus.sprite.name);
            // A spawn position flipped to x scale -1 must have its HUD at local x scale -1 as
            // well, and 1 otherwise.
            var mirrored = customer.transform.parent.localScale.x == -1;
            Assert.Equal(mirrored ? -1 : 1, customer.GetComponentInChildren<EnemyHUD>().transform.localScale.x);
        }
    }

    [Fact]
    public void PatienceRunsDownChangesTheSpritesAndTheCustomerLeaves()
    {
        StartGame();
        var customer = All<EnemyController>().Single();
        var hud = customer.GetComponentInChildren<EnemyHUD>();
        var body = customer.GetComponentInChildren<ClientAnimationManager>();
        // Visiting takes the order, so the customer waits while its patience bar drains.
        Visit(customer);
        // Below half patience the body and hand switch to impatient sprites, but ClientImpatient
        // has not played yet.
        Until(() => hud.PatienceBar.fillAmount < 0.5f);
        Assert.EndsWith("BodyImpatient", Sprite(body));
        Assert.EndsWith("HandImpatient", body.hand.sprite.name);
        Assert.DoesNotContain("[sound] ClientImpatient", Output);
        // Below a quarter, after one more second, the body is angry and ClientImpatient has played
        // exactly once.
        Until(() => hud.PatienceBar.fillAmount < 0.25f);
        Wait(1);
        Assert.EndsWith("BodyAngry", Sprite(body));
        Assert.Equal(1, Count("[sound] ClientImpatient"));
        Assert.Single(All<InworldUIController>());
        // When patience ends, the HUD hides, the state becomes None and the order entry is
        // removed.
        Until(() => !hud.gameObject.activeSelf);
        Assert.Equal(EnemyController.States.None, customer.State);
        Assert.Contains("[sound] ClientLeave", Output);
        Assert.Contains("[sound] OrderDisappears", Output);
        Assert.Empty(All<InworldUIController>());
    }

    [Fact]
    public void MovingFollowsTheAxesAndWalkingIntoACustomerSendsTheTrigger()
    {
        StartGame();
        var player = CharacterControls.Instance;
        // Each press moves the player 0.2 units, so three d presses reach x 0.6 with the sprite
        // unflipped.
        Type("ddd");
        Assert.Equal(0.6f, player.transform.localPosition.x, 3);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        // Three a presses bring x back to 0, and two w presses move along z to 0.4, never along y.
        // Moving left sets flipX.
        Type("aaaww");
        Assert.Equal(0, player.transform.localPosition.x, 3);
        Assert.Equal(0.4f, player.transform.localPosition.z, 3);
        Assert.Equal(0, player.transform.localPosition.y);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Type("ss");
        var customer = All<EnemyController>().Single();
        Visit(customer);
        Assert.Equal(EnemyController.States.Ordered, customer.State);
    }

    [Fact]
    public void TakingAnOrderListsItAsWaiting()
    {
        StartGame();
        var customer = All<EnemyController>().Single();
        Visit(customer);
        // The TakeOrder sound ends in a digit, so a pattern matches it.
        Assert.Matches(@"\[sound\] TakeOrder\d", Output);
        Assert.DoesNotContain("[sound] ClientImpatient", Output);
        Assert.Equal("StatusWaiting", customer.GetComponentInChildren<EnemyHUD>().TaskStatus.sprite.name);
        var entry = All<InworldUIController>().Single();
        Assert.Equal(customer.CurrentOrder.CurrentOrderName, entry.OrderNameText.text);
        Assert.Equal("OrderWaiting", entry.OrderStatusImage.sprite.name);
    }

    [Fact]
    public void CookingMarksEachKeyThenCompletesTheOrderAndMovesToTheNext()
    {
        StartGame();
        var first = All<EnemyController>().Single();
        // Waiting for the second customer and then visiting both in turn puts the first order
        // ahead of the second.
        Until(() => All<EnemyController>().Length == 2);
        var second = All<EnemyController>().Single(c => c != first);
        Visit(first);
        Visit(second);
        // Ten w presses walk 2 units up into the kitchen, where the prompt and the beep show that
        // an order waits.
        Type("wwwwwwwwww");
        var prompt = UIManager.Instance.KitchenPrompt;
        Assert.True(prompt.gameObject.activeInHierarchy);
        Assert.Contains("[sound] TakeOrderBeep", Output);
        Type("e");
        Assert.False(prompt.gameObject.activeInHierarchy);
        Assert.Equal("Cooking " + first.CurrentOrder.CurrentOrderName, UIManager.Instance.CurrentCookingText.text);
        var entries = All<InputListEntryController>();
        Assert.Equal(first.CurrentOrder.KeysRequired.Count, entries.Length);
        // There is one entry per required key, and only the current key's background is opaque.
        Assert.Equal(new[] { 1f, 0f }, entries.Take(2).Select(e => e.Background.color.a));
        // The key 5 is bound but never asked for by an order, so it is always wrong and turns the
        // first entry red. The correct second key turns green, the highlight moves to the third
        // entry, and each press plays Cooking.
        Type("5" + Keys(first).Substring(1, 1));
        Assert.Equal(Color.red, entries[0].LetterInput.color);
        Assert.Equal(Color.green, entries[1].LetterInput.color);
        Assert.Equal(1, entries[2].Background.color.a);
        Assert.Equal(2, Count("[sound] Cooking"));
        // Finishing the keys completes the first order and closes the cooking element. The prompt
        // returns because the second order still waits.
        Type(Keys(first).Substring(2));
        Assert.Contains("[sound] FoodCooked", Output);
        Assert.Equal("StatusComplete", first.GetComponentInChildren<EnemyHUD>().TaskStatus.sprite.name);
        Assert.Equal("OrderComplete", All<InworldUIController>().First().OrderStatusImage.sprite.name);
        Assert.False(UIManager.Instance.CurrentCookingElement.activeSelf);
        Assert.True(prompt.gameObject.activeInHierarchy);
        Type("e");
        Assert.Equal("Cooking " + second.CurrentOrder.CurrentOrderName, UIManager.Instance.CurrentCookingText.text);
        Type(Keys(second));
        Type("ssssssssss");
        Assert.False(prompt.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ServingACookedDishCalmsTheCustomerAndStopsItsTimer()
    {
        StartGame();
        var customer = All<EnemyController>().Single();
        var hud = customer.GetComponentInChildren<EnemyHUD>();
        // Thirty seconds let patience drain partway before Serve takes, cooks and delivers the
        // order with the right keys.
        Wait(30);
        Serve(customer, true);
        Assert.Contains("[sound] FoodGiven", Output);
        Assert.Equal(EnemyController.States.Eating, customer.State);
        Assert.EndsWith("BodyCalm", Sprite(customer.GetComponentInChildren<ClientAnimationManager>()));
        Assert.Empty(All<InworldUIController>());
        Wait(0.1f);
        Assert.False(hud.gameObject.activeSelf);
        // The HUD hides within a tenth of a second, and its fill stays frozen over the next 40
        // seconds while the customer keeps eating.
        var fill = hud.PatienceBar.fillAmount;
        Wait(40);
        Assert.Equal(fill, hud.PatienceBar.fillAmount);
        Assert.Equal(EnemyController.States.Eating, customer.State);
    }

    [Fact]
    public void ACustomerLeavingWhileItsDishCooksClosesTheCookingScreen()
    {
        StartGame();
        var customer = All<EnemyController>().Single();
        Visit(customer);
        Type("wwwwwwwwwwe");
        Assert.True(UIManager.Instance.CurrentCookingElement.activeSelf);
        // The customer leaving closes the cooking screen, clears the key entries and returns the
        // player to Idle.
        Until(() => customer.State == EnemyController.States.None);
        Assert.False(UIManager.Instance.CurrentCookingElement.activeSelf);
        Assert.Empty(All<InputListEntryController>());
        Assert.Equal(CharacterControls.States.Idle, CharacterControls.Instance.State);
        Type("ss");
        // Ten w presses left the player at z 2, so dropping below it proves movement works again.
        Assert.True(CharacterControls.Instance.transform.localPosition.z < 2);
    }

    [Fact]
    public void TheGameEndsWithTheScoreBoardAndGoesBackToTheMenu()
    {
        StartGame();
        // Until allows up to 300 seconds of play for the end message, and 3.5 more seconds let the
        // end screen settle.
        Until(() => Output.Contains("You're done!"));
        Wait(3.5f);
        Assert.Empty(All<EnemyController>());
        var gameOver = Output.IndexOf("[sound] GameOver");
        // GameOver must play, and MenuLoop must play after it.
        Assert.True(gameOver > 0 && Output.IndexOf("[sound] MenuLoop", gameOver) > gameOver);
        var ui = UIManager.Instance;
        // With nothing served, all three customers count as ignored and every other score is 0.
        Assert.Equal(new[] { "0", "3", "0", "0", "0" }, new[] { ui.CompletedText, ui.IgnoredText, ui.CorrectText, ui.IncorrectText, ui.ReportText }.Select(t => t.text));
        Assert.Equal("You're Fired!", ui.EOGTitle.text);
        Assert.Contains("Success sending event: EndOfGame", Output);
        // The Menu button appears only after its delay. Going back to the menu and pressing Play
        // restarts key setup from the Interact prompt.
        Assert.Null(Find("Menu"));
        Wait(3);
        Type("click Menu");
        Wait(1.5f);
        Type("click Play");
        Assert.Equal("Enter key for Interact Action", Find("Info").GetComponent<Text>().text);
    }

    [Fact]
    public void WithAnalyticsOffNoEventIsSent()
    {
        Start();
        // Analytics is switched off after the bootstrap event was sent, and Forget drops that
        // event so only later output is checked.
        AnalyticsManager.Instance.AnalyticsOn = false;
        Wait(1.5f);
        Forget();
        Type("click Play");
        Assert.Contains("Analytics off: SceneTransitionTo.", Output);
        Assert.DoesNotContain("Success sending", Output);
    }

    [Fact]
    public void TheLightFollowsItsCurveStretchedByTheTimeRange()
    {
        Start();
        var light = Find("Lamp").GetComponent<Light>();
        var start = Time.time;
        Until(() => light.intensity > 0.97f);
        // The lamp's intensity must pass 0.97 between 0.85 and 1.6 seconds after start.
        Assert.InRange(Time.time - start, 0.85f, 1.6f);
        // For 300 single frames, ten seconds of play, the intensity must stay between 0.6 and 1.
        // Running one frame at a time lets every value be checked.
        for (int frame = 0; frame < 300; frame++)
        {
            Play.Frame(Step);
            Assert.InRange(light.intensity, 0.6f, 1);
        }
    }
}
