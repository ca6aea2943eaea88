using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The sequencer: the notes of every page and channel, the grid that shows the selected channel
/// on the current page, and playback in sixteenths through one AudioSource per channel.
/// </summary>
public class AudioPlayback : AuxController
{
	/// <summary>
	/// The order matches the instrument buttons, the sources and SoundLoader's tones.
	/// </summary>
	public enum Channel
	{
		Ins1, Ins2, Perc
	}

	private static AudioPlayback instance;

	// The grid, step*16+row, row 0 at the bottom.
	public ToggleButton[] cells;
	public AudioSource[] sources;
	public Color[] channelColors;
	public PageControl pageControl;
	public ToggleButton autoPlayButton;
	public ChannelController[] channelControllers;
	public KeyController keyController;
	public ScaleController scaleController;
	public DelayController delayController;
	public ReverbController reverbController;

	public float lowestBpm=60,highestBpm=180,bpm=120;
	public bool autoPlay;

	Page[] pages;
	Page copiedPage;
	int currentPage,step;
	Channel currentChannel;
	bool playing;
	float nextStep;
	AudioClip[][] clips=new AudioClip[3][];

	// Settings before the pages in the song text: key, scale, three tones, three volumes,
	// three effects switches, delay time, level and decay, reverb level and decay.
	const int settingCount=16;

	public static AudioPlayback Instance
	{
		get
		{
			return instance;
		}
	}

	public void Awake()
	{
		instance=this;
		pages=NewPages();
	}

	public void OnApplicationQuit()
	{
		instance=null;
	}

	void Start()
	{
		foreach(ToggleButton cell in cells)
		{
			cell.SetController(this);
		}
		SetChannel(Channel.Ins1);
	}

	static Page NewPage()
	{
		return new Page{ins1Notes=new bool[16,16],ins2Notes=new bool[16,16],percNotes=new bool[16,16]};
	}

	static Page[] NewPages()
	{
		Page[] newPages=new Page[PageControl.pageCount];
		for(int i=0;i<newPages.Length;i++)
		{
			newPages[i]=NewPage();
		}
		return newPages;
	}

	static bool[,] Notes(Page page, Channel channel)
	{
		return channel==Channel.Ins1?page.ins1Notes:channel==Channel.Ins2?page.ins2Notes:page.percNotes;
	}

	/// <summary>
	/// A click on a grid cell toggles that note of the selected channel on the current page.
	/// </summary>
	public override void ChangeSelection(ToggleButton sender)
	{
		int index=System.Array.IndexOf(cells,sender);
		bool[,] notes=Notes(pages[currentPage],currentChannel);
		notes[index/16,index%16]=!notes[index/16,index%16];
		sender.SetState(notes[index/16,index%16]);
	}

	void ShowPage()
	{
		bool[,] notes=Notes(pages[currentPage],currentChannel);
		for(int i=0;i<cells.Length;i++)
		{
			cells[i].SetState(notes[i/16,i%16]);
		}
	}

	void ShowMarkers()
	{
		if(currentChannel==Channel.Perc)
		{
			MarkersManager.Instance.SetMarkers(System.Array.ConvertAll(clips[(int)Channel.Perc],c=>c.name));
		}
		else
		{
			MarkersManager.Instance.SetMarkers();
		}
		MarkersManager.Instance.SetMarkerColors(channelColors[(int)currentChannel]);
	}

	public void SetChannel(Channel channel)
	{
		currentChannel=channel;
		ShowPage();
		ShowMarkers();
	}

	/// <summary>
	/// Loads the clips name/0, name/1, ...: a kit plays clip r on row r, a tone needs up to clip 37
	/// (key E, 11, plus two octaves and a tone).
	/// </summary>
	public void LoadClips(Channel channel, string name)
	{
		AudioClip[] loaded=new AudioClip[channel==Channel.Perc?16:38];
		for(int i=0;i<loaded.Length;i++)
		{
			loaded[i]=(AudioClip)Resources.Load(name+"/"+i);
		}
		clips[(int)channel]=loaded;
		if(channel==Channel.Perc&&currentChannel==Channel.Perc)
		{
			ShowMarkers();
		}
	}

	public void Play()
	{
		if(!playing)
		{
			playing=true;
			nextStep=0;
		}
	}

	public void Pause()
	{
		playing=false;
	}

	void Update()
	{
		if(!playing)
		{
			return;
		}
		nextStep-=Time.deltaTime;
		while(nextStep<=0)
		{
			PlayStep();
			// A step is a sixteenth note: a quarter of a beat.
			nextStep+=60/bpm/4;
		}
	}

	void PlayStep()
	{
		int[] indexes=SoundLoader.Instance.GetCurrentSoundIndexes();
		for(int c=0;c<sources.Length;c++)
		{
			bool[,] notes=Notes(pages[currentPage],(Channel)c);
			for(int row=0;row<16;row++)
			{
				if(notes[step,row])
				{
					sources[c].PlayOneShot(clips[c][(Channel)c==Channel.Perc?row:indexes[row]]);
				}
			}
		}
		step=(step+1)%16;
		if(step==0&&autoPlay)
		{
			pageControl.ChangeSelection((currentPage+1)%pages.Length);
		}
	}

	public void SetBpmFromScrollbar(float newBpm)
	{
		bpm=newBpm;
		EffectsController.Instance.ChangeDelayTime(EffectsController.Instance.currentDelay);
	}

	public void ChangePage(int id)
	{
		currentPage=id;
		ShowPage();
	}

	public void CancelAutoPlay()
	{
		autoPlay=false;
		autoPlayButton.SetState(false);
	}

	static Page Copy(Page page)
	{
		return new Page{ins1Notes=(bool[,])page.ins1Notes.Clone(),ins2Notes=(bool[,])page.ins2Notes.Clone(),percNotes=(bool[,])page.percNotes.Clone()};
	}

	public void CopyPage()
	{
		copiedPage=Copy(pages[currentPage]);
	}

	public void PastePage()
	{
		if(copiedPage!=null)
		{
			pages[currentPage]=Copy(copiedPage);
			ShowPage();
		}
	}

	public void ClearSong()
	{
		pages=NewPages();
		ShowPage();
	}

	public void SetVolume(float volume, Channel channel)
	{
		sources[(int)channel].volume=volume;
	}

	public float GetVolumeForChannel(Channel channel)
	{
		return sources[(int)channel].volume;
	}

	public void ToggleEffects(bool on, Channel channel)
	{
		sources[(int)channel].GetComponent<AudioEchoFilter>().enabled=on;
		sources[(int)channel].GetComponent<AudioReverbFilter>().enabled=on;
	}

	public bool AreEffectsOn(Channel channel)
	{
		return sources[(int)channel].GetComponent<AudioEchoFilter>().enabled;
	}

	/// <summary>
	/// The song as one line: the settings, then 16 steps of 4 hex digits (a bit a row) for each
	/// channel of each page, space separated, with no comma, quote or backslash.
	/// </summary>
	public string SaveData()
	{
		SoundLoader loader=SoundLoader.Instance;
		EffectsController effects=EffectsController.Instance;
		List<float> values=new List<float>{(int)loader.currentKey,(int)loader.currentScale};
		for(int c=0;c<3;c++)
		{
			values.Add(loader.GetToneForChannel((Channel)c));
		}
		for(int c=0;c<3;c++)
		{
			values.Add(GetVolumeForChannel((Channel)c));
		}
		for(int c=0;c<3;c++)
		{
			values.Add(AreEffectsOn((Channel)c)?1:0);
		}
		values.AddRange(new float[]{(int)effects.currentDelay,effects.delayLevel,effects.delayDecay,effects.reverbLevel,effects.reverbDecay});
		List<string> fields=values.ConvertAll(v=>v.ToString(CultureInfo.InvariantCulture));
		foreach(Page page in pages)
		{
			for(int c=0;c<3;c++)
			{
				bool[,] notes=Notes(page,(Channel)c);
				string text=string.Empty;
				for(int s=0;s<16;s++)
				{
					int bits=0;
					for(int row=0;row<16;row++)
					{
						bits|=notes[s,row]?1<<row:0;
					}
					text+=bits.ToString("x4");
				}
				fields.Add(text);
			}
		}
		return string.Join(" ",fields);
	}

	/// <summary>
	/// The pages of a song text; throws on text it cannot read.
	/// </summary>
	public static Page[] ReadPages(string data)
	{
		string[] fields=data.Split(' ');
		if(fields.Length!=settingCount+3*PageControl.pageCount)
		{
			throw new System.FormatException("Not a song: wrong number of fields");
		}
		Page[] read=NewPages();
		for(int i=0;i<3*read.Length;i++)
		{
			string text=fields[settingCount+i];
			if(text.Length!=64)
			{
				throw new System.FormatException("Not a song: wrong page length");
			}
			bool[,] notes=Notes(read[i/3],(Channel)(i%3));
			for(int s=0;s<16;s++)
			{
				int bits=int.Parse(text.Substring(s*4,4),NumberStyles.AllowHexSpecifier);
				for(int row=0;row<16;row++)
				{
					notes[s,row]=(bits>>row&1)==1;
				}
			}
		}
		return read;
	}

	/// <summary>
	/// Restores a song text made by SaveData: notes, settings and sounds, then the controls show
	/// them. Throws on text it cannot read.
	/// </summary>
	public void LoadData(string data)
	{
		Page[] read=ReadPages(data);
		string[] fields=data.Split(' ');
		float[] values=new float[settingCount];
		for(int i=0;i<settingCount;i++)
		{
			values[i]=float.Parse(fields[i],CultureInfo.InvariantCulture);
		}
		pages=read;
		SoundLoader loader=SoundLoader.Instance;
		loader.currentKey=(SoundLoader.Key)values[0];
		loader.currentScale=(SoundLoader.Scale)values[1];
		for(int c=0;c<3;c++)
		{
			loader.NewSounds((Channel)c,(int)values[2+c]);
			SetVolume(values[5+c],(Channel)c);
			ToggleEffects(values[8+c]==1,(Channel)c);
		}
		EffectsController effects=EffectsController.Instance;
		effects.ChangeDelayTime((EffectsController.DelayTime)values[11]);
		effects.SetDelayLevel(values[12]);
		effects.SetDelayDecay(values[13]);
		effects.SetReverbLevel(values[14]);
		effects.SetReverbDecay(values[15]);
		SetChannel(currentChannel);
		foreach(ChannelController controller in channelControllers)
		{
			controller.RefreshControls();
		}
		keyController.RefreshControl();
		scaleController.RefreshControl();
		delayController.RefreshControls();
		reverbController.RefreshScrollbars();
	}
}
