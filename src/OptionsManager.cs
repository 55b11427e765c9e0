/*
 * Shows one options tab at a time: Start hides all tabs and opens VR or OPTIONS, and ChangeTab
 * hides the current tab before showing the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsManager : MonoBehaviour
{
	public enum OptionsTabs
	{
		OPTIONS,
		CONTROLS,
		CONTROLLER,
        VR
	}
	
	public OptionsTabs currentTab;
	public List<GameObject> tabs = new List<GameObject>();
	
    void Start()
    {
		for(int i = 0; i < tabs.Count; i++)
		{
			tabs[i].SetActive(false);
		}
		
		if(VRManager.IsVROn())
		{
            ChangeTab(OptionsTabs.VR);
		}
		else
		{
			ChangeTab(OptionsTabs.OPTIONS);
		}
    }
	
	void OnEnable()
	{
		
    }
	
	public void ChangeTab(int tabID)
	{
		ChangeTab((OptionsTabs)tabID);
	}
	
	public void ChangeTab(OptionsTabs optionsTabs)
	{
		// Tab objects are indexed by the OptionsTabs value, so the list order must follow the
		// enum.
		tabs[(int)currentTab].SetActive(false);
		
		currentTab = optionsTabs;
		
		tabs[(int)currentTab].SetActive(true);
	}
}
