/*
 * Tests the hint puzzle of turned slices: a seeded solve in Middle by swaps, a shuffle that never
 * leaves the slices in order, and the rule for completion. Click turns a container's rotation into
 * a point inside its slice. The solve swaps each fragment with whichever fragment sits at its
 * target angle.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static System.FormattableString;

public class HintsTests : Harness
{
	static Interpreter Story => Global<Interpreter>.Instance;

	// Clicks inside the slice (a triangle from the centre, turned as its container).
	static void Click(GameObject container, int count)
	{
		var c = container.transform.position;
		// This aims half a slice past the container's angle. With 4 slices and z = 90 that is
		// 135°, one unit from the centre. Invariant keeps '.' as the decimal point in any culture.
		float a = (container.transform.eulerAngles.z + 180f / count) * Mathf.Deg2Rad;
		Host.Run(Invariant($"click {c.x + Mathf.Cos(a)} {c.y + Mathf.Sin(a)}"));
	}

	[Fact]
	public void SolvingThePuzzleUnlocksTheFairysHint()
	{
		Random.InitState(1);
		Play("Middle", "wait 1", "ui Suggestions", "wait 1.5");
		Assert.Equal(Interpreter.STATE.EVENT, Story.State);
		var f = HintMinigameController.Instance.Fragments;
		for (int i = 0; i < f.Length; i++)
		{
			// Fragment i belongs where its container sits at 360·i/n, within 0.1°. A slot already
			// holding it is skipped; otherwise f[i] is clicked first and the slot second.
			var slot = f.First(g => Mathf.Abs(g.transform.eulerAngles.z - 360f * i / f.Length) < 0.1f);
			if (slot == f[i]) continue;
			Click(f[i], f.Length);
			Click(slot, f.Length);
		}
		Assert.Equal(HintMinigameController.StateMachine.Completed, HintMinigameController.Instance.State);
		Host.Run("wait 8");
		Assert.EndsWith("[screen] Look here: this one can help you.", Output.TrimEnd());
		Assert.NotNull(GameObject.Find("HintFairy(Clone)"));
		Host.Run("press Submit");
		Host.Run("wait 4");
		Assert.Equal(1, Story.GetSwitch(999));
		Assert.Equal("hint_light", GameObject.Find("Suggestions").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal(Interpreter.STATE.NONE, Story.State);
		Assert.Null(GameObject.Find("HintFairy(Clone)"));
		// Once the hint is done, the black cover is fully transparent.
		Assert.Equal(0f, Object.FindObjectOfType<BlackCoverUI>().GetComponent<UnityEngine.UI.Image>().color.a);
	}

	[Fact]
	public void TheShuffleNeverStartsInOrder()
	{
		var shuffle = typeof(HintMinigameController).GetMethod("ShuffleFragmentPositions", BindingFlags.NonPublic | BindingFlags.Static);
		var fragments = Enumerable.Range(0, 3).Select(i => new GameObject()).ToArray();
		for (int seed = 0; seed < 30; seed++)
		{
			Random.InitState(seed);
			// Over 30 seeds, the three fragments never come out at 0, 120 and 240 in order.
			shuffle.Invoke(null, new object[] { fragments, 3 });
			Assert.NotEqual(new[] { 0f, 120f, 240f }, fragments.Select(g => Mathf.Round(g.transform.localEulerAngles.z)));
		}
	}

	// Slice i is turned back by i quarters inside its container; the picture is whole when every slice
	// faces the same way, whichever way that is, and a first slice tilted a hair below 360 still counts.
	[Theory]
	[InlineData(new[] { 0, 90, 270, 180 }, true)]
	[InlineData(new[] { 90, 180, 0, 270 }, true)]
	[InlineData(new[] { 90, 0, 270, 180 }, false)]
	[InlineData(new[] { 0, 90, 270, 180 }, true, -0.05f)]
	public void SwappingCompletesWhenEverySliceFacesTheSameWay(int[] angles, bool complete, float tilt = 0)
	{
		// The puzzle is built by hand: four containers at the given angles, each holding a slice
		// turned back by 90·i.
		var controller = new GameObject("Puzzle").AddComponent<HintMinigameController>();
		var slices = new SpawnCircleFragments[4];
		controller.Fragments = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			controller.Fragments[i] = new GameObject("Container" + i);
			controller.Fragments[i].transform.localEulerAngles = new Vector3(0, 0, angles[i] + (i == 0 ? tilt : 0));
			slices[i] = new GameObject("Slice" + i).AddComponent<SpawnCircleFragments>();
			slices[i].transform.SetParent(controller.Fragments[i].transform);
			slices[i].transform.localEulerAngles = new Vector3(0, 0, -90 * i);
		}
		slices[2].Selected = true;
		// In the first row, slices 2 and 3 face 270 - 180 = 90 and 180 - 270 = -90. If they trade
		// containers, they face 180 - 180 and 270 - 270, so every slice faces 0.
		controller.SwitchWith(slices[3]);
		Assert.Equal(complete, controller.State == HintMinigameController.StateMachine.Completed);
	}
}
