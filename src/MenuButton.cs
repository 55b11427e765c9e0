/*
 * Resizes a button's background images to fit the label's preferred text width, on Start and again
 * on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour {

	public Text text;
	public Image background;
	public Image backgroundActive;

	void Start () {

		UpdateBackground ();
	
	}
	
	void OnEnable () {
		UpdateBackground ();
	}

	public void UpdateBackground () {

		float width = text.preferredWidth;

		// Adds 85 units of padding to the text width and keeps the height, so a 100-wide label
		// gives a 185-wide background.
		background.rectTransform.sizeDelta = new Vector2 (width + 85f, background.rectTransform.sizeDelta.y);
		background.rectTransform.anchoredPosition = new Vector2 (-110f, background.rectTransform.anchoredPosition.y);

		// The active image runs 6 wider than the background, 191 in that example, and sits at the
		// same position.
		backgroundActive.rectTransform.sizeDelta = new Vector2 (background.rectTransform.sizeDelta.x + 6f, background.rectTransform.sizeDelta.y);
		backgroundActive.rectTransform.anchoredPosition = background.rectTransform.anchoredPosition;

	}

}
