using UnityEngine;

public class SoundLoader : MonoBehaviour 
{
    //Scale and Key representations
    public enum Scale { Major, Minor, PureMinor, Dorian, Flamenco, Mixolydian, Lydian, HarmonicMinor };
    /// <summary>
    /// The order must match the notes array in MarkersManager, with F = 0 up to E = 11.
    /// </summary>
    public enum Key { F, FSharp, G, Gsharp, A, Asharp, B, C, CSharp, D, DSharp, E };
    
	//Singleton...
	static SoundLoader instance;
	public static SoundLoader Instance
	{
		get{
			return instance;
		}

	}

    //serialized arrays holding the choice of sounds
    public string[] ins1Tones;
    public string[] ins2Tones;
    public string[] percKits;
    public Key currentKey;
    public Scale currentScale;

    //store current choice of sounds
    public int ins1Tone, ins2Tone, percKit;

    //pattern representations for scales
    public int[][] scalePatterns;

    public void OnApplicationQuit()
	{
		instance = null;
	}

    // Use this for initialization
    public void Awake()
    {
		instance = this;
        //initialise the scale patterns
        scalePatterns = new int[8][];
        // Rows are indexed by the Scale enum value and hold semitone steps. Each row sums to 12,
        // one octave.
        scalePatterns[0] = new int[] { 2,2,1,2,2,2,1 };
        scalePatterns[1] = new int[] { 2,1,2,2,2,2,1 };
        scalePatterns[2] = new int[] { 2,1,2,2,1,2,2 };
        scalePatterns[3] = new int[] { 2,1,2,2,2,1,2 };
        scalePatterns[4] = new int[] { 1,2,2,2,1,2,2 };
        scalePatterns[5] = new int[] { 2,2,1,2,2,1,2 };
        scalePatterns[6] = new int[] { 2,2,2,1,2,2,1 };
        scalePatterns[7] = new int[] { 2,1,2,2,1,3,1 };
    }

    // Use this for initialization
    void Start()
    {
        //on start, reload sounds
        ReloadSounds();
    }

    //when key changes, change tones and markers
    public void ChangeKey(int newKey)
    {
        currentKey = (Key)newKey;
        ReloadSounds();
        MarkersManager.Instance.SetMarkers();
    }

    void ReloadSounds()
    {
        // Reloads every channel from the stored choices, so a key or scale change reapplies all
        // three channels.
        AudioPlayback.Instance.LoadClips(AudioPlayback.Channel.Perc, percKits[percKit]);
        AudioPlayback.Instance.LoadClips(AudioPlayback.Channel.Ins1, ins1Tones[ins1Tone]);
        AudioPlayback.Instance.LoadClips(AudioPlayback.Channel.Ins2, ins2Tones[ins2Tone]);
    }

    //when scale changes, change tones and markers
    public void ChangeScale(int newScale)
    {
        currentScale = (Scale)newScale;
        ReloadSounds();
        MarkersManager.Instance.SetMarkers();
    }

    ///Takes the current Key and Scale to calculate the sound file indexes for each marker (currently 16)
    public int[] GetCurrentSoundIndexes()
    {
        //initialise output array
        int[] output = new int[16];
        //start output at current key
        output[0] = (int)currentKey;
        //for each remaining index
        for (int i = 1; i < 16; i++)
        {
            //get position in the current scale (modulo 7)
            int scalePos = (i - 1) % 7;
            //add current entry in the scale pattern to the output value
            output[i] = output[i - 1] + scalePatterns[(int)currentScale][scalePos];
        }
        return output;
    }

    //change sounds for a chanel, load new clips
    public void NewSounds(AudioPlayback.Channel channel, int index)
    {
        switch (channel)
        {
            case AudioPlayback.Channel.Ins1:
                ins1Tone = index;
                AudioPlayback.Instance.LoadClips(channel, ins1Tones[index]);
                break;
            case AudioPlayback.Channel.Ins2:
                ins2Tone = index;
                AudioPlayback.Instance.LoadClips(channel, ins2Tones[index]);
                break;
            case AudioPlayback.Channel.Perc:
                percKit = index;
                AudioPlayback.Instance.LoadClips(channel, percKits[index]);
                break;
        }
    }

    public int GetToneForChannel(AudioPlayback.Channel channel)
    {
        // Indexed by the channel's integer value, so Ins1, Ins2 and Perc must map to 0, 1 and 2.
        int[] tones = new int[3] { ins1Tone, ins2Tone, percKit };
        return tones[(int)channel];
    }
}
