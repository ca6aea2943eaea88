/*
 * Tests the online song browser against a local gateway. Serve writes a JSON seed file, starts the
 * gateway and keeps its URL, and Start restarts the game with an optional user name and that URL.
 * Each test gets its own instance, so Dispose stops only that test's gateway. Tests also use
 * gateway.Call directly, both to add a song behind the game's back and to read ratings that the
 * game has sent.
 */
using System;
using System.IO;
using StepNetServer;
using UnityEngine;
using Xunit;

public class StepNetTests : IDisposable
{
	Gateway gateway;
	string url, song;

	// A gateway seeded with the featured "Star" by Bo (a note on step 0, row 0) and more songs by
	// Bo named Tune0 and up.
	void Serve(int tunes = 0)
	{
		Game.New("click Cell-0-0");
		song = AudioPlayback.Instance.SaveData();
		string seed = Path.GetTempFileName();
		// The song text is built by string concatenation with no escaping, which works because
		// song text has no quotes or backslashes; only Star carries a rating and the featured
		// flag.
		string rows = "{\"name\":\"Star\",\"author\":\"Bo\",\"author_id\":\"b\",\"rating\":2,\"featured\":true,\"data\":\"" + song + "\"}";
		for (int i = 0; i < tunes; i++)
		{
			rows += ",{\"name\":\"Tune" + i + "\",\"author\":\"Bo\",\"author_id\":\"b\",\"data\":\"" + song + "\"}";
		}
		File.WriteAllText(seed, "[" + rows + "]");
		url = Game.Serve(out gateway, seed);
	}

	void Start(string user = null)
	{
		// A null user starts signed out, so no Your Songs button appears.
		Game.Start(null, user, url);
		Game.Run("key Escape\nclick New\nbutton NEW");
	}

	public void Dispose()
	{
		// Tests that fail before serving leave the gateway null.
		if (gateway != null)
		{
			gateway.Stop();
		}
	}

	[Fact]
	public void BrowsesFeaturedLatestAndHighestRatedAndPlaysThePickedSong()
	{
		// One extra tune makes two songs in total, and the featured view lists Star only.
		Serve(1);
		Start();
		string output = Game.Run("click StepNet\nscreen");
		Assert.Contains("Total Songs : 2", output);
		Assert.Contains("label (498, 270.5, 185, 35) Star", output);
		Assert.DoesNotContain("Tune0", output);
		Assert.DoesNotContain("Your Songs", output);
		Assert.Contains("label (498, 270.5, 185, 35) Tune0", Game.Run("button Latest\nscreen"));
		output = Game.Run("button Highest Rated\nscreen");
		Assert.Contains("label (812, 270.5, 87, 35) +2", output);
		Assert.Contains("Tune0", output);
		// The point 600, 285 lies inside the first row's name label at (498, 270.5, 185, 35), so
		// it picks and plays Star.
		output = Game.Run("button 600 285\nscreen\nlook NowPlaying\nlook Rate\nclick Play\nwait 0.01");
		Assert.StartsWith("NowPlaying (0, 0, 0) Star by Bo (+2)\naudio: Ins1Audio plays Lead1/3", output);
		// The argument is comma separated, and the author name holds quotes to check that the
		// listing still shows it.
		gateway.Call("newSongWithClient", "Hit,Jo \"DJ\" Lee,j," + song + ",0");
		Assert.Contains("Jo \"DJ\" Lee", Game.Run("click StepNet\nbutton Latest\nscreen"));
	}

	[Fact]
	public void SearchesByAuthorOrNameWithCountAndPages()
	{
		Serve(9);
		Start();
		// All ten seeded songs are by Bo, and they span two pages, with Star on the second one.
		string output = Game.Run("click StepNet\nbutton Search\ntype bo\nbutton By Author\nscreen");
		Assert.Contains("Search Results: 10", output);
		Assert.Contains("Page 1 of 2", output);
		Assert.Contains("Tune8", output);
		Assert.DoesNotContain("Star", output);
		output = Game.Run("button 890 550\nscreen");
		Assert.Contains("Page 2 of 2", output);
		Assert.Contains("Star", output);
		// Only Tune1 matches among Tune0 to Tune8, and one page shows no page label.
		output = Game.Run("button Search\ntype tune1\nbutton By Song Name\nscreen");
		Assert.Contains("Search Results: 1", output);
		Assert.Contains("Tune1", output);
		Assert.DoesNotContain("Page 1", output);
	}

	[Fact]
	public void SignedInUserUploadsFillsAndDeletesTheirSongs()
	{
		// A gateway with no seed has no featured songs.
		url = Game.Serve(out gateway);
		Start("ann");
		string output = Game.Run("click StepNet\nscreen\nbutton Your Songs\nbutton Save Current Song to Step/Net\ntype My Song!\nbutton Save & Upload\nwait 0.05\nscreen");
		Assert.Contains("Currently no featured songs!", output);
		Assert.Contains("label (474, 270.5, 185, 35) My Song", output);
		Assert.Contains("Total Songs : 1", output);
		Assert.Contains("ann Logged In", output);
		Assert.Contains("My Song", Game.Run("button Latest\nscreen\nbutton Highest Rated\nscreen"));
		// With the first upload, these seven make eight songs; the screen then says the bank is
		// full, and deleting Song 6 drops the total to seven and brings back the save button.
		for (int i = 0; i < 7; i++)
		{
			Game.Run("button Your Songs\nbutton Save Current Song to Step/Net\ntype Song " + i + "\nbutton Save & Upload\nwait 0.05");
		}
		Assert.Contains("Your Step/Net song bank is full.", Game.Run("screen"));
		output = Game.Run("button DELETE\nscreen\nbutton YES\nwait 0.05\nscreen");
		Assert.Contains("Are you sure you want to remove your song Song 6 from Step/Net?", output);
		Assert.Contains("Total Songs : 7", output);
		Assert.Contains("Save Current Song to Step/Net", output);
	}

	[Fact]
	public void ErrorsOfTheGatewayAreShown()
	{
		url = Game.Serve(out gateway);
		Start("ann");
		// Uploading with no name typed gets an error from the gateway.
		Assert.Contains("There was a problem uploading your song.", Game.Run("click StepNet\nbutton Your Songs\nbutton Save Current Song to Step/Net\nbutton Save & Upload\nscreen"));
		gateway.Stop();
		string output = Game.Run("button CLOSE\nclick StepNet\nscreen");
		Assert.Contains("There was an Error:", output);
		Assert.Contains("Connection refused", output);
		// After a restart while the gateway is down, the error shows but the user still shows as
		// signed in.
		Game.Start(null, "ann", url);
		output = Game.Run("wait 0.05\nscreen");
		Assert.Contains("There was an Error:", output);
		Assert.Contains("ann Logged In", output);
	}

	[Fact]
	public void RatesASongOnceAcrossStarts()
	{
		Serve();
		Start("ann");
		Assert.Contains("RateUp", Game.Run("click StepNet\nbutton 600 285\nlook Rate"));
		// After rating up, the rate control is gone, also when the song is opened again, and the
		// rating goes from 2 to 3.
		Assert.Equal(string.Empty, Game.Run("click RateUp\nlook Rate\nclick StepNet\nbutton 600 285\nlook Rate"));
		Assert.Contains("\"rating\":3", gateway.Call("getFeaturedSongs", null));
		// The same user cannot rate again after a restart, while another user can, and rating down
		// brings the rating back to 2.
		Start("ann");
		Assert.Equal(string.Empty, Game.Run("click StepNet\nbutton 600 285\nlook Rate"));
		Start("bob");
		Assert.Contains("RateDown", Game.Run("click StepNet\nbutton 600 285\nlook Rate"));
		Game.Run("click RateDown");
		Assert.Contains("\"rating\":2", gateway.Call("getFeaturedSongs", null));
		Start("cy");
		Game.Run("click StepNet\nbutton 600 285");
		// With the gateway stopped, a rating click shows the connection error.
		gateway.Stop();
		Assert.Contains("Connection refused", Game.Run("click RateUp\nwait 0.05\nscreen"));
	}
}
