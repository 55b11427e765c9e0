/*
 * On start, splits the bakers text into lines and deals them in turn across the first three text
 * fields. It then sizes every field, and the background, to a third of the line count times
 * lineSize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsBakers : MonoBehaviour
{
	public string[] allBakersSplit;
	[TextArea]
	public string allBakers = string.Empty;
	public ScrollRect scrollRect;

	public List<Text> textFields = new List<Text>();

	public float lineSize = 10;
	public RectTransform backgroundRect;

	void Start ()
	{
		allBakersSplit = allBakers.Split ('\n');

        for (int i = 0; i < textFields.Count; i++)
        {
            textFields[i].text = string.Empty;
        }

        int fieldIndex = 0;
        for (int i = 0; i < allBakersSplit.Length; i++)
        {
            textFields[fieldIndex].text += allBakersSplit[i];
            textFields[fieldIndex].text += "\n";

            fieldIndex++;
            if (fieldIndex == 3)
            {
                fieldIndex = 0;
            }
        }

        // With 10 lines and lineSize 10, size is 3.33 and each field becomes 33.3 units tall. A
        // trailing newline in allBakers counts as one extra empty line.
        float size = (float)allBakersSplit.Length / (float)3;
        for (int i = 0; i < textFields.Count; i++)
        {
            textFields[i].rectTransform.sizeDelta = new Vector2(textFields[i].rectTransform.sizeDelta.x, (lineSize * size));
        }


        backgroundRect.sizeDelta = textFields[0].rectTransform.sizeDelta;
    }
}
