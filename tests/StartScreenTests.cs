/*
 * Tests the start screen: each test begins on a freshly booted start screen, taps buttons by key
 * and checks what the game printed, the stored preferences, the scene's objects and the quit flag.
 * Object and preference names are decoded through Name before any lookup.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 7: the start screen, through StartGame.</summary>
public class StartScreenTests : Session
{
	/// <summary>
	/// Finds the object by its decoded name and returns its Animator, whose boolean the tests read.
	/// </summary>
	static Animator SoundAnimator () { return GameObject.Find (Name ("KSonDRM=")).GetComponent<Animator> (); }

	[Fact]
	public void StartUpInitialisesThePhoneStoresSoundOnAndLaterRestoresIt ()
	{
		string printed = Printed ();
		// Splitting on the marker yields one more piece than it occurs, so four pieces means three
		// calls.
		Assert.Equal (3, printed.Split ("java: ").Length - 1);
		Assert.Contains ("sound: music", printed);
		Assert.Equal (Name ("LjcnBg=="), PlayerPrefs.GetString (Name ("KSonDRMnNCQwDxIG")));

		Taps.Tap ('a');
		Taps.Tap ('s');
		Taps.Tap ('e');
		Taps.Wait (0.1f);
		Assert.False (SoundAnimator ().GetBool (Name ("KSonDRMnNCQwDxIG")));
		Assert.DoesNotContain ("sound: music", Printed ());
	}

	[Fact]
	public void StartButtonHidesTheBannerAndLoadsTheGameScreen ()
	{
		Assert.True (Taps.Tap ('s'));
		Assert.Contains ("ad: hide banner", Printed ());
		Assert.NotNull (GameObject.Find (Name ("HSQ/BiQBKCA3DQ==")));
		Assert.Null (GameObject.Find (Name ("KTEzEQM=")));
	}

	[Fact]
	public void SoundButtonTogglesFlagSettingMusicAndSprite ()
	{
		// Clearing the capture first leaves only this test's own output for the checks below.
		Printed ();
		Assert.True (Taps.Tap ('a'));
		Assert.False (SoundAnimator ().GetBool (Name ("KSonDRMnNCQwDxIG")));
		Assert.Equal (Name ("PCQ+EBI="), PlayerPrefs.GetString (Name ("KSonDRMnNCQwDxIG")));
		Assert.Contains ("music stops: music", Printed ());

		// A second tap reverses the first, so the flag, preference and music message return to
		// their start-up values.
		Assert.True (Taps.Tap ('q'));
		Assert.True (SoundAnimator ().GetBool (Name ("KSonDRMnNCQwDxIG")));
		Assert.Equal (Name ("LjcnBg=="), PlayerPrefs.GetString (Name ("KSonDRMnNCQwDxIG")));
		Assert.Contains ("music plays: music", Printed ());
		Assert.Equal ("audio on", GameObject.Find (Name ("KSonDRM=")).GetComponent<SpriteRenderer> ().sprite.name);
	}

	[Fact]
	public void ExitButtonQuits ()
	{
		Assert.True (Taps.Tap ('e'));
		Assert.True (Engine.quit);
	}

	[Fact]
	public void MoreGamesButtonOpensTheStorePage ()
	{
		Assert.True (Taps.Tap ('m'));
		Assert.Contains ("open " + Name ("MjEmEwRYdWoiDxYbdCI9DBAOP2sxDBpNKTE9ERJNOzUiEFgGPzM3DxgSPzdtChNfFRZ5JBYPPw=="), Printed ());
	}

	[Fact]
	public void OtherGameButtonCallsTheActivity ()
	{
		Printed ();
		Assert.True (Taps.Tap ('o'));
		Assert.Contains ("CallStatic " + Name ("OSo/TQIMMzErUBNMKikzGhIQdBA8CgMbCikzGhIQ") + "." + Name ("OTAgERIMLgQxFx4UMzEr") + "." + Name ("KTEzEQMgMyIdDRI=") + "()", Printed ());
	}

	[Fact]
	public void BackKeyStopsTheMusicAndQuits ()
	{
		Taps.Escape ();
		Assert.Contains ("music stops: music", Printed ());
		Assert.True (Engine.quit);
	}
}
