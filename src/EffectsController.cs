using UnityEngine;

/// <summary>
/// Delay and reverb settings, applied to the echo and reverb filters of every channel's AudioSource.
/// </summary>
public class EffectsController : MonoBehaviour
{
	private static EffectsController instance;

	/// <summary>
	/// Note lengths for the echo delay, longest first.
	/// </summary>
	public enum DelayTime
	{
		Whole, Half, DottedQuarter, Quarter, Eigth, Sixteenth
	}

	// Each length in beats (quarter notes), in DelayTime order.
	static readonly float[] beats={4,2,1.5f,1,0.5f,0.25f};

	public DelayTime currentDelay=DelayTime.Eigth;
	public float delayLevel,delayDecay,reverbLevel,reverbDecay;

	public static EffectsController Instance
	{
		get
		{
			return instance;
		}
	}

	public void Awake()
	{
		instance=this;
	}

	public void OnApplicationQuit()
	{
		instance=null;
	}

	void Start()
	{
		ChangeDelayTime(currentDelay);
		SetDelayLevel(delayLevel);
		SetDelayDecay(delayDecay);
		SetReverbLevel(reverbLevel);
		SetReverbDecay(reverbDecay);
	}

	AudioEchoFilter[] Echoes()
	{
		return System.Array.ConvertAll(AudioPlayback.Instance.sources,s=>s.GetComponent<AudioEchoFilter>());
	}

	AudioReverbFilter[] Reverbs()
	{
		return System.Array.ConvertAll(AudioPlayback.Instance.sources,s=>s.GetComponent<AudioReverbFilter>());
	}

	/// <summary>
	/// The echo delay is the note length at the current bpm, so a tempo change calls this again.
	/// </summary>
	public void ChangeDelayTime(DelayTime newDelay)
	{
		currentDelay=newDelay;
		foreach(AudioEchoFilter echo in Echoes())
		{
			echo.delay=beats[(int)newDelay]*60000/AudioPlayback.Instance.bpm;
		}
	}

	public void SetDelayLevel(float newLevel)
	{
		delayLevel=newLevel;
		foreach(AudioEchoFilter echo in Echoes())
		{
			echo.wetMix=newLevel;
		}
	}

	public void SetDelayDecay(float newDecay)
	{
		delayDecay=newDecay;
		foreach(AudioEchoFilter echo in Echoes())
		{
			echo.decayRatio=newDecay;
		}
	}

	public void SetReverbLevel(float newLevel)
	{
		reverbLevel=newLevel;
		foreach(AudioReverbFilter reverb in Reverbs())
		{
			reverb.reverbLevel=newLevel;
		}
	}

	public void SetReverbDecay(float newDecay)
	{
		reverbDecay=newDecay;
		foreach(AudioReverbFilter reverb in Reverbs())
		{
			reverb.decayTime=newDecay;
		}
	}
}
