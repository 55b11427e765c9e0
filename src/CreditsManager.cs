/*
 * Drives the credits screen. On Awake it finds every child CreditsList, gives each a back
 * reference and builds it; each enable rebuilds them and returns to the first tab object.
 * ChangeTab steps between tabs, and StartScroll loops a linear scroll of scrollParent.
 * RefreshCredits lays out jobGroups under startPosition using the same distances that CreditsList
 * reads from this component.
 */
using UnityEngine.SceneManagement;
using System.IO.Compression;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using KGFUtils;
using I2.Loc;
using System.Linq;

public class CreditsManager : MonoBehaviour
{
	public Text jobTextPrefab;
	public Text nameTextPrefab;

	public int jobsDistance = 20;
	public int jobNameDistance = 10;
	public int namesDistance = 10;
	/// <summary>
	/// Running layout cursor for RefreshCredits, reset at the start of each build.
	/// </summary>
	private Vector3 currentPosition = Vector3.zero;
	[BitStrap.ReadOnly]public int currentTab = 0;

	[System.Serializable]
	public class CreditsJobGroup
	{
		public List<string> jobs = new List<string>();
		public List<string> names = new List<string>();
	}

	[System.Serializable]
	public class JobGroup
	{
		public List<string> jobNames = new List<string>();
		public List<string> jobPeople = new List<string>();
	}

	public List<CreditsJobGroup> jobGroups = new List<CreditsJobGroup>();

	public GameObject startPosition;
	public float scrollFinishY = 500;
	public float scrollSpeed = 10;

	[Space (10)] 
	public bool isScrollable = false;
	public GameObject scrollParent;
	public float scrollStartY = 0;
	public List<GameObject> creditsTabs = new List<GameObject>();
	public List<CreditsList> creditsLists = new List<CreditsList>();

	void Awake ()
	{
		// If directly converting an array to list, use SYSYTEM.LINQ
		creditsLists = GetComponentsInChildren<CreditsList>().ToList();

		foreach (var creditsList in creditsLists) {
			creditsList.creditsManager = this;
			creditsList.Refresh ();
		}
	}

	void OnEnable ()
	{
		if (creditsLists != null) {
			foreach (var creditsList in creditsLists) {
				creditsList.Refresh ();
			}
		}

		currentTab = 0;
		RefreshTabs ();
	}



	void OnDisable ()
	{
	}

	public void RefreshTabs ()
	{
		foreach (GameObject t in creditsTabs) {
			t.SetActive (false);
		}

		// ChangeTab clamps currentTab, so this index stays within creditsTabs.
		creditsTabs[currentTab].SetActive (true);
	}

	public void ChangeTab (bool next)
	{
		if (next) {
			currentTab++;
		} else {
			currentTab--;
		}

		// Tabs clamp rather than wrap: with three tabs, currentTab stays between 0 and 2, and
		// pressing next on the last tab keeps it there.
		currentTab = Mathf.Clamp (currentTab, 0, creditsTabs.Count - 1);
		RefreshTabs ();
	}

	public void StartScroll ()
	{
		if (isScrollable && scrollParent) {
			iTween.Stop (scrollParent);
			// Each call restarts the scroll from scrollStartY. The loop type jumps back to that
			// start after reaching scrollFinishY, and speed means units per second rather than a
			// fixed duration.
			scrollParent.transform.localPosition = new Vector3 (scrollParent.transform.localPosition.x, scrollStartY, scrollParent.transform.localPosition.z);
			iTween.MoveTo (scrollParent, iTween.Hash (
				"y", scrollFinishY,
					"islocal", true,
				"speed", scrollSpeed,
				"easeType", iTween.EaseType.linear,
				"looptype", iTween.LoopType.loop,
				"oncomplete", "ScrollFinished"
			));
		}
	}

	public void ScrollFinished ()
	{
	}

	public void RefreshCredits ()
	{
		currentPosition = Vector3.zero;

		for (int j = 0; j < jobGroups.Count; j++) {
			var jobGroup = jobGroups [j];

			for (int i = 0; i < jobGroup.jobs.Count; i++) {
				Text t = (Text)Instantiate (jobTextPrefab);
				t.transform.parent = startPosition.transform;
				t.transform.localScale = Vector3.one;
				t.transform.localPosition = currentPosition;
				t.gameObject.SetActive (true);



				// Job titles are localized by term through the prefab's Localize component rather
				// than set as literal text.
				t.GetComponent<Localize> ().SetTerm (jobGroup.jobs [i]);

				currentPosition.y -= jobNameDistance;
			}

			for (int i = 0; i < jobGroup.names.Count; i++) {
				Text t2 = (Text)Instantiate (nameTextPrefab);
				t2.transform.parent = startPosition.transform;
				t2.transform.localScale = Vector3.one;
				t2.transform.localPosition = currentPosition;
				t2.gameObject.SetActive (true);





				// When the lookup returns an empty string, the raw name is shown; otherwise the
				// translation is used.
				if (LocalizationManager.GetTermTranslation (jobGroup.names [i]) == string.Empty) {
					t2.text = jobGroup.names [i];
				} else {
					t2.text = LocalizationManager.GetTermTranslation (jobGroup.names [i]);
				}

				currentPosition.y -= namesDistance;
			}

			// The gap between groups is skipped after the last group, so the layout ends just
			// below the final name.
			if (j < jobGroups.Count - 1) {
				currentPosition.y -= jobsDistance;
			}
		}
	}
}
