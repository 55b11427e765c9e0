/*
 * Respaces CJK punctuation in a UI Text when the localization language is Japanese or Chinese,
 * each language enabled by its own flag. OnEnable finds the Text on the same object if none is
 * assigned, then applies Fix; FisheryManager calls Fix again after changing the text.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class FixLineBreaks : MonoBehaviour
{
	public Text text;
	public bool ja = true;
	public bool zh = true;

	private void OnEnable()
	{
		if(text == null)
		{
			text = GetComponent<Text>();
		}
		Fix();
	}
	
	public void Fix()
	{
		if(text == null)
		{
			return;
		}
		
		// Removing one space after each mark before adding one back means a second call does not
		// add another space where one was already inserted.
		if(ja && LocalizationManager.CurrentLanguageCode == "ja")
		{
			text.text = text.text.Replace("。 ", "。");
			text.text = text.text.Replace("、 ", "、");
			text.text = text.text.Replace("・ ", "・");
			text.text = text.text.Replace("！ ", "！");

			text.text = text.text.Replace("。", "。 ");
			text.text = text.text.Replace("、", "、 ");
			text.text = text.text.Replace("・", "・ ");
			text.text = text.text.Replace("！", "！ ");
		}
		else if(zh && LocalizationManager.CurrentLanguageCode == "zh")
		{
			text.text = text.text.Replace("。 ", "。");
			text.text = text.text.Replace("， ", "，");
			text.text = text.text.Replace("・ ", "・");
			text.text = text.text.Replace("！ ", "！");

			text.text = text.text.Replace("。", "。 ");
			text.text = text.text.Replace("，", "， ");
			text.text = text.text.Replace("・", "・ ");
			text.text = text.text.Replace("！", "！ ");
		}
	}
}
