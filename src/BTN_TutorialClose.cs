/*
 * Forwards a button click to the TutorialPanel on its parent object, which hides that tutorial.
 */
using UnityEngine;

public class BTN_TutorialClose : MonoBehaviour
{
	TutorialPanel tutorialPanel;
	// Use this for initialization
	void Start()
	{
		tutorialPanel = transform.parent.GetComponent<TutorialPanel>();
	}

	public void OnClick()
	{
		tutorialPanel.HideTutorial();
	}
}
