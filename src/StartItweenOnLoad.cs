using UnityEngine;

/// <summary>
/// A looping iTween move (by Amount, back and forth by default), started on load when PlayOnLoad is
/// set, or by Play(). Stop() puts the object back where it started.
/// </summary>
public class StartItweenOnLoad : MonoBehaviour
{
	public Vector3 Amount = new Vector3(0.5f, 0f, 0f);
	public float Duration = 0.5f;
	public iTween.EaseType EaseType = iTween.EaseType.linear;
	public iTween.LoopType LoopType = iTween.LoopType.pingPong;
	public bool PlayOnLoad;

	Vector3 startPosition;
	bool playing;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	void Start()
	{
		if (PlayOnLoad)
			Play();
	}

	public void Play()
	{
		if (playing) return;
		playing = true;
		transform.localPosition = startPosition;
		iTween.MoveBy(gameObject, iTween.Hash("amount", Amount, "time", Duration, "easetype", EaseType, "looptype", LoopType));
	}

	public void Stop()
	{
		if (!playing) return;
		playing = false;
		iTween.Stop(gameObject);
		transform.localPosition = startPosition;
	}
}
