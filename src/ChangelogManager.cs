/*
 * Builds the changelog panel text from the newest entries, newest first, whenever the object is
 * enabled or the inspector button runs Initialize. It then stretches the background to the text's
 * height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangelogManager : MonoBehaviour
{
	public Text changelogFullText;
	public Text changelogLastText;
	public RectTransform changelogFullBg;
	public RectTransform newIndicator;
	public RectTransform scrollWindow;
	public int maxEntries = 10;
	public Vector2 scrollWindowBottom = Vector2.zero;
	[TextArea]
	public List<string> changelogEntries = new List<string>();

	[TextArea]
	public List<string> changelogEntriesNonVR = new List<string>();

	void OnEnable ()
	{
		Initialize ();
	}

	[BitStrap.Button]
	public void Initialize ()
	{
		changelogFullText.text = string.Empty;
		changelogFullText.transform.SetParent (changelogFullBg.transform);
		scrollWindow.offsetMin = new Vector2 (scrollWindow.offsetMin.x, scrollWindowBottom.x);
		scrollWindow.offsetMin = new Vector2 (scrollWindow.offsetMin.x, scrollWindowBottom.y);

		// Only the last maxEntries items are shown. With 15 entries and maxEntries 10, startIndex
		// is 5, so indices 14 down to 5 are appended.
		var startIndex = 0;
		if (changelogEntries.Count > maxEntries) {
			startIndex = changelogEntries.Count - maxEntries;
		}
		for (int i = changelogEntries.Count - 1; i >= startIndex; i--) {
			changelogFullText.text += changelogEntries [i];
			// The blank-line separator goes only between entries, so none trails the oldest one
			// shown.
			if (i > startIndex) {
				changelogFullText.text += "\n\n";
			}
		}

		changelogFullText.rectTransform.localScale = Vector3.one;
		changelogFullText.rectTransform.anchoredPosition = new Vector2 (-7, -30);

		// The background keeps its width and takes the text rect's current height.
		changelogFullBg.sizeDelta = new Vector2 (changelogFullBg.sizeDelta.x, changelogFullText.rectTransform.sizeDelta.y);
	}
}
