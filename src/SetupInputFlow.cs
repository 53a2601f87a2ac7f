/*
 * Walks the player through binding keys: first an Interact key, then five more, with a confirm
 * button appearing at the end. Each press is turned into the KeysRequired slot for the current
 * state and handed to InputMapperManager with the typed text. An accepted key advances the state
 * by one, and a rejected key only plays the invalid sound.
 */
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class SetupInputFlow : MonoBehaviour {
	public enum States
	{
		None,
		Interact,
		Key1,
		Key2,
		Key3,
		Key4,
		Key5,
		Complete
	}
	public Text InfoText;
	public DelayedAnimation ConfirmButton;
	private States _state;

	public States State {
		get {
			return _state;
		}
		private set {
			_state = value;
			HandleStateChange();
		}
	}

	// Use this for initialization
	void Start () {
		InputMapperManager.Instance.Reset();
		State = States.Interact;
		ConfirmButton.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	public void Update () {
		if (Input.anyKeyDown)
		{
			InputMapperManager.KeysRequired keyRequired = InputMapperManager.KeysRequired.None;
			switch(State)
			{
			case States.Interact:
				keyRequired = InputMapperManager.KeysRequired.Interact;
				break;
			case States.Key1:
				keyRequired = InputMapperManager.KeysRequired.Key1;
				break;
			case States.Key2:
				keyRequired = InputMapperManager.KeysRequired.Key2;
				break;
			case States.Key3:
				keyRequired = InputMapperManager.KeysRequired.Key3;
				break;
			case States.Key4:
				keyRequired = InputMapperManager.KeysRequired.Key4;
				break;
			case States.Key5:
				keyRequired = InputMapperManager.KeysRequired.Key5;
				break;
			}
			// Input.inputString holds only typed characters, so presses such as arrows or Shift
			// leave it empty and are ignored. In None and Complete, keyRequired stays None, so
			// further input is ignored.
			if(keyRequired != InputMapperManager.KeysRequired.None && !string.IsNullOrEmpty(Input.inputString))
			{
				if(InputMapperManager.Instance.HookupKey(keyRequired, Input.inputString))
				{
					// Relies on declaration order: Interact goes to Key1 and so on, and Key5 goes
					// to Complete.
					State = State + 1;
					AudioManager.Instance.PlayAction(true);
				}
				else
				{
					AudioManager.Instance.PlayAction(false);
				}
			}
		}
	}

	private void HandleStateChange()
	{
		switch(State)
		{
		case States.Interact:
			InfoText.text = "Enter key for Interact Action";
			break;
		case States.Key1:
		case States.Key2:
		case States.Key3:
		case States.Key4:
		case States.Key5:
			InfoText.text = "Enter 5 other random unique keys";
			break;

		case States.Complete:
			InfoText.text = "Cool we're done here";
			ConfirmButton.PlayAnimation();
			break;
		}
	}
}
