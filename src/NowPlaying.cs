using UnityEngine;

/// <summary>
/// Name, author and rating of the Step/Net song last picked, with rate buttons while the user is
/// logged in and has not rated it yet.
/// </summary>
public class NowPlaying : AuxController
{
	private static NowPlaying instance;

	public TextMesh info;
	public ToggleButton rateUp,rateDown;

	public static NowPlaying Instance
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
		rateUp.SetController(this);
		rateDown.SetController(this);
		ShowRateButtons(false);
	}

	void ShowRateButtons(bool show)
	{
		rateUp.gameObject.SetActive(show);
		rateDown.gameObject.SetActive(show);
	}

	public void ShowNewInfo()
	{
		StepNetSong song=StepNet.Instance.currentSong;
		info.text=song.songName+" by "+song.author+" ("+(song.rating>0?"+"+song.rating:song.rating.ToString())+")";
		ShowRateButtons(UserManager.Instance.isLoggedIn&&!StepNetDataManager.Instance.HasRatedSong(song.id));
	}

	public override void ChangeSelection(ToggleButton sender)
	{
		StepNetDataManager.Instance.RateSong(StepNet.Instance.currentSong.id,UserManager.Instance.userId,sender==rateUp?1:-1);
		ShowRateButtons(false);
	}
}
