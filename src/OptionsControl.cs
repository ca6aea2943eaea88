/*
 * Runs the options screen as a state machine on mode. Start opens a three-page tutorial, and
 * button presses reach ChangeSelection, which picks a mode. OnGUI draws the dialog for that mode
 * and moves between modes as its buttons are pressed. Saving and loading use eighteen PlayerPrefs
 * slots keyed "song" plus index, with SongThumbnails supplying images. While a dialog is open,
 * InputManager input stays blocked, and most paths back to Off unblock it. Escape leaves the
 * tutorial, the advanced camera view, or the scene, and ShowAds and RequestInterstitial manage
 * interstitial ads.
 */
using UnityEngine;
using ChartboostSDK;

public class OptionsControl : AuxController
{
	public GUISkin guiSkin;
	/// <summary>
	/// Off means no overlay, and OnGUI returns at once; every other value draws a dialog and blocks
	/// input.
	/// </summary>
	public Mode mode=Mode.Off;
	public ToggleButton newButton,saveButton,loadButton,autoPlayButton,helpButton,advancedButton,backButton,stepNetButton;

	public GameObject stepNetTxt;
	
	Page[] pages;
	int saveId;
	string author=string.Empty, songTitle = string.Empty, saveInfo, id, songData;

	public enum Mode 
	{
		Off, SaveInfo, Saving, Saved, LoadInfo, Loading, Loaded, ClearSong, Tutorial1, Tutorial2, Tutorial3, OverWrite, Share, LoadShared, Error
	}
	
	public Texture tutorial1, tutorial2, tutorial3;
	
	/// <summary>
	/// Stops the click that opened help from also advancing the first tutorial page. The help
	/// button clears this flag, and it is set again only when a mouse button is released.
	/// </summary>
	bool mouseAllowed;

	public Texture saveSpot;

	/// <summary>
	/// A filled slot chosen in SaveInfo, kept so the OverWrite prompt knows which key to write.
	/// </summary>
	int overwritingId;

	void Start ()
	{
		// The tutorial opens on each entry to the scene, with game input blocked until it is
		// dismissed.
		mode=Mode.Tutorial1;
		InputManager.Instance.allowed=false;
		mouseAllowed=true;
		saveButton.SetController(this);
		loadButton.SetController(this);
		autoPlayButton.SetController(this);
		autoPlayButton.SetState(false);
		newButton.SetController(this);
		helpButton.SetController(this);
		advancedButton.SetController(this);
		backButton.SetController(this);
		stepNetButton.SetController(this);

		// Invoke finds RequestInterstitial by its name string after 0.2 s, so renaming that method
		// would stop the call without a compile error.
		Invoke("RequestInterstitial",0.2f);
	}
	
	public void Update()
	{
		// Each click advances one tutorial page. The click on the third page returns to Off and
		// unblocks input.
		if (mode==Mode.Tutorial1)
		{
			if(Input.GetMouseButtonUp(0))
			{
				mouseAllowed=true;
			}
			if(Input.GetMouseButtonDown(0)&&mouseAllowed)
			{
				mode=Mode.Tutorial2;
			}
		}
		else if(mode==Mode.Tutorial2)
		{
			if(Input.GetMouseButtonDown(0))
			{
				mode=Mode.Tutorial3;
			}
		}
		else if(mode==Mode.Tutorial3)
		{
			if(Input.GetMouseButtonDown(0))
			{
				mode=Mode.Off;
				InputManager.Instance.allowed=true;
			}
		}

		// Escape works in three layers: it closes any tutorial page; otherwise it returns from the
		// advanced view to mainView; otherwise it loads the main menu.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(mode==Mode.Tutorial1||mode==Mode.Tutorial2||mode==Mode.Tutorial3)
			{
				mode=Mode.Off;
				InputManager.Instance.allowed=true;
			}
			else
			{
				if(advancedOptions)
				{
					CameraPositions.Instance.GotoView(CameraPositions.Instance.mainView);
					advancedOptions=false;
					// Returning here keeps the same key press from also loading the main menu.
					return;
				}
				TransitionManager.Instance.LoadScene("MainMenu",true);
			}
		}
	}

	public override void ChangeSelection(ToggleButton sender)
	{
		if (sender==saveButton)
		{
			errorMessage=string.Empty;
			// saveInfo snapshots the current song as text; the Share panel is where it is shown.
			GUICommon.lastKeyboardControl=-1;
			mode=Mode.SaveInfo;
			saveInfo=AudioPlayback.Instance.SaveData();
		}
		if(sender==loadButton)
		{
			// Clears text pasted earlier for LoadShared. The LoadInfo grid reads slots straight
			// from PlayerPrefs.
			songData=string.Empty;
			mode=Mode.LoadInfo;
		}
		if(sender==autoPlayButton)
		{
			// The button's on object holds the state. The new state is its inverse, and autoPlay
			// then copies whatever SetState left active.
			autoPlayButton.SetState(!autoPlayButton.on.activeSelf);
			AudioPlayback.Instance.autoPlay=autoPlayButton.on.activeSelf;
		}
		if(sender==newButton)
		{
			mode=Mode.ClearSong;
		}
		if(sender==helpButton)
		{
			Debug.Log("Sent from helpbutton");
			// With mouseAllowed cleared, the first tutorial page waits for this click's release
			// before another click can advance it.
			mouseAllowed=false;
			mode=Mode.Tutorial1;
		}
		if(sender==stepNetButton)
		{
			StepNet.Instance.Init(StepNet.Mode.Featured);
		}
		if(sender==advancedButton)
		{
			CameraPositions.Instance.GotoView(CameraPositions.Instance.advancedOptionsView);
			advancedOptions=true;

		}
		if(sender==backButton)
		{
			CameraPositions.Instance.GotoView(CameraPositions.Instance.mainView);
			advancedOptions=false;
		}
	}

	/// <summary>
	/// True while the camera is at advancedOptionsView. The advanced and back buttons set it, and
	/// Escape in Update reads it.
	/// </summary>
	bool advancedOptions=false;

	public void OnGUI()
	{
		// With mode Off, the method returns before the line below that re-blocks InputManager on
		// every GUI call while a dialog is open.
		if(mode==Mode.Off) return;

		GUI.skin=guiSkin;

		InputManager.Instance.allowed=false;


		// A box covers the whole screen, two pixels past each edge, behind whichever dialog
		// follows.
		GUI.Box(new Rect(-2,-2,Screen.width+4,Screen.height+4),string.Empty);

		// This style object is shared by all dialogs, so each case that draws labels sets colour
		// and alignment first; otherwise Error's red would carry over.
		GUIStyle labelStyle=guiSkin.GetStyle("label");

		//Draw prompt

		switch(mode)
		{
			case Mode.Tutorial1:
			{
				// 661/2 and 450/2 are integer divisions (330 and 225). On a 1280x720 screen the
				// texture's top-left lands at (310, 135).
				GUI.DrawTexture(new Rect(Screen.width*0.5f-661/2,Screen.height*0.5f-450/2,661,450),tutorial1);
			}
			break;
			case Mode.Tutorial2:
			{
				GUI.DrawTexture(new Rect(Screen.width*0.5f-661/2,Screen.height*0.5f-450/2,661,450),tutorial2);
			}
			break;
			case Mode.Tutorial3:
			{
				GUI.DrawTexture(new Rect(Screen.width*0.5f-661/2,Screen.height*0.5f-450/2,661,450),tutorial3);
			}
			break;
		case Mode.ClearSong:
		{
			labelStyle.normal.textColor=Color.white;
			labelStyle.alignment=TextAnchor.UpperCenter;
			Rect promptPanel=new Rect(Screen.width*0.5f-350/2,Screen.height*0.5f-120/2,350,120);
			GUI.Box(promptPanel,string.Empty);
			GUI.Label(new Rect(promptPanel.x+20,promptPanel.y+20,promptPanel.width-40,90),"Are you sure? This will clear the current song.");
			// NEW clears the song through ClearSong and closes the dialog; CLOSE leaves the song
			// as it is.
			if(GUI.Button(new Rect(promptPanel.x+promptPanel.width-130,promptPanel.y+65,100,40),"NEW"))
			{
				AudioPlayback.Instance.ClearSong();
				mode=Mode.Off;
				InputManager.Instance.allowed=true;
			}
			if(GUI.Button(new Rect(promptPanel.x+30,promptPanel.y+65,100,40),"CLOSE"))
			{
				mode=Mode.Off;
				InputManager.Instance.allowed=true;
			}
		}
		break;
		case Mode.Share:
			{
				labelStyle.alignment=TextAnchor.UpperLeft;
				labelStyle.normal.textColor=Color.white;
				Rect promptPanel=new Rect(Screen.width*0.5f-500/2,Screen.height*0.5f-300/2,500,300);
				GUI.Box(promptPanel,"PRESS CTRL+C");
				GUI.Label(new Rect(promptPanel.x+20,promptPanel.y+80,460,290),"Now Step/Net is available you don't need to use old copy paste string methods although I've left it here in case you still need it for some reason.\n\nClick the Step/Net button below and it will take you to your manage page where you can save songs to the cloud.\n\n(You need to be logged in to Kongregate to save songs to Step/Net!)");
				// The save text lives in a control named saveData, and FocusControl runs every
				// frame, so that control keeps focus while this panel is open.
				saveInfo=GUIExt.AutoSelectTextArea("saveData",new Rect(promptPanel.x+20,promptPanel.y+130,460,1),saveInfo);

				GUI.FocusControl("saveData");

				if(GUI.Button(new Rect(promptPanel.x+promptPanel.width*0.5f+20,promptPanel.y+250,100,40),"CLOSE"))
				{
					mode=Mode.Off;
					InputManager.Instance.allowed=true;
				}

				if(GUI.Button(new Rect(promptPanel.x+promptPanel.width*0.5f-120,promptPanel.y+250,100,40),"STEP/NET"))
				{
					mode=Mode.Off;
					// The StepNet mode depends on login state: Manage when logged in, otherwise
					// Login.
					StepNet.Instance.Init(UserManager.Instance.isLoggedIn?StepNet.Mode.Manage:StepNet.Mode.Login);
				}
			}
		break;
		case Mode.LoadShared:
		{
			labelStyle.normal.textColor=Color.white;
			labelStyle.alignment=TextAnchor.UpperLeft;

			Rect loadPanel=new Rect(Screen.width*0.5f-400/2,Screen.height*0.5f-240/2,400,240);
			GUI.Box(loadPanel,"LOAD DATA");
			GUI.Label(new Rect(loadPanel.x+20,loadPanel.y+66,260,90),"Please paste song data below:");
			songData=GUI.TextField(new Rect(loadPanel.x+20,loadPanel.y+105,loadPanel.width-40,70),songData);


			if(GUI.Button(new Rect(loadPanel.x+loadPanel.width-130,loadPanel.y+190,100,40),"LOAD"))
			{
				// Empty text shows an error without calling LoadSong. Any other text goes to
				// LoadSong, which turns a failed load into INVALID SONG DATA.
				if(songData==string.Empty)
				{
					errorMessage="PLEASE SUPPLY SONG DATA";
					mode=Mode.Error;
				}
				else
				{
					errorMessage=string.Empty;
					LoadSong();
				}
			}
			if(GUI.Button(new Rect(loadPanel.x+30,loadPanel.y+190,100,40),"CLOSE"))
			{
				mode=Mode.Off;
				InputManager.Instance.allowed=true;
			}
		}
		break;
			case Mode.SaveInfo:
			{
				labelStyle.alignment=TextAnchor.UpperLeft;
				labelStyle.normal.textColor=Color.white;
				Rect savePanel=new Rect(Screen.width*0.5f-661/2,Screen.height*0.5f-480/2,661,480);
				GUI.Box(savePanel,"SAVE COMPOSITION");
				GUI.Label(new Rect(savePanel.x+20,savePanel.y+70,460,290),"Choose a slot to save your composition:");
				// Slots form a 6x3 grid: column i%6, row floor(i/6), a 106 px pitch and 87 px
				// tiles. For example, slot 13 is column 1, row 2, drawn at panel offset (129,
				// 321).
				for(int i=0;i<18;i++)
				{
					GUI.skin=guiSkin;
					GUI.DrawTexture(new Rect((i%6)*106+savePanel.x+23,Mathf.FloorToInt(i/6f)*106+savePanel.y+109,87,87),saveSpot);
					GUIContent content=new GUIContent();
					// Empty slots show their 1-based number padded to two digits, so slot 0 shows
					// 01; filled slots show their thumbnail.
					if(!PlayerPrefs.HasKey("song"+i))
					{
						content.text=(i+1).ToString().PadLeft(2,'0');
					}
					else
					{
						content.image=SongThumbnails.Instance.GetThumb(i);
					}

					if(GUI.Button(new Rect((i%6)*106+savePanel.x+23,Mathf.FloorToInt(i/6f)*106+savePanel.y+109,87,87),content,guiSkin.GetStyle("saveSlot")))
					{
						// A filled slot goes through the OverWrite prompt. An empty slot is
						// written at once with a fresh SaveData, and the thumbnails are rebuilt.
						if(PlayerPrefs.HasKey("song"+i))
						{
							overwritingId=i;
							mode=Mode.OverWrite;
						}
						else
						{
							PlayerPrefs.SetString("song"+i,AudioPlayback.Instance.SaveData());
							SongThumbnails.Instance.MakeThumbnails();
							mode=Mode.Saved;
						}
					}
				}

				// -50 centres the 100-wide button.
				float offsetX=-50;
				if(GUI.Button(new Rect(savePanel.x+savePanel.width*0.5f+offsetX,savePanel.y+425,100,40),"CLOSE"))
				{
					mode=Mode.Off;
					InputManager.Instance.allowed=true;
				}
			}
			break;
			case Mode.OverWrite:
			{
				labelStyle.normal.textColor=Color.white;
				labelStyle.alignment=TextAnchor.UpperCenter;
				Rect promptPanel=new Rect(Screen.width*0.5f-350/2,Screen.height*0.5f-120/2,350,120);
				GUI.Box(promptPanel,string.Empty);
				GUI.Label(new Rect(promptPanel.x+20,promptPanel.y+20,promptPanel.width-40,90),"Are you sure? This will overwrite the composition in this space.");
				// YES writes a fresh SaveData to overwritingId and rebuilds the thumbnails. NO
				// returns to the slot grid instead of closing.
				if(GUI.Button(new Rect(promptPanel.x+promptPanel.width-130,promptPanel.y+65,100,40),"YES"))
				{
					PlayerPrefs.SetString("song"+overwritingId,AudioPlayback.Instance.SaveData());
					SongThumbnails.Instance.MakeThumbnails();
					mode=Mode.Saved;
				}
				if(GUI.Button(new Rect(promptPanel.x+30,promptPanel.y+65,100,40),"NO"))
				{
					mode=Mode.SaveInfo;
				}
			}
			break;
			case Mode.Saved:
			{
				labelStyle.normal.textColor=Color.white;
				labelStyle.alignment=TextAnchor.UpperCenter;
				Rect promptPanel=new Rect(Screen.width*0.5f-350/2,Screen.height*0.5f-120/2,350,120);
				GUI.Box(promptPanel,string.Empty);
				GUI.Label(new Rect(promptPanel.x+20,promptPanel.y+19,promptPanel.width-40,50),"Your composition has been successfully saved.");
				if(GUI.Button(new Rect(promptPanel.x+promptPanel.width/2-50,promptPanel.y+60,100,40),"CLOSE"))
				{
					mode=Mode.Off;
					InputManager.Instance.allowed=true;
					// Closing the Saved notice is where this class calls ShowAds.
					ShowAds();
				}
			}
			break;
			case Mode.LoadInfo:
			{
				labelStyle.alignment=TextAnchor.UpperLeft;
				labelStyle.normal.textColor=Color.white;
				Rect savePanel=new Rect(Screen.width*0.5f-661/2,Screen.height*0.5f-480/2,661,480);
				GUI.Box(savePanel,"LOAD COMPOSITION");
				GUI.Label(new Rect(savePanel.x+20,savePanel.y+70,650,290),"Choose a composition to load");

				for(int i=0;i<18;i++)
				{
					GUI.skin=guiSkin;
					GUI.DrawTexture(new Rect((i%6)*106+savePanel.x+23,Mathf.FloorToInt(i/6f)*106+savePanel.y+109,87,87),saveSpot);
					GUIContent content=new GUIContent();
					if(!PlayerPrefs.HasKey("song"+i))
					{
						content.text=(i+1).ToString().PadLeft(2,'0');
					}
					else
					{
						content.image=SongThumbnails.Instance.GetThumb(i);
					}
					if(GUI.Button(new Rect((i%6)*106+savePanel.x+23,Mathf.FloorToInt(i/6f)*106+savePanel.y+109,87,87),content,guiSkin.GetStyle("saveSlot")))
					{
						// Clicks on empty slots do nothing. A filled slot's text goes straight to
						// LoadData, and the dialog closes.
						if(PlayerPrefs.HasKey("song"+i))
						{
							AudioPlayback.Instance.LoadData(PlayerPrefs.GetString("song"+i));
							mode=Mode.Off;
							InputManager.Instance.allowed=true;
						}
					}
				}
				float offsetX=-50;
				if(GUI.Button(new Rect(savePanel.x+savePanel.width*0.5f+offsetX,savePanel.y+425,100,40),"CLOSE"))
				{
					mode=Mode.Off;
					InputManager.Instance.allowed=true;
				}
			}
			break;
		case Mode.Loading:
			{
				GUI.Box(new Rect(Screen.width*0.5f-100f/2,Screen.height*0.5f-40f/2,100,40),"LOADING");
			}
			break;
		case Mode.Loaded:
			{
				Rect loadPanel=new Rect(Screen.width*0.5f-300/2,Screen.height*0.5f-180/2,300,180);
				GUI.Box(loadPanel,"LOAD SUCCESSFUL");
				labelStyle.normal.textColor=Color.white;
				labelStyle.alignment=TextAnchor.UpperCenter;
				GUI.Label(new Rect(loadPanel.x+20,loadPanel.y+40,260,25),"NOW PLAYING :");
				GUI.Label(new Rect(loadPanel.x+20,loadPanel.y+70,260,25),songTitle.ToUpper());
				GUI.Label(new Rect(loadPanel.x+20,loadPanel.y+90,260,25),"BY "+author.ToUpper());
				if(GUI.Button(new Rect(loadPanel.x+loadPanel.width/2-50f,loadPanel.y+125,100,40),"CLOSE"))
				{
					mode=Mode.Off;
					InputManager.Instance.allowed=true;
				}
			}
			break;
		case Mode.Error:
			// errorMessage is set just before switching here, by LoadShared or LoadSong.
			labelStyle.normal.textColor=Color.red;
			labelStyle.alignment=TextAnchor.UpperCenter;
			Rect panel1=new Rect(Screen.width*0.5f-350/2,Screen.height*0.5f-120/2,350,120);
			GUI.Box(panel1,string.Empty);
			GUI.Label(new Rect(panel1.x+20,panel1.y+19,panel1.width-40,50),errorMessage);
			if(GUI.Button(new Rect(panel1.x+panel1.width/2-50,panel1.y+60,100,40),"CLOSE"))
			{
				mode=Mode.Off;
				InputManager.Instance.allowed=true;
			}
			break;
		}
	}

	string errorMessage=string.Empty;

	/// <summary>
	/// Switches to Loading, then passes the pasted text to LoadData. Any exception becomes the
	/// INVALID SONG DATA error. Otherwise the dialog closes and input is unblocked.
	/// </summary>
	private void LoadSong()
	{
		mode=Mode.Loading;

		try
		{
			AudioPlayback.Instance.LoadData(songData);
		}
		catch
		{
			errorMessage="INVALID SONG DATA";
			mode=Mode.Error;
			return;
		}

		mode=Mode.Off;
		InputManager.Instance.allowed=true;
	}
	
	/// <summary>
	/// Ads appear only on Official builds. The Google variant prefers a loaded Google Mobile Ads
	/// interstitial and falls back to Chartboost when none is loaded; the Amazon variant always
	/// uses Chartboost.
	/// </summary>
	public void ShowAds() {
		if(GamePlay.androidversion==AndroidVersion.Google && GamePlay.otherversion==OtherVersion.Official)
		{
			if(interstitial.IsLoaded())
			{
				interstitial.Show();
				// DestroyAd runs two seconds later and then requests a replacement after one more
				// second, so a new ad is loading for the next save.
				Invoke("DestroyAd",2f);
			}
			else
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}
		}
		else if(GamePlay.androidversion==AndroidVersion.Amazon && GamePlay.otherversion==OtherVersion.Official)
		{
			Chartboost.showInterstitial(CBLocation.Default);
		}
	}

	GoogleMobileAds.Api.InterstitialAd interstitial;
	/// <summary>
	/// Creates a new InterstitialAd, builds a default AdRequest and starts loading it. On other
	/// build variants, interstitial is never assigned here.
	/// </summary>
	private void RequestInterstitial() 
	{
		if(GamePlay.androidversion==AndroidVersion.Google && GamePlay.otherversion==OtherVersion.Official)
		{
			string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
			
			// Initialize an InterstitialAd.
			interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
			// Create an empty ad request.
			GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
			// Load the interstitial with the request.
			interstitial.LoadAd(request);
		}
	}

	private void DestroyAd()
	{
		// The null check covers the case where RequestInterstitial never created an ad.
		if (interstitial!=null)
		{
			interstitial.Destroy();
			Invoke("RequestInterstitial",1.0f);
		}
	}
}
