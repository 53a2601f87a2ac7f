/*
 * Shows a customer's order name with a status icon: waiting while Ordered, complete while
 * WaitingForFood. The object destroys itself once the customer is Eating, and any other state
 * leaves the icon as it was.
 */
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class InworldUIController : MonoBehaviour
{
	public Image OrderStatusImage;
	public Text OrderNameText;
	public Sprite StatusWating;
	public Sprite StatusComplete;

	private EnemyController _enemy;

	public void Setup(EnemyController enemy)
	{
		_enemy = enemy;
		OrderNameText.text = _enemy.CurrentOrder.CurrentOrderName;
		UpdateStatus();
	}

	public void UpdateStatus()
	{
		if(_enemy.State == EnemyController.States.Ordered)
		{
			OrderStatusImage.sprite = StatusWating;
		}
		else if(_enemy.State == EnemyController.States.WaitingForFood)
		{
			OrderStatusImage.sprite = StatusComplete;
		}
		else if(_enemy.State == EnemyController.States.Eating)
		{
			Destroy(gameObject);
		}
	}
}
