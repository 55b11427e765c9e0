using UnityEngine;

public class CreditsChangeTab : MonoBehaviour {
	public void Click() {
		// Forwards the next flag to ChangeTab; creditsManager must be assigned first.
		this.creditsManager.ChangeTab(this.next);
	}

	public CreditsManager creditsManager;

	/// <summary>
	/// Defaults to true unless overridden on the component.
	/// </summary>
	public bool next = true;
}
