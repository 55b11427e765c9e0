/*
 * Rebuilds one credits list on demand by first destroying every Text under this object, including
 * inactive ones. Each job group is then laid out as a header of translated job names joined by
 * commas, followed by one translated line per person. Spacing comes from the distances held on the
 * owning CreditsManager, which must be assigned before Refresh runs.
 */
using UnityEngine.SceneManagement;
using System.IO.Compression;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using KGFUtils;

public class CreditsList : MonoBehaviour
{
	[HideInInspector]public CreditsManager creditsManager;
	public Transform listParent;
	public List<CreditsManager.JobGroup> jobGroups = new List<CreditsManager.JobGroup> ();

	[BitStrap.Button]
	public void Refresh ()
	{
		Text[] allTextsOld = GetComponentsInChildren<Text> (true);
		foreach (var c in allTextsOld)
		{
			Destroy (c.gameObject);
		}

		Vector3 currentPosition = Vector3.zero;

		// With spacings of 10, 10 and 20, a group with two people puts its header at y 0, its
		// names at -10 and -20, and the next header at -50.
		for (int j = 0; j < jobGroups.Count; j++) {
			var jobGroup = jobGroups [j];

			Text t = Instantiate (creditsManager.jobTextPrefab);
			t.transform.parent = listParent;
			t.transform.localScale = Vector3.one;
			t.transform.localPosition = currentPosition;

			for (int i = 0; i < jobGroup.jobNames.Count; i++) {
				t.text += Utilities.GetTranslation( jobGroup.jobNames [i]);

				if (i < jobGroup.jobNames.Count - 1) {
					t.text += ", ";
				}
			}
			currentPosition.y -= creditsManager.jobNameDistance;

			for (int i = 0; i < jobGroup.jobPeople.Count; i++) {
				Text t2 = Instantiate (creditsManager.nameTextPrefab);
				t2.transform.parent = listParent;
				t2.transform.localScale = Vector3.one;
				t2.text = Utilities.GetTranslation( jobGroup.jobPeople [i]);
				t2.transform.localPosition = currentPosition;
				currentPosition.y -= creditsManager.namesDistance;
			}

			currentPosition.y -= creditsManager.jobsDistance;
		}
	}
}
