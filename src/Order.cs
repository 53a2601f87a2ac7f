/*
 * Builds a customer's order from a dish name drawn from a shared pool and a random sequence of
 * keys to press, then records whether each pressed key matched. Names leave the static pool as
 * they are used, and the pool refills from a copy once it is empty, so no name repeats until every
 * name has been drawn.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Order
{
	public List<InputMapperManager.KeysRequired> KeysRequired;
    public List<bool> Status;
    public string CurrentOrderName;

	/// <summary>
	/// Static, so a name removed by an order stays removed across scenes too, until every name has
	/// been used and the list starts over.
	/// </summary>
	private static List<string> _orderNames = new List<string>()
	{
        "Pizza",
        "Lasagna",
        "Roast Chicken",
        "Spaghetti Bolognaise",
        "Yorkshire Puddings",
        "Mint and Chocolate Ice Cream",
        "Teriyaki Meatballs",
        "Human Steak",
        "Frenchs Fried",
        "Spotted Dick",
        "Just Plain Rice",
        "Child Stew",
        "Tears and ketchup",
        "Happiness",
        "Vegan, Gluten-Free Air",
        "Human Vomit ala Carbonara",
        "Coldplay",
        "Vanilla Ice Cream",
        "Chocolate Ice Cream",
        "Still Water",
        "Hot Dogs",
        "Cold Dogs",
        "Hot Cats",
        "Crème Brûlée",
        "Tortilla de patatas",
        "Wasabi Meatballs",
        "Red Hot Chili Peppers",
        "A Spoon",
        "Sea Water",
        "Your Most Treasured Memories",
        "Cheeseburger",
        "Ribs",
        "Vegetarian Chicken Curry",
        "Cooked Sushi",
        "Meat Salad",
        "Salted Raindrops",
        "A Troll's Face",
        "Shit, Extra Crunchy",
        "Your Mama",
        "Milk",
        "Dragon Eggs",
        "Butter on Toast",
        "The Youngest Son of a King",
        "Coach Potatoes",
        "Stuffed Aubergines",
        "Patatas Bravas",
        "Trolled Kids (extra salty)",
        "Fig Soup",
        "Poisoned Cool Aid",
        "Tasting Menu",
        "Nothing (extra salty)",
        "An Empty Plate",
        "Haggis",
        "Teriyaki Chicken",
        "Teriyaki Yakiteris",
        "Tomato Salad",
        "Peanut Butter Ice Cream",
        "Kids Menu",
        "Pancakes",
        "Spring Rolls",
        "Meatloaf (extra gravy)",
        "Chocolate Cupcakes",
        "Fruit Salad",
        "Baked Beans",


	};
	/// <summary>
	/// Copy taken when the class initialises, used to refill _orderNames once every name has been
	/// drawn.
	/// </summary>
	private static readonly List<string> _allOrderNames = new List<string>(_orderNames);
	public Order(int orderIndex, int minRequirement, int maxRequirement)
	{
		KeysRequired = new List<InputMapperManager.KeysRequired>();
		Status = new List<bool>();
		if (_orderNames.Count == 0)
		{
			_orderNames.AddRange(_allOrderNames);
		}
		// Indexes 0 to 3 take the first remaining name, so while the pool is fresh those orders
		// get names in list order; later orders pick at random.
		if (orderIndex > 3)
		{
			int randomOrderIndex = Random.Range(0, _orderNames.Count);
			CurrentOrderName = _orderNames[randomOrderIndex];
		}
		else
		{
			CurrentOrderName = _orderNames[0];
		}
		_orderNames.Remove(CurrentOrderName);

		// Integer Random.Range excludes its upper bound, so bounds of 5 and 8 give 5, 6 or 7 keys;
		// equal bounds give exactly that count.
		int length = minRequirement == maxRequirement ? minRequirement : Random.Range(minRequirement, maxRequirement);
		int minIndex = 2;
		int maxIndex = 6;
		for (int i = 0;i < length; i++)
		{
			// Casts values 2 to 5 (6 is excluded) to KeysRequired, so only those enum values
			// appear in orders.
			KeysRequired.Add( (InputMapperManager.KeysRequired) Random.Range(minIndex, maxIndex));
		}

		AudioManager.Instance.PlayNewOrder();
	}

	public void HandleInput(InputMapperManager.KeysRequired input)
	{
		// Each input fills the next slot with whether it matched: keys [a, b] and input b give
		// Status [false]. Inputs after the last key are ignored.
		if (Status.Count < KeysRequired.Count)
		{
			Status.Add(KeysRequired[Status.Count] == input ? true : false);
		}
	}
}
