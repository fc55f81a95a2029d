using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GnomesTests : Harness
{
	static Interpreter State => Global<Interpreter>.Instance;

	// The first visit asks about the tutorial (answered No), then the arrows set the parts and Complete checks them.
	[Fact]
	public void SettingTheSolutionAndCompleting()
	{
		Play("GnomesMinigame", "wait 2", "ui Choice2", "wait 1",
			"ui RoofDown", "ui RoofDown", "ui WallUp", "ui WallUp", "ui ChimneyDown", "ui FloorUp", "wait 1", "ui Complete", "wait 3");
		Assert.Contains("[scene] Gnomes", Output);
		Assert.Equal(1, State.GetSwitch(303));
		Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { 350, 351, 352, 353 }.Select(State.GetSwitch));
		Assert.Equal(new[] { 2, 4, 1, 5 }, new[] { 350, 351, 352, 353 }.Select(State.GetVariable));
	}

	// Each step down shows the next part; past the bottom it wraps to the top, past the top to the bottom.
	// Each arrow gets back its own sprite after its press.
	[Fact]
	public void ArrowsWrapAndPickThePart()
	{
		Play("GnomesMinigame", "wait 2", "ui Choice2", "wait 1");
		var preview = GameObject.Find("RoofPreview").GetComponent<Image>();
		var bar = GameObject.Find("RoofScrollbar").GetComponent<Scrollbar>();
		var up = GameObject.Find("RoofUp").GetComponent<Button>().image;
		var down = GameObject.Find("RoofDown").GetComponent<Button>().image;
		down.sprite = new Sprite("arrow_down");
		for (int part = 1; part <= 6; part++)
		{
			Host.Run("ui RoofDown");
			Assert.Equal("roof" + part % 6, preview.sprite.name);
		}
		Assert.Equal(1f, bar.value);
		Host.Run("ui RoofUp");
		Assert.Equal(0f, bar.value);
		Assert.Equal("roof5", preview.sprite.name);
		Host.Run("wait 1");
		Assert.Equal("arrow", up.sprite.name);
		Assert.Equal("arrow_down", down.sprite.name);
	}

	// Stored parts come back unchanged after a visit, and the tutorial is not asked again.
	[Fact]
	public void StoredPartsRoundTrip()
	{
		Play("GnomesMinigame", "wait 2", "ui Choice2", "wait 1");
		int[] parts = { 0, 2, 3, 5 };
		for (int i = 0; i < 4; i++) State.SetVariable(350 + i, parts[i]);
		SceneManager.LoadScene("GnomesMinigame");
		Host.Run("wait 2");
		Host.Run("ui Exit");
		Host.Run("wait 3");
		Assert.Equal(parts, new[] { 350, 351, 352, 353 }.Select(State.GetVariable));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "Shall I explain"));
	}
}
