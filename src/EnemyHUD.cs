/*
 * Holds a customer HUD's patience bar, status image and status sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHUD : MonoBehaviour
{
	public Image PatienceBar;
	public Image TaskStatus;
	public Sprite StatusWaiting;
	public Sprite StatusOrdering;
	public Sprite StatusComplete;
}
