/*
 * Checks the rules the jobs depend on: key binding, order generation, removal from SpecialQueue,
 * the end score and title, when the kitchen opens, and dropping a departed customer from the
 * cooking queue. Most tests play the game through Playthrough, but the queue test uses
 * SpecialQueue on its own.
 */
using System.Linq;
using Xunit;
using static Playthrough;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void HookupKeyRefusesBlankAndBoundKeysAndMatchesCase()
    {
        Start();
        var mapper = InputMapperManager.Instance;
        // The key is trimmed before binding, so " e " binds e.
        Assert.True(mapper.HookupKey(InputMapperManager.KeysRequired.Interact, " e "));
        Assert.Equal("e", mapper.KeyDictionary[InputMapperManager.KeysRequired.Interact]);
        // A key that is already bound or blank is refused. E differs from e only by case and is
        // accepted, leaving two bindings.
        Assert.False(mapper.HookupKey(InputMapperManager.KeysRequired.Key1, "e"));
        Assert.False(mapper.HookupKey(InputMapperManager.KeysRequired.Key1, "  "));
        Assert.True(mapper.HookupKey(InputMapperManager.KeysRequired.Key1, "E"));
        Assert.Equal(2, mapper.KeyDictionary.Count);
    }

    [Fact]
    public void OrdersKeepTheirLengthsAndKeysAndNeverRepeatADish()
    {
        Start();
        // With bounds 5 and 8 the key count falls between 5 and 7, and keys come only from Key1 to
        // Key4. Ten orders name ten different dishes, and equal bounds of 3 give exactly three
        // keys.
        var orders = Enumerable.Range(0, 10).Select(i => new Order(i, 5, 8)).ToList();
        Assert.All(orders, o => Assert.InRange(o.KeysRequired.Count, 5, 7));
        Assert.All(orders.SelectMany(o => o.KeysRequired), k => Assert.InRange(k, InputMapperManager.KeysRequired.Key1, InputMapperManager.KeysRequired.Key4));
        Assert.Equal(10, orders.Select(o => o.CurrentOrderName).Distinct().Count());
        Assert.Equal(3, new Order(4, 3, 3).KeysRequired.Count);
        // More orders than dishes, as over many games: the list starts over instead of running out.
        Assert.Equal(65, Enumerable.Range(0, 65).Select(i => new Order(0, 5, 8)).Count(o => o.CurrentOrderName != null));
    }

    [Fact]
    public void SpecialQueueKeepsArrivalOrderAfterARemove()
    {
        var queue = new SpecialQueue<int>();
        queue.Enqueue(1);
        queue.Enqueue(2);
        queue.Enqueue(3);
        // Removing the middle item returns true and leaves 1 and then 3 in arrival order.
        Assert.True(queue.Remove(2));
        Assert.Equal(1, queue.Dequeue());
        Assert.Equal(3, queue.Dequeue());
        Assert.Equal(0, queue.Count);
    }

    [Theory]
    [InlineData(true, false, "3", "Good job son")]
    [InlineData(false, false, "2", "Not bad son")]
    [InlineData(true, true, "1", "Seriously son?")]
    public void TheScoreAndItsTitle(bool right, bool oneIgnored, string score, string title)
    {
        // Serving with the right keys and no one else waiting scores 3, and serving with wrong
        // keys scores 2. Serving right but leaving a second customer waiting scores 1.
        StartGame();
        Serve(All<EnemyController>().Single(), right);
        if (oneIgnored)
        {
            Until(() => All<EnemyController>().Length == 2);
        }
        // The end screen is forced here rather than waited for, and three seconds let it fill in.
        UIManager.Instance.ShowEndOfGame();
        Wait(3);
        Assert.Equal(score, UIManager.Instance.ReportText.text);
        Assert.Equal(title, UIManager.Instance.EOGTitle.text);
    }

    [Fact]
    public void TheKitchenNeedsAnOrderAndInteractNeverCooks()
    {
        StartGame();
        // Walking into the kitchen before any order is taken shows no prompt and leaves the player
        // Idle.
        Type("wwwwwwwwww");
        Assert.False(UIManager.Instance.KitchenPrompt.gameObject.activeInHierarchy);
        Assert.Equal(CharacterControls.States.Idle, CharacterControls.Instance.State);
        Type("ssssssssss");
        var customer = All<EnemyController>().Single();
        Visit(customer);
        // The first e starts cooking. The second e is Interact, which never counts as a cooking
        // key, so the order's status stays empty.
        Type("wwwwwwwwwwee");
        Assert.Equal(CharacterControls.States.InKitchen, CharacterControls.Instance.State);
        Assert.Empty(customer.CurrentOrder.Status);
    }

    [Fact]
    public void AWaitingCustomerWhoLeavesIsDroppedFromTheQueue()
    {
        StartGame();
        var early = All<EnemyController>().Single();
        Until(() => All<EnemyController>().Length == 2);
        var late = All<EnemyController>().Single(c => c != early);
        // Visiting the late customer first puts its order at the head of the queue, and the early
        // customer then runs out of patience.
        Visit(late);
        Visit(early);
        Until(() => early.State == EnemyController.States.None);
        Type("wwwwwwwwwwe");
        Assert.Equal("Cooking " + late.CurrentOrder.CurrentOrderName, UIManager.Instance.CurrentCookingText.text);
        Type(Keys(late));
        // After the late order's keys the player is Idle with no prompt, so the departed
        // customer's order is no longer queued.
        Assert.Equal(CharacterControls.States.Idle, CharacterControls.Instance.State);
        Assert.False(UIManager.Instance.KitchenPrompt.gameObject.activeInHierarchy);
    }
}
