/*
 * Plays the sequencer scene through typed engine commands and checks what the engine prints.
 * Game.Start builds a fresh scene, and Game.New also deletes the preferences file and presses
 * Escape first; each Game.Run feeds newline-separated commands and returns the lines printed while
 * they ran, and the scene carries over between Run calls in one test. Tests share the engine's
 * static state, so each begins with Start or New, and they run one at a time.
 */
using UnityEngine;
using Xunit;

public class SequencerTests
{
	[Fact]
	public void TutorialAdvancesOnClicksClosesOnEscapeAndHelpReopensIt()
	{
		Game.Start();
		Assert.Contains("texture (310, 135, 661, 450) [image]", Game.Run("screen"));
		// A bare mouse command finds no object, so each press reaches only scripts that poll
		// Input; the empty screen means nothing is drawn after three presses.
		Assert.Equal(string.Empty, Game.Run("mouse\nmouse\nmouse\nscreen"));
		string help = Game.Run("click Help\nscreen");
		Assert.Contains("[image]", help);
		// The press that opened help does not also skip its first page.
		Assert.Contains("[image]", Game.Run("mouse\nscreen"));
		Assert.Equal(string.Empty, Game.Run("key Escape\nscreen"));
	}

	[Fact]
	public void ChannelsKeepTheirOwnNotesAndMarkers()
	{
		// look matches by name prefix, so "look Cell-3-1 on" prints a line only when the cell's
		// object name itself begins with that text.
		string output = Game.New("click Ins2\nlook Ins\nclick Cell-3-1\nlook Cell-3-1 on\nlook Marker2");
		Assert.Contains("Ins2 on", output);
		Assert.DoesNotContain("Ins1 on", output);
		Assert.Contains("Cell-3-1 on", output);
		Assert.Contains("Marker2 (-1, 2, 0) C", output);
		output = Game.Run("click Perc\nlook Cell-3-1 on\nlook Marker2");
		Assert.DoesNotContain("Cell-3-1 on", output);
		Assert.Contains("Marker2 (-1, 2, 0) Kit1/2", output);
		output = Game.Run("click Ins2\nlook Cell-3-1 on\nlook Marker2");
		Assert.Contains("Cell-3-1 on", output);
		Assert.Contains("Marker2 (-1, 2, 0) C\n", output);
		Assert.Equal(string.Empty, Game.Run("click Cell-3-1\nlook Cell-3-1 on"));
	}

	[Fact]
	public void PlaysNotesOfEachStepAtTheTempoUntilPaused()
	{
		string output = Game.New("click Cell-0-0\nclick Cell-4-2\nclick Play\nwait 0.7\nclick Pause\nwait 1");
		// Each line is cut at its first semicolon so only player, clip and volume are compared;
		// two lines in all means the second of waiting after Pause played nothing.
		Assert.Equal(new[] { "audio: Ins1Audio plays Lead1/3 at 0.8", "audio: Ins1Audio plays Lead1/7 at 0.8" }, System.Array.ConvertAll(output.Trim().Split('\n'), l => l.Split(';')[0]));
		// drag puts its number into Input.mousePosition.x for OnMouseDrag; the tests expect 0.25
		// to give tempo 90 and 0.75 to give 150.
		output = Game.Run("drag Tempo 0.75\nlook TempoText\ndrag Volume 0.5\nclick Play\nwait 1.3");
		Assert.Contains("TempoText (0, 0, 0) 150.0", output);
		Assert.Contains("Lead1/3 at 0.4", output);
		Assert.Equal(150, AudioPlayback.Instance.bpm);
	}

	[Fact]
	public void OpenDialogBlocksSceneInputUntilClosed()
	{
		string output = Game.New("click New\nclick Play\ndrag Tempo 0.25\nwait 0.5\nlook TempoText");
		Assert.Contains("TempoText (0, 0, 0) 120.0", output);
		output = Game.Run("button CLOSE\ndrag Tempo 0.25\nlook TempoText");
		Assert.Contains("90.0", output);
	}

	[Fact]
	public void PagesCopyPasteAndAutoPlayOnToTheNextPage()
	{
		string output = Game.New("click Cell-0-0\nclick Copy\nclick Page2\nclick Paste\nlook Cell-0-0 on\nclick Cell-8-4\nclick Page1\nlook Cell-8-4 on");
		Assert.Contains("Cell-0-0 on", output);
		Assert.DoesNotContain("Cell-8-4 on", output);
		output = Game.Run("click AutoPlay\nclick Play\nwait 2.9\nlook Page");
		Assert.DoesNotContain("Lead1/10", output);
		output = Game.Run("wait 0.2\nlook Page2 on\nlook Cell-8-4 on\nclick Page3\nlook AutoPlay on");
		Assert.Contains("Lead1/10", output);
		Assert.Contains("Page2 on", output);
		Assert.Contains("Cell-8-4 on", output);
		Assert.DoesNotContain("AutoPlay on", output);
		Assert.False(AudioPlayback.Instance.autoPlay);
	}

	[Fact]
	public void ToneFxAndVolumeArePerChannel()
	{
		string output = Game.New("click Cell-0-0\nclick Ins2\nclick Cell-0-0\nclick Ins1Tone2\nclick Ins1Fx\ndrag Ins1Volume 0.5\nclick Play\nwait 0.01");
		// The newline right after 0.5 shows that the first channel's line has no filter part.
		Assert.Contains("audio: Ins1Audio plays Lead2/3 at 0.5\n", output);
		Assert.Contains("audio: Ins2Audio plays Bass1/3 at 0.8; echo delay 250 decay 0.5 wet 0.5; reverb level -500 decay 1.5", output);
	}

	[Fact]
	public void KeyAndScaleChangeTheNotesAndMarkers()
	{
		string output = Game.New("click Cell-0-2\nclick Key-C\nclick Scale-Minor\nlook Marker2\nclick Play\nwait 0.01");
		Assert.Contains("Marker2 (-1, 2, 0) D#", output);
		Assert.Contains("plays Lead1/10 ", output);
	}

	[Fact]
	public void DelayAndReverbSettingsReachTheFilters()
	{
		Assert.Contains("Delay-Eigth on", Game.New("look Delay-Eigth on"));
		string output = Game.Run("click Cell-0-0\nclick Delay-Quarter\ndrag DelayLevel 1\ndrag DelayDecay 0\ndrag ReverbLevel 0.5\ndrag ReverbDecay 0.25\nclick Play\nwait 0.01\ndrag Tempo 1\nwait 2\nlook Delay-");
		Assert.Contains("echo delay 500 decay 0 wet 1; reverb level -1000 decay 2.575", output);
		// 333.333 is Engine.Number's three-decimal rounding of the delay after the Tempo drag to
		// 1.
		Assert.Contains("echo delay 333.333 decay 0 wet 1", output);
		Assert.Contains("Delay-Quarter on", output);
		Assert.DoesNotContain("Delay-Eigth on", output);
	}

	[Fact]
	public void VisualChoicesAreKeptForTheNextStartAndMobileIsLowEnd()
	{
		string output = Game.New("click Sway\nclick Bloom\nlook Sway");
		Assert.DoesNotContain("Sway on", output);
		Game.Start();
		// Start, unlike New, keeps the preferences file and presses no Escape, so the choices
		// carry over and the tutorial is open again.
		Assert.DoesNotContain("Sway on", Game.Run("look Sway"));
		Assert.False(((MonoBehaviour)Camera.main.GetComponent("BloomAndFlares")).enabled);
		Assert.Contains("Sway on", Game.Run("key Escape\nclick Sway\nlook Sway"));
		Game.Start("Android");
		output = Game.Run("look Sway\nlook TextCamera");
		// look lists only active objects, so Sway and TextCamera are missing or inactive on
		// Android.
		Assert.DoesNotContain("Sway", output);
		Assert.DoesNotContain("TextCamera", output);
		Assert.True(Camera.main.orthographic);
	}

	[Fact]
	public void AdvancedViewBackAndEscapeLeaveForTheMainMenu()
	{
		string output = Game.New("click Advanced\nwait 2\nlook CameraTarget\nclick Back\nwait 2\nlook CameraTarget\nclick Advanced\nwait 2\nkey Escape\nwait 2\nlook CameraTarget\nkey Escape\nlook CameraTarget");
		// The last look never runs: LoadLevel sets Engine.quit, which stops Engine.Run before it
		// reads another command.
		Assert.Equal("CameraTarget (0, -12, 0)\nCameraTarget (0, 0, 0)\nCameraTarget (0, 0, 0)\nscene: MainMenu\n", output);
	}

	[Fact]
	public void NewSongClearsEveryPageOnlyAfterConfirming()
	{
		Game.New("click Cell-1-1\nclick Page5\nclick Cell-2-2\nclick New\nbutton CLOSE");
		Assert.Contains("Cell-2-2 on", Game.Run("look Cell-2-2 on"));
		// Empty output: after NEW no cell on either page is on, and two seconds of play print no
		// audio.
		Assert.Equal(string.Empty, Game.Run("click New\nbutton NEW\nlook Cell-2-2 on\nclick Page1\nlook Cell-1-1 on\nclick Play\nwait 2"));
	}
}
