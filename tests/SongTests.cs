/*
 * Drives the game through scripts of commands (click, button, type, drag, key, wait, look, screen)
 * and checks the text those scripts print, covering saving to slots, the ad after a save, loading
 * slots and pasted song text, and the song text format itself. Game.New begins with a new game,
 * and Game.Run continues in the same game, so saved slots and dialog state carry from one assert
 * to the next. Saved slots live in PlayerPrefs under keys such as song0, and a later Game.Start
 * still finds them.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class SongTests
{
	/// <summary>
	/// Finds the options component by its scene object name on each call; tests set its mode
	/// directly to open the share and paste screens without a click.
	/// </summary>
	static OptionsControl Options()
	{
		return GameObject.Find("Options").GetComponent<OptionsControl>();
	}

	[Fact]
	public void SavesToASlotWithAThumbnailAndAsksBeforeOverwriting()
	{
		// The point 350, 250 lies inside the slot image that the second script prints at (333,
		// 229, 87, 87), so it picks the first slot, which the last asserts read back as song0.
		string output = Game.New("wait 0.3\nclick Cell-0-0\nclick Save\nbutton 350 250\nscreen\nbutton CLOSE");
		Assert.Contains("Your composition has been successfully saved.", output);
		// The ad line comes last, after the saved message is closed.
		Assert.EndsWith("ad: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID\n", output);
		// Turning on a second cell makes the live song differ from song0, so the NO and YES
		// answers can be told apart.
		output = Game.Run("click Cell-1-0\nclick Save\nscreen\nbutton 350 250\nscreen");
		Assert.Contains("button (333, 229, 87, 87) [image]", output);
		Assert.Contains("This will overwrite the composition in this space.", output);
		Assert.Contains("SAVE COMPOSITION", Game.Run("button NO\nscreen"));
		// Answering NO goes back to the save dialog and leaves song0 holding the old data.
		Assert.NotEqual(AudioPlayback.Instance.SaveData(), PlayerPrefs.GetString("song0"));
		Assert.Contains("successfully saved", Game.Run("button 350 250\nbutton YES\nscreen"));
		Assert.Equal(AudioPlayback.Instance.SaveData(), PlayerPrefs.GetString("song0"));
	}

	[Fact]
	public void OnlyOfficialBuildsShowAdsAndAmazonUsesChartboost()
	{
		try
		{
			// These build flags are static and shared by every test, so the finally block puts
			// back the values the other tests expect.
			GamePlay.androidversion = AndroidVersion.Amazon;
			Assert.EndsWith("ad: Chartboost interstitial at Default\n", Game.New("click Save\nbutton 01\nbutton CLOSE"));
			GamePlay.otherversion = OtherVersion.Unofficial;
			// With the unofficial flag the same script prints nothing at all, so no ad is shown.
			Assert.Equal(string.Empty, Game.New("click Save\nbutton 01\nbutton CLOSE"));
		}
		finally
		{
			GamePlay.androidversion = AndroidVersion.Google;
			GamePlay.otherversion = OtherVersion.Official;
		}
	}

	[Fact]
	public void LoadsASavedSlotAlsoAfterANewStart()
	{
		Game.New("wait 0.3\nclick Cell-0-0\nclick Save\nbutton 01\nbutton CLOSE\nclick New\nbutton NEW\nclick Load\nbutton 02");
		Assert.Contains("LOAD COMPOSITION", Game.Run("screen"));
		// Loading the slot brings back Cell-0-0, so Play sounds Lead1/3 within 0.01 seconds.
		Assert.Contains("Lead1/3", Game.Run("button 350 250\nclick Play\nwait 0.01"));
		// After the restart the slot thumbnail and its cell are still there, read from
		// PlayerPrefs.
		Game.Start();
		string output = Game.Run("key Escape\nclick Load\nscreen\nbutton 350 250\nlook Cell-0-0 on");
		Assert.Contains("button (333, 229, 87, 87) [image]", output);
		Assert.Contains("Cell-0-0 on", output);
	}

	[Fact]
	public void SharesTheSongTextAndLoadsAPastedOne()
	{
		// The Save button takes the snapshot that Share shows.
		Game.New("click Cell-0-0\nclick Save\nbutton CLOSE");
		string song = AudioPlayback.Instance.SaveData();
		// The short wait lets the share view draw, and it shows the song text in a selected text
		// area.
		Options().mode = OptionsControl.Mode.Share;
		Assert.Contains("textarea (410, 340, 460, 1) " + song + " [selected]", Game.Run("wait 0.05\nscreen"));
		Assert.Contains("This will clear the current song.", Game.Run("button CLOSE\nclick New\nscreen"));
		Options().mode = OptionsControl.Mode.LoadShared;
		Assert.Contains("This will clear the current song.", Game.Run("button CLOSE\nclick New\nscreen\nbutton NEW"));
		Options().mode = OptionsControl.Mode.LoadShared;
		// Pressing LOAD with no text gives the supply message, and a lone x gives the invalid one.
		Assert.Contains("PLEASE SUPPLY SONG DATA", Game.Run("button LOAD\nscreen\nbutton CLOSE"));
		Options().mode = OptionsControl.Mode.LoadShared;
		Assert.Contains("INVALID SONG DATA", Game.Run("type x\nbutton LOAD\nscreen\nbutton CLOSE"));
		Options().mode = OptionsControl.Mode.LoadShared;
		// Pasting the shared text back restores the cell that was saved.
		Assert.Contains("Cell-0-0 on", Game.Run("type " + song + "\nbutton LOAD\nlook Cell-0-0 on"));
	}

	[Fact]
	public void SongTextRestoresEverySettingInAnyCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// German formatting writes decimals with a comma, so this culture checks that song
			// text keeps its numbers free of the culture.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			// Changes many settings away from their defaults so that the reload can show each one
			// coming back.
			Game.New("click Perc\nclick Cell-2-5\nclick Key-C\nclick Scale-Dorian\nclick Ins2Tone3\nclick Ins2Fx\ndrag PercVolume 0.3\ndrag Tempo 0.25\nclick Delay-Half\ndrag DelayLevel 0.2\ndrag ReverbDecay 0.5\nclick Save\nbutton 01\nbutton CLOSE");
			string song = PlayerPrefs.GetString("song0");
			Assert.DoesNotContain(",", song);
			// The text has no quotes or backslashes, which lets StepNetTests put it inside JSON
			// strings as it stands.
			Assert.Equal(-1, song.IndexOfAny(new[] { '"', '\'', '\\' }));
			Game.Start();
			string output = Game.Run("key Escape\nclick Load\nbutton 350 250\nclick Perc\nclick Play\nwait 0.3\nlook Key-C on\nlook Scale-Dorian on\nlook Ins2Tone3 on\nlook Ins2Fx on\nlook PercVolume\nlook Delay-Half on\nlook DelayLevel\nlook ReverbDecay\nlook TempoText");
			// The saved percussion volume 0.3, delay level 0.2 and reverb decay 0.5 reach the
			// audio output after the reload.
			Assert.Contains("audio: PercAudio plays Kit1/5 at 0.3; echo delay 1000 decay 0.5 wet 0.2; reverb level -500 decay 5.05", output);
			Assert.Contains("Key-C on", output);
			Assert.Contains("Scale-Dorian on", output);
			Assert.Contains("Ins2Tone3 on", output);
			Assert.DoesNotContain("Ins2Fx on", output);
			Assert.Contains("PercVolume (0.3, 0, 0)", output);
			Assert.Contains("Delay-Half on", output);
			Assert.Contains("DelayLevel (0.2, 0, 0)", output);
			Assert.Contains("ReverbDecay (0.5, 0, 0)", output);
			Assert.Contains("TempoText (0, 0, 0) 120.0", output);
			// Saving again after the reload gives exactly the stored text.
			Assert.Equal(song, AudioPlayback.Instance.SaveData());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void UnreadableSongTextThrowsAndChangesNothing()
	{
		Game.New("click Cell-0-0\nclick Key-C");
		string song = AudioPlayback.Instance.SaveData();
		// Fields are separated by single spaces, and the last one is changed below.
		string[] fields = song.Split(' ');
		string lastPage = fields[fields.Length - 1];
		// Bad inputs are: empty text, an extra field, a wrong first character, a last field one
		// character longer, and a last field of the same length whose first four characters are
		// dropped and four z's added at its end.
		foreach (string bad in new[] { "", song + " 0", "x" + song.Substring(1), song.Replace(" " + lastPage, " " + lastPage + "0"), song.Replace(" " + lastPage, " " + lastPage.Substring(4) + "zzzz") })
		{
			Assert.ThrowsAny<Exception>(() => AudioPlayback.Instance.LoadData(bad));
			// A failed load must leave the current song untouched.
			Assert.Equal(song, AudioPlayback.Instance.SaveData());
		}
	}
}
