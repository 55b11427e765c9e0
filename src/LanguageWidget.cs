/*
 * Lets the user pick the localization language from a dropdown and notifies listed objects.
 * Entries are built once on Start from the per-language translations of the language-name term,
 * and RefreshCurrentValue selects the current language's position, so both lists must share one
 * order. UpdateValue sets the language by index and sends LanguageChanged to each active listed
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LanguageWidget : MonoBehaviour
{
	Dropdown dropdown;
	public List<GameObject> objectsToInform = new List<GameObject>();
	
	void Start ()
    {
		InitList();
    }
	
	void OnEnable()
	{
		if(dropdown)
		{
			RefreshCurrentValue();
		}
    }
	
	void InitList()
    {
		dropdown = GetComponent<Dropdown>();
		dropdown.options.Clear();
		dropdown.options.Capacity = 0;
		
		for(int i = 0; i < LocalizationManager.GetTermData("GUI/OPTIONS_LANGUAGE_NAME").Languages.Length; i++)
		{
			dropdown.options.Add(new Dropdown.OptionData(LocalizationManager.GetTermData("GUI/OPTIONS_LANGUAGE_NAME").Languages[i]));
		}
		
		RefreshCurrentValue();
	}
	
	void RefreshCurrentValue()
    {
		int i = 0;
		
        foreach(string currentLanguage in LocalizationManager.GetAllLanguages())
		{
			if(currentLanguage == LocalizationManager.CurrentLanguage)
			{
				break;
			}
			
			i++;
		}
		
		// If the current language is not found, i equals the language count, one past the last
		// entry.
		dropdown.value = i;
		dropdown.RefreshShownValue();
	}
	
	public void UpdateValue()
    {
		LocalizationManager.CurrentLanguage = LocalizationManager.GetAllLanguages()[dropdown.value];
		
		foreach(GameObject go in objectsToInform)
		{
			if(go.activeInHierarchy)
			{
				go.SendMessage("LanguageChanged");
			}
		}
	}
}
