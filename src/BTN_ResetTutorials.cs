/*
 * Resets all tutorials, marks the first start tutorial as shown, saves, and sets the linked
 * skip-tutorials toggle to off.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_ResetTutorials : MonoBehaviour
{
	public BTN_OptionsSkipTutorials btnSkipTutorials;
	
	public void ResetTutorials()
	{
        TutorialManager.Instance.Reset();
        TutorialManager.Instance.FindTutorial(TutorialManager.TutorialsId.START_01).wasShown = true;

        TutorialManager.Instance.Save();

        btnSkipTutorials.toggle.isOn = false;
	}
}
