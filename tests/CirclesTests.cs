/*
 * Drives the circle puzzle through scripted input and checks a full solve that sets switch 370 and
 * loads Mushroom, how presses are counted, how a ring snaps and drags, the solution check, and the
 * Mushroom scene's lights. Play starts a scene and runs each command through Host.Run in order,
 * and the asserts read the captured Output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CirclesTests : Harness
{
	/// <summary>
	/// Each of the times steps is a press to axis, a release to 0 and a 0.3 s pause, so Slide(-1,
	/// 3) yields nine commands.
	/// </summary>
	static IEnumerable<string> Slide(int axis, int times) =>
		Enumerable.Repeat(new[] { "axis Horizontal " + axis, "axis Horizontal 0", "wait 0.3" }, times).SelectMany(c => c);

	static readonly string[] NextRing = { "axis Vertical 1", "axis Vertical 0", "wait 0.1" };

	static Transform Ring(int n) => GameObject.Find("ring" + n).transform;

	[Fact]
	public void SolvingTheFirstPuzzleSetsItsSwitchAndGoesToTheMushroom()
	{
		// Ring 1 starts 2 slices of 45° on, ring 2 three of 22.5° back, ring 3 five of 11.25° on.
		var commands = new List<string> { "wait 2", "ui Choice2", "wait 1", "down 1 0", "move 0.7 -0.7", "move 0 -1", "up", "wait 0.5" };
		// Ring 1's drag above sweeps from (1, 0) through (0.7, -0.7) to (0, -1), a quarter turn
		// about the origin. NextRing is used between rings, then ring 2 takes three slides at -1
		// and ring 3 takes five at +1.
		commands.AddRange(NextRing.Concat(Slide(-1, 3)).Concat(NextRing).Concat(Slide(1, 5)));
		commands.AddRange(new[] { "press Submit", "wait 16" });
		Play("CircleMinigame1", commands.ToArray());
		Assert.Equal(1, Global<Interpreter>.Instance.GetSwitch(370));
		Assert.Contains("Achievement: perfect_wish", Output);
		Assert.Contains("[scene] Mushroom", Output);
	}

	[Fact]
	public void AClickReleasedOnTheNextFrameEndsAndTheNextClickCounts()
	{
		Play("CircleMinigame1", "wait 2", "ui Choice2", "wait 1", "move 0 0");
		// This press is held for one frame and released on the next. With the two clicks after it,
		// that makes three presses on the centre, matching the three sounds asserted.
		Input.SetMouseButton(0, true); Engine.Frame();
		Input.SetMouseButton(0, false); Engine.Frame();
		Host.Run("click 0 0");
		Host.Run("click 0 0");
		// Each press on the centre checks the unsolved rings.
		Assert.Equal(3, Output.Split("[sound] boing_wish").Length - 1);
	}

	[Fact]
	public void ARingSnapsToTheNearestSliceAndDragsTheShortWay()
	{
		var minAngle = typeof(Circle).GetMethod("MinAngle", BindingFlags.NonPublic | BindingFlags.Static);
		// The result is the first angle minus the second, wrapped to the short way: -170 - 170 =
		// -340 wraps to 20, and 340 wraps to -20.
		Assert.Equal(20f, (float)minAngle.Invoke(null, new object[] { -170f, 170f }), 3);
		Assert.Equal(-20f, (float)minAngle.Invoke(null, new object[] { 170f, -170f }), 3);
		// Ring 3 (11.25° slices) at 56.25°: a drag of about 36° back across the ±180° seam rests two slices back.
		Play("CircleMinigame1", "wait 2", "ui Choice2", "wait 1", "down 2.8 0.3", "move 2.8 -0.8", "move 2.8 -1.6", "up", "wait 0.5");
		Assert.Equal(22.5f, Ring(3).localEulerAngles.z, 2);
	}

	[Fact]
	public void OnlyAllRingsAtZeroSolveThePuzzle()
	{
		Play("CircleMinigame1", "wait 2", "ui Choice2", "wait 1");
		// Ring 2 is left at its start, so the check must fail and play the boing.
		Ring(1).localEulerAngles = Ring(3).localEulerAngles = Vector3.zero;
		CircleSettings.Instance.CheckSolution();
		Assert.False(CircleSettings.Instance.IsEnigmaFinished);
		Assert.Contains("[sound] boing_wish", Output);
		// A ring turned back a hair below zero reads 359.995.
		Ring(2).localEulerAngles = new Vector3(0, 0, -0.005f);
		// The check has to count 359.995 as zero for the puzzle to finish here.
		CircleSettings.Instance.CheckSolution();
		Assert.True(CircleSettings.Instance.IsEnigmaFinished);
	}

	[Fact]
	public void TheMushroomLightsTheLastSolvedCircle()
	{
		// The switches are set first and Mushroom is loaded afterwards, so the scene reads them
		// when it starts.
		Play("Nowhere");
		Global<Interpreter>.Instance.SetSwitch(370, 1);
		Global<Interpreter>.Instance.SetSwitch(541, 1);
		SceneManager.LoadScene("Mushroom");
		Engine.Run(0.5f);
		// At 0.5 s light3 is still clear. By 4 s it is opaque and particles3 is active, while
		// light4 stays clear.
		Assert.Equal(0f, GameObject.Find("light3").GetComponent<Renderer>().material.color.a, 2);
		Engine.Run(3.5f);
		Assert.True(GameObject.Find("particles3").activeSelf);
		Assert.Null(GameObject.Find("particles2"));
		Assert.Equal(1f, GameObject.Find("light3").GetComponent<Renderer>().material.color.a, 2);
		Assert.Equal(0f, GameObject.Find("light4").GetComponent<Renderer>().material.color.a, 2);
		Engine.Run(8);
		Assert.Contains("[scene] Middle", Output);
	}
}
