/*
 * Builds the whole scene in code: every GameObject comes from Make, most with one component added
 * by Add, and Build then links the components through their public fields. Each button gets a
 * child on object for SetState to show or hide. Each slider runs along x from 0 to 1. Some objects
 * are shared between components, such as the audio sources, the autoplay button and the GUI skin.
 */
using System;
using UnityEngine;

/// <summary>
/// The one scene: creates every object and sets the fields that the scene would set.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Places the object at (x, y, 0) under parent; a null parent leaves it at the root.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	/// <summary>
	/// The on child sits at the button's position under the button, so SetState shows or hides it
	/// over the button.
	/// </summary>
	static ToggleButton Button(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject o = Make(name, parent, x, y);
		ToggleButton button = o.AddComponent<ToggleButton>();
		button.on = Make(name + " on", o.transform, x, y);
		return button;
	}

	/// <summary>
	/// Button k is named prefix + names[k], e.g. "Page" + "3" gives "Page3", all at the origin with
	/// no parent.
	/// </summary>
	static ToggleButton[] Buttons(string prefix, string[] names)
	{
		return Array.ConvertAll(names, n => Button(prefix + n));
	}

	/// <summary>
	/// start stays at the zero vector and end is (1, 0, 0), so ScrollbarButton's projection gives
	/// the mouse's world x: a drag to x = 0.25 gives 0.25, and values outside 0..1 are clamped.
	/// </summary>
	static ScrollbarButton Slider(string name)
	{
		ScrollbarButton slider = Make(name).AddComponent<ScrollbarButton>();
		slider.end = new Vector3(1, 0, 0);
		return slider;
	}

	static Texture[] Textures(int count)
	{
		Texture[] textures = new Texture[count];
		for (int i = 0; i < count; i++)
		{
			textures[i] = new Texture();
		}
		return textures;
	}

	/// <summary>
	/// A new object named name holding one new T; the new() constraint limits T to types with a
	/// parameterless constructor.
	/// </summary>
	static T Add<T>(string name) where T : Component, new()
	{
		return Make(name).AddComponent<T>();
	}

	public static void Build()
	{
		Add<InputManager>("InputManager");

		GameObject target = Make("CameraTarget");
		CameraPositions positions = target.AddComponent<CameraPositions>();
		positions.advancedOptionsView = new Vector3(0, -12, 0);
		GameObject mainCamera = Make("MainCamera");
		// The tag lets Camera.main find this camera, which ScrollbarButton uses to turn the mouse
		// position into world coordinates.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		CameraController cameraController = mainCamera.AddComponent<CameraController>();
		cameraController.textCam = Add<Camera>("TextCamera");
		CameraSubtleMove subtleMove = mainCamera.AddComponent<CameraSubtleMove>();
		subtleMove.target = target.transform;
		subtleMove.xSpeed = 2;
		subtleMove.ySpeed = 1;
		mainCamera.AddComponent<BloomAndFlares>();

		// Ins1, Ins2 and Perc in Channel order; the sources, instrument buttons and channel
		// controllers are all built from this array, so their indexes match (int)Channel.
		string[] channels = Enum.GetNames(typeof(AudioPlayback.Channel));
		AudioSource[] sources = Array.ConvertAll(channels, c => Add<AudioSource>(c + "Audio"));
		// Both filters are needed because AudioPlayback and EffectsController reach them through
		// GetComponent, which gives null for a missing one, and their property writes would then
		// throw.
		foreach (AudioSource source in sources)
		{
			source.gameObject.AddComponent<AudioEchoFilter>();
			source.gameObject.AddComponent<AudioReverbFilter>();
		}
		AudioPlayback playback = Add<AudioPlayback>("Sequencer");
		playback.sources = sources;
		// One colour per channel in Channel order, read for the markers and by SongThumbnails.
		playback.channelColors = new Color[] { new Color(1, 0.5f, 0), new Color(0, 0.6f, 1), new Color(0.4f, 1, 0.4f) };
		// Cell i is step i / 16, row i % 16, as AudioPlayback's notes[index/16, index%16] expects;
		// e.g. i = 37 gives "Cell-2-5" at (2, 5), so steps run along x and row 0 is at the bottom.
		playback.cells = new ToggleButton[256];
		for (int i = 0; i < 256; i++)
		{
			playback.cells[i] = Button("Cell-" + i / 16 + "-" + i % 16, null, i / 16, i % 16);
		}

		// EffectsController's Start pushes these values into the filters.
		EffectsController effects = Add<EffectsController>("Effects");
		effects.delayLevel = 0.5f;
		effects.delayDecay = 0.5f;
		effects.reverbLevel = -500;
		effects.reverbDecay = 1.5f;

		MarkersManager markers = Add<MarkersManager>("Markers");
		markers.markers = new TextMesh[16];
		// One marker per grid row, in a column at x = -1, left of step 0.
		for (int i = 0; i < 16; i++)
		{
			GameObject marker = Make("Marker" + i, null, -1, i);
			marker.AddComponent<Renderer>();
			markers.markers[i] = marker.AddComponent<TextMesh>();
		}

		SoundLoader loader = Add<SoundLoader>("SoundLoader");
		loader.ins1Tones = new string[] { "Lead1", "Lead2", "Lead3", "Lead4" };
		loader.ins2Tones = new string[] { "Bass1", "Bass2", "Bass3", "Bass4" };
		loader.percKits = new string[] { "Kit1", "Kit2", "Kit3", "Kit4" };

		Add<InstrumentSelector>("Instruments").buttons = Buttons(string.Empty, channels);

		PlayerController player = Add<PlayerController>("Player");
		player.volumeScroller = Slider("Volume");
		player.tempoScroller = Slider("Tempo");
		player.playButton = Button("Play");
		player.pauseButton = Button("Pause");
		player.tempoBPM = Add<TextMesh>("TempoText");
		// Matches the 120 bpm that AudioPlayback starts with.
		player.tempoBPM.text = "120.0";

		PageControl pageControl = Add<PageControl>("Pages");
		pageControl.buttons = Buttons("Page", new string[] { "1", "2", "3", "4", "5", "6", "7", "8" });
		pageControl.copyButton = Button("Copy");
		pageControl.pasteButton = Button("Paste");
		playback.pageControl = pageControl;

		// Enum.Parse turns the name back into its Channel, e.g. "Perc" gives Channel.Perc.
		playback.channelControllers = Array.ConvertAll(channels, c =>
		{
			ChannelController channel = Add<ChannelController>(c + "Channel");
			channel.channel = (AudioPlayback.Channel)Enum.Parse(typeof(AudioPlayback.Channel), c);
			channel.toneButtons = Buttons(c + "Tone", new string[] { "1", "2", "3", "4" });
			channel.fxButton = Button(c + "Fx");
			channel.volume = Slider(c + "Volume");
			channel.fxOn = true;
			channel.initVolume = 0.8f;
			return channel;
		});

		playback.keyController = Add<KeyController>("Keys");
		// Twelve keys from F, so E is 11, as AudioPlayback's clip count for key E assumes.
		playback.keyController.keyButtons = Buttons("Key-", new string[] { "F", "F#", "G", "G#", "A", "A#", "B", "C", "C#", "D", "D#", "E" });
		playback.scaleController = Add<ScaleController>("Scales");
		playback.scaleController.scaleButtons = Buttons("Scale-", Enum.GetNames(typeof(SoundLoader.Scale)));

		DelayController delay = Add<DelayController>("Delay");
		// GetValues and GetNames both list DelayTime by value, Whole to Sixteenth, so delays[k]
		// belongs to timeButtons[k].
		delay.delays = (EffectsController.DelayTime[])Enum.GetValues(typeof(EffectsController.DelayTime));
		delay.timeButtons = Buttons("Delay-", Enum.GetNames(typeof(EffectsController.DelayTime)));
		delay.levelScroller = Slider("DelayLevel");
		delay.decayScroller = Slider("DelayDecay");
		delay.maxLevel = 1;
		delay.maxDecay = 0.9f;
		playback.delayController = delay;

		ReverbController reverb = Add<ReverbController>("Reverb");
		reverb.levelScroller = Slider("ReverbLevel");
		reverb.decayScroller = Slider("ReverbDecay");
		reverb.minLevel = -2000;
		reverb.minDecay = 0.1f;
		reverb.maxDecay = 10;
		playback.reverbController = reverb;

		VisualControl visuals = Add<VisualControl>("Visuals");
		// Unlike the other buttons, which sit at the root, these two are children of the visuals
		// object.
		visuals.swayButton = Button("Sway", visuals.transform);
		visuals.bloomButton = Button("Bloom", visuals.transform);

		GUISkin skin = new GUISkin();
		OptionsControl options = Add<OptionsControl>("Options");
		options.guiSkin = skin;
		options.newButton = Button("New");
		options.saveButton = Button("Save");
		options.loadButton = Button("Load");
		options.autoPlayButton = Button("AutoPlay");
		options.helpButton = Button("Help");
		options.advancedButton = Button("Advanced");
		options.backButton = Button("Back");
		options.stepNetButton = Button("StepNet");
		options.stepNetTxt = Make("StepNetText");
		options.tutorial1 = new Texture();
		options.tutorial2 = new Texture();
		options.tutorial3 = new Texture();
		options.saveSpot = new Texture();
		// Sharing this button lets AudioPlayback.CancelAutoPlay switch off the button that the
		// options show.
		playback.autoPlayButton = options.autoPlayButton;

		PHPHandler php = Add<PHPHandler>("PHPHandler");
		// If STEPNET_URL is unset, the component keeps its own localUrl; Gateway.Start drops a
		// trailing gateway.php, so one URL can serve both.
		php.localUrl = Environment.GetEnvironmentVariable("STEPNET_URL") ?? php.localUrl;
		LoaderWheel wheel = Add<LoaderWheel>("Loader");
		wheel.wheel = Make("LoaderWheel");
		wheel.wheel.SetActive(false);
		Add<StepNetDataManager>("StepNetData").rowsPerPage = 8;
		StepNet stepNet = Add<StepNet>("StepNetBrowser");
		stepNet.guiSkin = skin;
		Texture[] art = Textures(6);
		stepNet.headerBackground = art[0];
		stepNet.featureStar = art[1];
		stepNet.columnHeadingsBackground = art[2];
		stepNet.listStripe = art[3];
		stepNet.arrowLeft = art[4];
		stepNet.arrowRight = art[5];
		stepNet.clientIcons = Textures(3);
		Add<UserManager>("UserManager");
		NowPlaying nowPlaying = Add<NowPlaying>("NowPlaying");
		nowPlaying.info = nowPlaying.gameObject.AddComponent<TextMesh>();
		nowPlaying.rateUp = Button("RateUp");
		nowPlaying.rateDown = Button("RateDown");
		Add<SongThumbnails>("SongThumbnails");
		Add<TransitionManager>("TransitionManager");
	}
}
