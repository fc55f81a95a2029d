/*
 * Drives the Options scene and the in-game menu through UI commands, then checks the applied
 * settings, scene loads, player position and rating outcomes. Shown reads a dropdown's selected
 * index, and Loaded rebuilds the order of scene loads from Output.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenusTests : Harness
{
	int Shown(string dropdown) => GameObject.Find(dropdown).GetComponent<Dropdown>().value;
	/// <summary>
	/// The "[scene] " prefix is 8 characters long, so "[scene] Options" becomes "Options", and two
	/// loads of that scene join to "Options Options".
	/// </summary>
	string Loaded => string.Join(" ", Output.Split('\n').Where(l => l.StartsWith("[scene]")).Select(l => l.Substring(8).Trim()));

	[Fact]
	public void OptionsAreAppliedSavedAndShownOnTheNextRun()
	{
		Play("Options", "pick Quality 2", "pick Resolution 0", "pick Difficulty 1", "slide Music 0");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Host.Run("pick Language 1"); Host.Run("wait 0.1");
		Assert.Equal(1280, Screen.width);
		// By this point Options has been loaded twice. The quality title reads in Spanish, the
		// language at index 1.
		Assert.Equal("Options Options", Loaded);
		Assert.Equal("1280x720", GameObject.Find("Resolution").GetComponent<Dropdown>().captionText.text);
		Assert.Equal("Calidad", GameObject.Find("QualityTitle").GetComponent<Text>().text);

		Play("Options", "wait 0.1");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(new[] { 2, 1, 1 }, new[] { Shown("Quality"), Shown("Language"), Shown("Difficulty") });
		Assert.Equal("es", TranslationManager.CurrentLanguage);
		var music = GameObject.Find("Music");
		music.GetComponent<VolumeSetter>().mixer.audioMixer.GetFloat("MusicVolume", out float db);
		// The two asserted values fit dB = 10 × ln(value): 10 × ln(e^-8) = -80, compared to four
		// decimal places.
		Assert.Equal(-80f, db);
		Assert.Equal(Mathf.Exp(-8f), music.GetComponent<Slider>().value, 4);
	}

	[Fact]
	public void TheMenuResumesAndItsTeleportsReturnToTheSameSpot()
	{
		Play("Middle", "wait 1");
		Globals.Player.transform.position = new Vector3(-3, 1, 0);
		Host.Run("ui menu");
		Assert.Equal(Interpreter.STATE.EVENT, Global<Interpreter>.Instance.State);
		Host.Run("press Cancel");
		Assert.Equal(Interpreter.STATE.NONE, Global<Interpreter>.Instance.State);
		Assert.Null(GameObject.Find("Resume"));

		foreach (var command in new[] { "ui menu", "ui Options", "ui Account", "press Cancel", "wait 1", "ui Back", "wait 3" }) Host.Run(command);
		Assert.Equal("Middle Options Middle", Loaded);
		// Going to Options and back reloads Middle, yet the player is put back at (-3, 1) and the
		// story is idle again.
		Assert.Equal(new Vector3(-3, 1, 0), Globals.Player.transform.position);
		Assert.Equal(Interpreter.STATE.NONE, Global<Interpreter>.Instance.State);
	}

	[Fact]
	public void ConfirmingARatingOpensTheReviewForFourOrFiveAndTheContactPanelBelow()
	{
		Play("Middle", "wait 1", "ui menu", "ui Ratings");
		var menu = GameObject.Find("InGameMenu").GetComponent<InGameMenu>();
		var ratings = GlobalBehaviour<RatingsController>.Instance;
		Host.Run("ui Confirm");
		// Unity's bool conversion of a component turns false once the component is destroyed, so
		// these asserts track whether the ratings panel is alive.
		Assert.True(ratings);
		Assert.True(menu.Busy);
		int votes = 0;
		GameObject.Find("Stars").GetComponent<RatingStars>().OnRating.AddListener(v => votes++);
		// The star sits in screen space, so its position is turned into world coordinates before
		// it is clicked.
		var star = Camera.main.ScreenToWorldPoint(GameObject.Find("Star4").transform.position);
		Host.Run(FormattableString.Invariant($"click {star.x} {star.y}"));
		Host.Run("click 5 3");
		// The click at (5, 3) lands off the stars, so only the star click counts as a vote.
		Assert.Equal(1, votes);
		Host.Run("ui Confirm");
		Assert.False(ratings);
		Assert.False(menu.Busy);
		Assert.Contains("[url] " + AnalyticsManager.urlReview, Output);
		Assert.DoesNotContain("[helpshift]", Output);

		Host.Run("ui Ratings");
		GlobalBehaviour<RatingsController>.Instance.SetVote(3);
		Host.Run("ui Confirm");
		Assert.Contains("[helpshift] Contact us", Output);
	}
}
