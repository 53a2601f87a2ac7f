/*
 * Moves the player on a flat plane and runs a three-state kitchen flow: Idle, EnterKitchen (in the
 * kitchen trigger while UIManager has an enemy, with a prompt shown) and InKitchen (cooking mode).
 * Every change goes through the State setter, which hides the old state's UI and then shows the
 * new state's UI. Key presses arrive from InputMapperManager's OnKeyDown event: Interact enters
 * cooking mode, and other keys go to UIManager as cooking input. Movement runs only outside
 * cooking mode.
 */
using UnityEngine;

public class CharacterControls : Singleton<CharacterControls>
{
	public enum States
	{
		Idle,
		EnterKitchen,
		InKitchen
	}

	private const string ENEMY_TAG = "Enemy";
	private const string KITCHEN_TAG = "Kitchen";

	public float Speed = 6.0f;

	private CharacterController _controller;
	private SpriteRenderer _renderer;
	private Vector3 _moveDirection = Vector3.zero;
	private States _state;
	private float _posY;

	public States State
	{
		get
		{
			return _state;
		}
		private set
		{
			// Runs before the assignment so HandleOnOldState still reads the previous state;
			// assigning the same state hides its UI and then shows it again.
			HandleOnOldState();
			_state = value;
			HandleOnNewState();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		_controller = GetComponent<CharacterController>();
		_renderer = GetComponent<SpriteRenderer>();
		// Height captured at startup; HandleMovement restores it after every move so the character
		// stays on one plane.
		_posY = transform.localPosition.y;
		_renderer.flipX = false;
		InputMapperManager.Instance.OnKeyDown += OnInputKeyDown;
	}

	private void OnDestroy()
	{
		InputMapperManager.Instance.OnKeyDown -= OnInputKeyDown;
	}

	void Update()
	{
		if (State == States.Idle || State == States.EnterKitchen) {
			HandleMovement();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(KITCHEN_TAG))
		{
			HandleKitchenMode(true);
		}
		if(other.CompareTag(ENEMY_TAG))
		{
			EnemyController enemyController = other.GetComponent<EnemyController>();
			enemyController.OnPlayerInteraction();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag(KITCHEN_TAG))
		{
			HandleKitchenMode(false);
		}
	}

	public void CurrentEnemyLeft()
	{
		if(State == States.InKitchen)
		{
			// Acts only in cooking mode: goes back to the prompt if UIManager still has an enemy,
			// otherwise to Idle.
			State = UIManager.Instance.HasEnemy ? States.EnterKitchen : States.Idle;
		}
	}
	private void HandleMovement()
	{
		_moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		_moveDirection = transform.TransformDirection(_moveDirection);
		_moveDirection *= Speed;
		if(_moveDirection.x > 0)
		{
			_renderer.flipX = false;
		}
		else if( _moveDirection.x < 0)
		{
			_renderer.flipX = true;
		}
		_controller.Move(_moveDirection * Time.deltaTime);

		Vector3 newPosition = transform.localPosition;
		newPosition.y = _posY;
		transform.localPosition = newPosition;
	}

	private void HandleKitchenMode(bool state)
	{
		if(state)
		{
			State = UIManager.Instance.HasEnemy ? States.EnterKitchen : States.Idle;
		}
		else if(State == States.EnterKitchen)
		{
			State = States.Idle;
		}
	}

	private void HandleOnOldState()
	{
		switch(State)
		{
			case States.Idle:
				break;
			case States.EnterKitchen:
				UIManager.Instance.ShowKitchenPrompt(false);
				break;
			case States.InKitchen:
				UIManager.Instance.ShowCookingMode(false);
				break;
		}
	}

	private void HandleOnNewState()
	{
		switch(State)
		{
			case States.Idle:
				break;
			case States.EnterKitchen:
				UIManager.Instance.ShowKitchenPrompt(true);
				break;
			case States.InKitchen:
				UIManager.Instance.ShowCookingMode(true);
				break;
		}
	}

	private void OnInputKeyDown(InputMapperManager.KeysRequired keyPressed)
	{
		if(State == States.EnterKitchen && keyPressed == InputMapperManager.KeysRequired.Interact)
		{
			State = States.InKitchen;
		}
		// Checked after the Interact branch and excluding Interact, so the press that enters
		// cooking mode is not also passed on as cooking input.
		if (State == States.InKitchen && keyPressed != InputMapperManager.KeysRequired.Interact)
		{
			AudioManager.Instance.PlayCooking();
			if (UIManager.Instance.HandleCurrentInput(keyPressed))
			{
				AudioManager.Instance.PlayCooked();
				State = UIManager.Instance.HasEnemy ? States.EnterKitchen : States.Idle;
			}
		}
	}
}
