/*
 * Rating popup that remembers the last vote. On confirm it opens the review link for votes above 3
 * and the contact-us panel for votes 1 to 3, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

[Prefab]
public class RatingsController : GlobalBehaviour<RatingsController> {

	private int vote = 0;

	public delegate void OnCloseHandler();
	public event OnCloseHandler OnClose;

	public void SetVote(int value)
	{
		this.vote = value;
	}

	public void Confirm()
	{
		// Vote 0 means no star has been picked, so confirming does nothing.
		if (vote == 0) return;

		if (vote > 3)
		{
			Application.OpenURL(AnalyticsManager.urlReview);
		}
		else
		{
			HelpShiftManager.Instance.ShowContactUsPanel();
		}

		Close();
	}

	public void Close()
	{
		this.GetComponent<Canvas>().enabled = false;
		Destroy(this.gameObject);
		// Listeners, such as InGameMenu clearing Busy, run after Destroy has been called.
		if (OnClose != null) OnClose();
	}
}
