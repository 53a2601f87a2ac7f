/*
 * Shows one key of an order as a letter whose background lights up while it is the current key,
 * then turns the letter green or red once it is answered.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputListEntryController : MonoBehaviour
{
	public Image Background;
	public Text LetterInput;
	public Color CorrectColor = Color.green;
	public Color IncorrectColor = Color.red;

	private InputMapperManager.KeysRequired KeyRequired;

	public void Setup(InputMapperManager.KeysRequired key)
	{
		// Displays the text InputMapperManager stores for this key.
		LetterInput.text = InputMapperManager.Instance.KeyDictionary[key];
		SetAlphaState(0);
	}

	public void SetHighlighted()
	{
		SetAlphaState(1);
	}

	public void SetComplete(bool correct)
	{
		LetterInput.color = correct ? CorrectColor : IncorrectColor;
		SetAlphaState(0);
	}

	private void SetAlphaState(float alpha)
	{
		Color temp = Background.color;
		temp.a = alpha;
		Background.color = temp;
	}
}
