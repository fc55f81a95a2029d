/*
 * Runs a circular picture puzzle. A puzzle is chosen by condition and cut into complexity
 * fragments, each inside its own container under this object, and the containers are given
 * shuffled rotations. The player selects fragments by keyboard or pointer, and SwitchWith swaps
 * container rotations until every fragment image lines up, which sets State to Completed. State
 * starts as Busy, becomes Playing once Appear has slid the panel in, and Cancel turns Playing into
 * Cancelled. Selection setup waits for the first Update, after Init has built the fragments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class HintMinigameController : SingletonBehaviour<HintMinigameController> {
	const float ENTER_EXIT_TIME = 0.7f;

	[Serializable]
	public class ConditionalPuzzle
	{
		public Sprite sprite;
		public string condition;
		public int complexity;
	}

	public UnityEngine.UI.Button BackButton;
	public GameObject FragmentPrefab;
	public GameObject[] Fragments;
	public ConditionalPuzzle[] Sprites;
	public float ChildScale = 1.0f;

	bool firstUpdate = true;
	SelectableManager<SpawnCircleFragments> selectable;

	public SpawnCircleFragments CurrentSelected {set; get;}
	private ConditionalPuzzle CurrentPuzzle;

	public enum StateMachine
	{
		Busy = 0,
		Playing,
		Completed,
		Cancelled
	}

	public StateMachine State { get; private set; }

	void Start() {
		// Starts 16 units to the left, so Appear's 16-unit move brings the panel into place.
		this.gameObject.transform.localPosition -= Vector3.right*16.0f;
		Init();
	}

	void BeforeFirstUpdate() {
		var fragments = Fragments.Select(e => e.GetComponentInChildren<SpawnCircleFragments>());
		// Sorted by world rotation so that the selection order follows the circle.
		var sorted = fragments.OrderBy(e => e.transform.parent.eulerAngles.z);

		selectable = new SelectableManager<SpawnCircleFragments>(sorted.ToArray());
		selectable.onSelect += e => e.SetSoftSelected(true);
		selectable.onDeselect += e => e.SetSoftSelected(false);
		// After a press, the list is sorted again by angle, so stepping still follows the circle
		// after rotations have been swapped. The comparer truncates the angle difference to an
		// int.
		selectable.onClick += (e, l) => {
			e.Press();
			Array.Sort(l, (SpawnCircleFragments x, SpawnCircleFragments y) => (int)(x.transform.parent.eulerAngles.z - y.transform.parent.eulerAngles.z));
		};
		selectable.SelectFirst();

		firstUpdate = false;
	}

	void Update () {
		if (firstUpdate) {
			BeforeFirstUpdate();
		}

		// The back button is active only while the puzzle is Playing.
		BackButton.enabled = Playing;

		if (IControl.KeyboardEnabled)
		{
			float moveH = IControl.GetAxisRawDown("Horizontal");

			selectable.Update(-moveH, IControl.GetButtonDown("Submit"));

			// Help and Cancel both go through Cancel, which has an effect only while Playing.
			if (IControl.GetButtonDown("Help") || IControl.GetButtonDown("Cancel"))
			{
				Cancel();
				return;
			}
		}
	}

	public System.Collections.IEnumerator Appear() {
		iTween.MoveBy(gameObject, iTween.Hash("amount",Vector3.right*16, "easeType",iTween.EaseType.easeOutBack, "time", ENTER_EXIT_TIME));
		yield return new WaitForSeconds(ENTER_EXIT_TIME);
		State = StateMachine.Playing;
	}

	public System.Collections.IEnumerator Disappear() {
		iTween.MoveBy(gameObject, iTween.Hash("amount",Vector3.right*16, "easeType",iTween.EaseType.easeInBack, "time", ENTER_EXIT_TIME));
		// Waits only 0.2 s of the 0.7 s move, so the caller resumes while the panel is still
		// sliding out.
		yield return new WaitForSeconds(0.2f);
	}

	void Init()
	{	
		CurrentPuzzle = FindPuzzleInfos();
		
		Fragments = CreateFragmentContainers(CurrentPuzzle);

		ShuffleFragmentPositions(Fragments, CurrentPuzzle.complexity);
	}
	
	GameObject[] CreateFragmentContainers(ConditionalPuzzle puzzle)
	{
		// One container per fragment. The shuffle, reset and swaps rotate the containers, and each
		// fragment turns with its container.
		GameObject[] result = new GameObject[puzzle.complexity];
		
		var sprite = puzzle.sprite;
		
		for (int i = 0; i < puzzle.complexity; i++) 
		{

			GameObject container = new GameObject();
			container.name = "FragmentCointainer"+i;
			container.transform.SetParent(transform);

			var fragment = CreateFragment (i, puzzle.complexity, sprite);
			fragment.transform.parent = container.transform;
			result[i] = container;
			container.transform.localPosition = Vector3.zero;
			container.transform.localScale = Vector3.one;
		}
		
		return result;
	}
	
	ConditionalPuzzle FindPuzzleInfos()
	{
		// Searches from the last entry, so a later puzzle wins when several conditions hold. If
		// none holds, the first entry is used.
		for (int i = Sprites.Length-1; i >= 0; i--)
		{
			var currPuzzle = Sprites[i];
			if (Evaluator.EvalConditions(currPuzzle.condition))
				return currPuzzle;
		}
		
		return Sprites[0];
	}
	
	static List<float> GetFragmentsAngles(int numberOfFragments)
	{
		// For example, 4 fragments give the angles 0, 90, 180 and 270.
		var angleStep= 360.0f/numberOfFragments;
		
		var list = new List<float>();
		for (int i = 0; i < numberOfFragments; i++) 
		{
			list.Add(angleStep*i);
		}
		
		return list;
	}

	static void ResetFragmentPositions(GameObject[] fragments, int numberOfFragments)
	{
		var angles = GetFragmentsAngles(numberOfFragments);

		for (int i = 0; i < fragments.Length; i++) 
		{
			fragments[i].transform.localEulerAngles = new Vector3(0,0,angles[i]);
		}
	}
	
	static void ShuffleFragmentPositions(GameObject[] fragments, int numberOfFragments)
	{
		var angles = GetFragmentsAngles(numberOfFragments);
		
		var shuffledAngles = angles.Shuffle().ToList ();
		
		// Shuffles again while the order matches the unshuffled one. With one fragment every
		// shuffle matches, so the loop needs a complexity of at least 2 to end.
		while(shuffledAngles.SequenceEqual(angles))
			shuffledAngles = angles.Shuffle().ToList ();
		
		for (int i = 0; i < fragments.Length; i++) 
		{
			fragments[i].transform.localEulerAngles = new Vector3(0,0,shuffledAngles[i]);	
		}
	}
	
	public void Reset() {
		// Puts every container back at its unshuffled angle of i * 360 / complexity.
		ResetFragmentPositions(Fragments, CurrentPuzzle.complexity);
	}
		

	GameObject CreateFragment(int pointIndex, int numberOfFragments, Sprite sprite, bool rotate = true)
	{
		var fragObject = Instantiate(FragmentPrefab);
		fragObject.name = "Fragment"+pointIndex;
		fragObject.transform.parent = transform;
		
		var fragInfo = fragObject.GetComponent<SpawnCircleFragments>();

		fragInfo.Sprite = sprite.texture;
		fragInfo.PointIndex = pointIndex;
		fragInfo.NumberOfPoints = numberOfFragments;
		fragInfo.Rotate = rotate;
		fragInfo.Radius = ChildScale;

		return fragObject;
	}
	

	public void SwitchWith(SpawnCircleFragments newFragment)
	{
		var curr = CurrentSelected;
		// The two containers swap rotations, so each fragment takes the other's place on the
		// circle.
		var t1 = newFragment.transform.parent.localEulerAngles;
		var t2 = curr.transform.parent.localEulerAngles;

		newFragment.transform.parent.localEulerAngles = t2;
		curr.transform.parent.localEulerAngles = t1;


		// When solved, both borders are cleared. Otherwise the previous selection is dropped but
		// keeps a border, and the new fragment's border is cleared.
		if(IsCompleted()) {
			State = StateMachine.Completed;
			curr.BorderSelected = false;
			newFragment.BorderSelected = false;
		}
		else {
			curr.Selected = false;
			newFragment.BorderSelected = false;
			curr.BorderSelected = true;
		}
	}

	public void Cancel() {
		if (State == StateMachine.Playing)
			State = StateMachine.Cancelled;
	}

	public bool Playing {
		get { return State == StateMachine.Playing; }
	}
	
	bool IsCompleted ()
	{
		// Each fragment's world z rotation must be within 0.1 degrees of the previous one, so the
		// puzzle is solved when all fragment images share one rotation. Starting at 1 means a
		// single fragment always counts as complete.
		for (int i = 1; i < Fragments.Length; i++) {
			
			var currA  = Fragments[i].transform.GetChild(0).eulerAngles.z;
			var lastA = Fragments[i-1].transform.GetChild(0).eulerAngles.z;
			
			// Measured across the 0..360 seam, so 359.95 and 0 are 0.05 apart.
			if (Mathf.Abs(Mathf.DeltaAngle(lastA, currA))>=0.1f)
				return false;
		}
		return true;
	}
}
