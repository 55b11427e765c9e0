/*
 * Applies a font to this object's Text or to all child Texts, using the assigned font if there is
 * one and GUIManager's font for fontType otherwise. In child mode, children with their own enabled
 * UpdateFont are skipped, so they keep their own setting.
 */
using UnityEngine;
using UnityEngine.Experimental.UIElements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BitStrap;

public class UpdateFont : MonoBehaviour 
{
	public bool onUpdate;
	public bool onStart;
	public bool allChildren;
	public Font font;
	public GUIManager.FontType fontType;

	public void Start()
	{
		if (onStart)
		{
			UpdateFonts();
		}
	}

	void Update()
	{

	}

	[Button]
	public void UpdateFonts()
	{
		if (font == null && GUIManager.Instance == null)
			return;

		Font updateFont = font ? font : GUIManager.Instance.GetFont(fontType);

		if (allChildren)
		{
			Text[] txts = GetComponentsInChildren<Text>(true);
			foreach (Text txt in txts)
			{
				if (txt.gameObject != gameObject && txt.GetComponent<UpdateFont>() && txt.GetComponent<UpdateFont>().enabled)
					continue;
				txt.font = updateFont;
			}
		}
		else
		{
			GetComponent<Text>().font = updateFont;
			// Upper-casing happens only in single-Text mode.
			if (GUIManager.Instance && GUIManager.Instance.GetFontToUpper(fontType))
				GetComponent<Text>().text = GetComponent<Text>().text.ToUpper();
		}
	}
}
