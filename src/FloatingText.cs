using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows short messages that rise from a point and then go away.
/// </summary>
public class FloatingText : MonoBehaviour
{
	public Text textTemplate;

	void Awake()
	{
		textTemplate.gameObject.SetActive(false);
	}

	/// <summary>
	/// A copy of the template shows the text at position, rises by distance over duration seconds
	/// and is then destroyed.
	/// </summary>
	public void ShowText(string text, Vector2 position, Color color, bool ignoreTimeScale, int size, float duration, float distance)
	{
		Text newText = Instantiate(textTemplate);
		newText.transform.SetParent(transform, false);
		newText.gameObject.SetActive(true);
		newText.text = text;
		newText.color = color;
		newText.fontSize = size;
		RectTransform trn = newText.rectTransform;
		trn.anchoredPosition = position;
		LeanTween.move(trn, position + new Vector2(0, distance), duration).setIgnoreTimeScale(ignoreTimeScale).setOnComplete(() => {
			Destroy(newText.gameObject);
		});
	}
}
