/*
 * Swaps a customer's body and hand sprites by patience level and toggles the Animator's Ordering
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClientAnimationManager : MonoBehaviour {
	public SpriteRenderer hand;
	public List<Sprite> bodies = new List<Sprite>();
	public List<Sprite> hands = new List<Sprite>();
	private Animator _animator;
	private SpriteRenderer _renderer;

	private void Awake()
	{
		_renderer = GetComponent<SpriteRenderer>();
		_animator = GetComponent<Animator>();
		SetPatienceState(0);
	}

	public void SetOrderingVisualState(bool ordering)
	{
		if(_animator == null)
		{
			_animator = GetComponent<Animator>();
		}
		_animator.SetBool("Ordering", ordering);
	}

	public void SetPatienceState(int patienceState)
	{
		// Both lists share one index, so each needs an entry for every level used; EnemyController
		// passes 0 to 2.
		_renderer.sprite = bodies[patienceState];
		hand.sprite = hands[patienceState];
	}
}
