/*
 * Runs one customer, who orders, waits for food and then eats while patience drains. Player
 * contact moves Ordering to Ordered and WaitingForFood to Eating, and each step is reported to
 * GameManager; SetWaitingForFoodMode is called from outside in between. ReduceTimer is polled to
 * drain patience and to update the HUD bar and sprites.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	public enum States
	{
		None,
		Ordering,
		Ordered,
		WaitingForFood,
		Eating
	}

	public Vector2 PatienceTimerRange;
	public int MinOrderRequirement = 5;
	public int MaxOrderRequirement = 8;
	public EnemyHUD HUD;
	public Order CurrentOrder;
	private EnemyHUD _hud;

	private States _state;
	private ClientAnimationManager _animatorManager;
	private float _currentPatience;
	private float _nextPatienceCutoff;
	private float _totalPatience;
	private int _cutoffs;

	public States State
	{
		get
		{
			return _state;
		}
		private set
		{
			_state = value;
			UpdateStateChange();
		}
	}

	// Use this for initialization
	void Start()
	{
		_hud = Instantiate(HUD, this.transform);
		// A parent mirrored on x would mirror the HUD too, so the HUD's x scale is flipped back to
		// keep it readable.
		if (transform.parent.localScale.x == -1)
		{
			Vector3 currentScale = _hud.transform.localScale;
			_hud.transform.localScale = new Vector3(-currentScale.x, currentScale.y, currentScale.z);
		}
		_hud.gameObject.SetActive(true);

		CurrentOrder = new Order(GameManager.Instance.EnemiesSpawned - 1, MinOrderRequirement, MaxOrderRequirement);

		_animatorManager = GetComponentInChildren<ClientAnimationManager>();
		_currentPatience = Random.Range(PatienceTimerRange.x, PatienceTimerRange.y);
		// Set only after _hud and _animatorManager exist, because the State setter updates both.
		State = States.Ordering;
		_nextPatienceCutoff = _currentPatience * 0.5f;
		_cutoffs = 0;
		_totalPatience = _currentPatience;
		_hud.PatienceBar.fillAmount = _currentPatience / _totalPatience;
	}

	public void OnPlayerInteraction()
	{
		if(State == States.Ordering)
		{
			State = States.Ordered;
			GameManager.Instance.CallOnEnemyOrderTaken(this);
		}
		if (State == States.WaitingForFood)
		{
			State = States.Eating; 
			_animatorManager.SetPatienceState( 0 );
			GameManager.Instance.CallGivenFood(this);
		}
	}

	/// <summary>
	/// Returns false once the customer stops waiting, either because it is eating or because
	/// patience ran out (the state then becomes None), and true otherwise, including every later
	/// call in None. Cutoffs fall at half and then a quarter of the starting patience. With 20 s,
	/// the sprite changes below 10 s and again below 5 s. At 5 s the impatient sound plays and the
	/// cutoff drops to 0, so no third change occurs.
	/// </summary>
	public bool ReduceTimer(float deltaTime)
	{
		if(State == States.None)
		{
			return true;
		}
		if(State == States.Eating)
		{
			_hud.gameObject.SetActive(false);
			return false;
		}
		_currentPatience -= deltaTime;
		if(_currentPatience < 0)
		{
			State = States.None;
			_hud.gameObject.SetActive(false);
			return false;
		}
		_hud.PatienceBar.fillAmount = _currentPatience / _totalPatience;
		if (_currentPatience < _nextPatienceCutoff)
		{
			_cutoffs++;
			_animatorManager.SetPatienceState(_cutoffs);

			if (_cutoffs == 2)
			{
				_nextPatienceCutoff = 0;
				AudioManager.Instance.PlayClientImpatientAlert();
			}
			else
			{
				_nextPatienceCutoff = _nextPatienceCutoff * 0.5f;
			}
		}
		return true;
	}

	private void UpdateStateChange()
	{
		_animatorManager.SetOrderingVisualState( _state == States.Ordering );
		if(_state == States.Ordering)
		{
			_hud.TaskStatus.sprite = _hud.StatusOrdering;
		}
		else if(_state == States.Ordered)
		{
			_hud.TaskStatus.sprite = _hud.StatusWaiting;
		}
		else if (_state == States.WaitingForFood)
		{
			_hud.TaskStatus.sprite = _hud.StatusComplete;
		}
	}

	public void SetWaitingForFoodMode()
	{
		State = States.WaitingForFood;
	}
}
