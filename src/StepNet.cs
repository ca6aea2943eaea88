/*
 * Draws a full-screen, immediate-mode browser for songs held on a server, with its state held in a
 * single Mode value. SwitchMode resets the list and page, then asks StepNetDataManager for data.
 * That manager's callbacks later write rows, totalCount and searchCount back into this instance,
 * and OnGUI draws whatever has arrived on each frame. Clicks in OnGUI call SwitchMode, ChangePage
 * or data manager requests. Picking a row hands the song data to AudioPlayback and closes the
 * panel. While the panel is open, InputManager input stays off, and only switching to Off turns it
 * back on.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class StepNet : MonoBehaviour
{
	
	#region SINGLETON_PATTERN
	private static StepNet instance;

	/// <summary>
	/// Returns null before Awake has run or after OnApplicationQuit.
	/// </summary>
	public static StepNet Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// Each Awake overwrites the static field, so with several instances the last one to wake wins.
	/// </summary>
	public void Awake()
	{
		instance = this;	
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
	#endregion
	/// <summary>
	/// Order matters: the nav loop casts button index 0 to 4 straight to Mode, and subTitles is
	/// indexed by Mode for values 0 to 8, so Off and Login have no subtitle.
	/// </summary>
	public enum Mode
	{
		Featured,
		Latest,
		HighestRated,
		Search,
		Manage,
		SearchResults,
		Save,
		Error,
		DeleteConfirm,
		Off,
		Login
	}
	
	/// <summary>
	/// Starts Off, so OnGUI draws nothing until Init or SwitchMode selects another mode.
	/// </summary>
	private Mode mode = Mode.Off;
	
	public GUISkin guiSkin;
	public Texture headerBackground;
	public Texture featureStar;
	public Texture columnHeadingsBackground;
	public Texture listStripe;
	public Texture arrowLeft;
	public Texture arrowRight;
	/// <summary>
	/// Indexed by each song's client value, so it needs an entry for every client number the server
	/// returns.
	/// </summary>
	public Texture[] clientIcons;
	
	/// <summary>
	/// Replaced with the user's name once logged in; this default shows only before that.
	/// </summary>
	private string loggedInString = "You are not logged in!";
	private string[] navButtons = { "Featured", "Latest", "Highest Rated", "Search", "Your Songs" };
	/// <summary>
	/// The entry for SearchResults gets the live searchCount appended when drawn, e.g. "Search
	/// Results: 12".
	/// </summary>
	private string[] subTitles = { "Featured", "Latest Uploads", "Highest Rated", "Search", "Your Compositions:", "Search Results:", "Save song to Step/Net", "There was an Error:", "Delete?" };
	
	/// <summary>
	/// Written by StepNetDataManager.OnSongList. An empty array means cleared and not yet refilled,
	/// and draws nothing. Null means the server returned no songs and brings up the "no songs"
	/// text.
	/// </summary>
	[HideInInspector]
	public StepNetSong[] rows;
	/// <summary>
	/// Set by OnTotalCount and moved by one after each successful save or delete; drives paging for
	/// Latest and Highest Rated.
	/// </summary>
	[HideInInspector]
	public int totalCount;
	/// <summary>
	/// Set by OnSearchCount; drives paging only in SearchResults mode.
	/// </summary>
	[HideInInspector]
	public int searchCount;
	
	/// <summary>
	/// Zero-based page of the shown list; every mode switch resets it to 0 and only ChangePage
	/// moves it.
	/// </summary>
	private int pageId;
	[HideInInspector]
	public StepNetSong currentSong; //this is the row that was last selected
	/// <summary>
	/// Chosen by a DELETE click in Manage mode and read by the DeleteConfirm screen and its YES
	/// button.
	/// </summary>
	private StepNetSong songToDelete;
	
	private string searchString = string.Empty;
	
	private string songName = string.Empty;
	private string error;
		
	
	/// <summary>
	/// Requests the total count, then switches. If startMode equals the current mode, SwitchMode
	/// returns at once and no list is fetched.
	/// </summary>
	public void Init( Mode startMode )
	{		
		StepNetDataManager.Instance.GetTotalCount();
		
		SwitchMode( startMode );
	}
	
	public void SwitchMode( Mode newMode )
	{
		// Re-selecting the active mode is ignored, so clicking the current tab does not refetch
		// its list.
		if ( mode == newMode )
			return;
		
		mode = newMode;
		
		// An empty array rather than null, so the old list vanishes without showing the "no songs"
		// text until OnSongList replaces it.
		rows = new StepNetSong[ 0 ];
		pageId = 0;
		
		switch ( mode )
		{
			case Mode.Off:
				// The only place input is handed back to InputManager; OnGUI turns it off on each
				// frame the panel is open.
				InputManager.Instance.allowed = true;
				break;
			case Mode.Featured:
				StepNetDataManager.Instance.GetFeaturedSongs();
				break;
			case Mode.Latest:
				// pageId was just reset, so Latest and Highest Rated always open on their first
				// page.
				StepNetDataManager.Instance.GetLatestSongs( pageId );
				break;
			case Mode.Search:
				// Search and Save send no request; they only clear their text fields.
				searchString = string.Empty;
				break;
			case Mode.HighestRated:
				StepNetDataManager.Instance.GetHighestRatedSongs( pageId );
				break;
			case Mode.Manage:
				// Fetches all of the user's songs in one request with no paging.
				StepNetDataManager.Instance.GetMySongs( UserManager.Instance.userId );
				break;
			case Mode.Save:
				songName = string.Empty;
				break;
		}
		
	}
	
	/// <summary>
	/// Draws the shared frame, header and nav column first, then exactly one mode-specific branch
	/// below.
	/// </summary>
	void OnGUI()
	{	
		if ( mode == Mode.Off )
			return;
		
		GUI.depth = 1;
		GUI.skin = guiSkin;
		
		// Set on every frame while open so other input stays blocked; only SwitchMode(Off)
		// restores it.
		InputManager.Instance.allowed = false;
		
		// A screen-sized box, 2 px larger on every side, masks the game behind the panel.
		GUI.Box( new Rect( -2, -2, Screen.width + 4, Screen.height + 4 ), string.Empty ); //mask
		
		// A 760 by 453 panel centred on screen; on 1280 by 720 it starts at (260, 133.5). Every
		// later rect is an offset from it.
		Rect baseRect = new Rect( Screen.width * 0.5f - 380, Screen.height * 0.5f - 226.5f, 760, 453 );
		
		GUI.Box( baseRect, string.Empty );
		
		// A 53 px header strip inside the panel's 1 px border.
		GUI.DrawTexture( new Rect( baseRect.x + 1, baseRect.y + 1, baseRect.width - 2, 53 ), headerBackground );
		
		GUI.Label( new Rect( baseRect.x + 14, baseRect.y + 7, 250, 50 ), "STEP/NET", guiSkin.GetStyle( "stepNetTitle" ) );
        
        GUI.Label(new Rect(baseRect.x + 165, baseRect.y + 25, 500, 35), 
            "BETA");
		
		
		
		// Closing goes through SwitchMode(Off), which also re-enables input.
		if ( GUI.Button( new Rect( baseRect.x + baseRect.width - 101, baseRect.y + 7, 95, 42 ), "CLOSE" ) )
			SwitchMode( Mode.Off );
		
		for ( int i = 0; i < navButtons.Length; ++i )
		{
			GUIContent content = new GUIContent( navButtons[ i ] );
			
			if ( i == 0 )
				content.image = featureStar;
			
			// The last button, Your Songs, is skipped when no user is logged in, since Manage
			// requests songs by UserManager's user id.
			if (i == navButtons.Length - 1 && !UserManager.Instance.isLoggedIn)
                continue;
			
			// Buttons sit 69 px apart, starting 69 px down. The index doubles as the Mode, so this
			// works only while the first five Mode values line up with navButtons.
			if ( GUI.Button( new Rect( baseRect.x + 14, baseRect.y + 69 * ( i + 1 ), 186, 53 ), content, guiSkin.GetStyle( "stepNetNavButton" ) ) )			
				SwitchMode( ( Mode )i );			
		}
		
		// Guards the subTitles lookup, which covers Mode values 0 to 8 only.
		if ( ( int )mode < subTitles.Length )
		{
			GUIContent sub = new GUIContent( subTitles[ ( int )mode ] );
			
			if ( mode == Mode.Featured )
				sub.image = featureStar;
			
			if ( mode == Mode.SearchResults )
				sub.text = sub.text + " " + searchCount.ToString();
			
			GUI.Label ( new Rect( baseRect.x + 217, baseRect.y + 62, 513, 34 ), sub, guiSkin.GetStyle( "stepNetSubTitle" ) );		
		}
				
		if ( UserManager.Instance.isLoggedIn )
			loggedInString = UserManager.Instance.userName + "\nLogged In";
			
		GUI.Label( new Rect( baseRect.x + 14, baseRect.y + 405, 186, 42 ), loggedInString, guiSkin.GetStyle( "centeredLabel" ) );
		
		// The header texture stretched into a 1 px vertical divider between the nav column and the
		// content area.
		GUI.DrawTexture ( new Rect( baseRect.x + 213, baseRect.y + 54, 1, 399 ), headerBackground );
		
		// Right-aligned across the header, stopping 125 px short of the right edge to leave room
		// for CLOSE.
		GUI.Label( new Rect( baseRect.x + 10, baseRect.y + 16, baseRect.width - 125, 29 ), "Total Songs : " + totalCount.ToString(), guiSkin.GetStyle( "rightAlignedLabel" ) );
		
        //draw mode specific callbacks
        #region Error
		if ( mode == Mode.Error )
			GUI.Label( new Rect( baseRect.x + 261, baseRect.y + 102, 417, 53 ), error, guiSkin.GetStyle( "centeredLabel" ) );
        #endregion
        #region Save
        else if ( mode == Mode.Save )
		{
			GUI.Label( new Rect( baseRect.x + 271, baseRect.y + 102, 443, 53 ), "Please name your song:", guiSkin.GetStyle( "centeredLabel" ) );
			
			// The text field caps input at 25 characters.
			songName = GUI.TextField( new Rect( baseRect.x + 287, baseRect.y + 162, 417, 53 ), songName, 25 );
			
			// Runs on every frame, so any character other than an ASCII letter, digit or space
			// vanishes as soon as it is typed.
			songName = Regex.Replace( songName, "[^a-zA-Z0-9 ]", string.Empty );
			
			if ( GUI.Button( new Rect( baseRect.x + 297, baseRect.y + 250, 186, 53 ), "Cancel", guiSkin.GetStyle( "stepNetNavButton" ) ) )				
			{
				// Going back to Manage refetches the user's song list.
				SwitchMode( Mode.Manage );
			}
						
			if ( GUI.Button( new Rect( baseRect.x + 528, baseRect.y + 250, 186, 53 ), "Save & Upload", guiSkin.GetStyle( "stepNetNavButton" ) ) )				
			{
				// The mode stays Save until OnSongSaved switches to Manage or shows an error; the
				// song's data is taken from AudioPlayback inside SaveNewSong.
				StepNetDataManager.Instance.SaveNewSong( songName, UserManager.Instance.userName, UserManager.Instance.userId );
			}
			
		}
        #endregion
        #region Manage
        else if (mode == Mode.Manage)
        {
            GUI.DrawTexture(new Rect(baseRect.x + 214, baseRect.y + 101, 545, 35), columnHeadingsBackground);

            GUI.Label(new Rect(baseRect.x + 214, baseRect.y + 101, 185, 35), "Track Name", guiSkin.GetStyle("centeredLabel"));
            GUI.Label(new Rect(baseRect.x + 399, baseRect.y + 101, 93, 35), "Rating", guiSkin.GetStyle("centeredLabel"));
            GUI.Label(new Rect(baseRect.x + 492, baseRect.y + 101, 132, 35), "Date Added", guiSkin.GetStyle("centeredLabel"));

            for (int i = 0; i < StepNetDataManager.Instance.rowsPerPage; ++i)
            {
                // True only for odd i: for even i, i/2.0f is whole and equals its rounded value,
                // while 1/2.0f = 0.5 is not whole. Odd rows get the stripe.
                if (i / 2.0f != Mathf.Round(i / 2.0f))
                    GUI.DrawTexture(new Rect(baseRect.x + 214, baseRect.y + 137 + 32 * i, 545, 32), listStripe);

                if (rows != null && i < rows.Length)
                {
                    GUI.Label(new Rect(baseRect.x + 214, baseRect.y + 137 + 32 * i, 185, 35), rows[i].songName, guiSkin.GetStyle("centeredLabel"));
                    // Positive ratings gain a plus sign: 3 shows "+3", 0 shows "0", -2 shows "-2".
                    GUI.Label(new Rect(baseRect.x + 399, baseRect.y + 137 + 32 * i, 93, 35), rows[i].rating > 0 ? "+" + rows[i].rating : rows[i].rating.ToString(), guiSkin.GetStyle("centeredLabel"));
                    GUI.Label(new Rect(baseRect.x + 492, baseRect.y + 137 + 32 * i, 132, 35), rows[i].timestamp, guiSkin.GetStyle("centeredLabel"));

                    // 448 px wide, so this invisible row button ends at x 662 and does not cover
                    // the DELETE button at 670.
                    if (GUI.Button(new Rect(baseRect.x + 214, baseRect.y + 137 + 32 * i, 448, 32), string.Empty, guiSkin.GetStyle("stepNetRowButton")))
                    {
                        // Loads the song, records it as currentSong, refreshes NowPlaying and
                        // closes the panel.
                        AudioPlayback.Instance.LoadData(rows[i].data);
                        currentSong = rows[i];
                        NowPlaying.Instance.ShowNewInfo();
                        SwitchMode(Mode.Off);
                    }

                    if (GUI.Button(new Rect(baseRect.x + 670, baseRect.y + 141 + 32 * i, 84, 25), "DELETE"))
                    {
                        songToDelete = rows[i];
                        // The confirm screen reads songToDelete, so it must be set before the
                        // switch.
                        SwitchMode(Mode.DeleteConfirm);
                    }
                }
                else
                {
                    // Placeholder dashes fill the slots up to rowsPerPage when the user has fewer
                    // songs.
                    GUI.Label(new Rect(baseRect.x + 214, baseRect.y + 137 + 32 * i, 185, 35), "--", guiSkin.GetStyle("centeredLabel"));
                    GUI.Label(new Rect(baseRect.x + 399, baseRect.y + 137 + 32 * i, 93, 35), "--", guiSkin.GetStyle("centeredLabel"));
                    GUI.Label(new Rect(baseRect.x + 492, baseRect.y + 137 + 32 * i, 132, 35), "--", guiSkin.GetStyle("centeredLabel"));
                }
            }

            // Saving is offered while the user's list is shorter than rowsPerPage, or is null
            // because the server returned none. With rowsPerPage 8, eight songs mean the bank is
            // full.
            bool allow = false;

            if (rows != null)
            {
                if (rows.Length < StepNetDataManager.Instance.rowsPerPage)
                    allow = true;
            }
            else
                allow = true;

            if (allow)
            {
                if ( GUI.Button(new Rect(baseRect.x + 331, baseRect.y + 400, 289, 44), "Save Current Song to Step/Net"))
                {
                    // Entering Save clears songName.
                    SwitchMode( Mode.Save );
                }
            }
            else
            {
                GUI.Label(new Rect(baseRect.x + 331, baseRect.y + 400, 289, 44), "Your Step/Net song bank is full. You may still save your songs locally.", guiSkin.GetStyle("centeredLabel"));
            }
        }
        #endregion
        #region submenus with songlists
        else if ( mode == Mode.Featured || mode == Mode.Latest || mode == Mode.HighestRated || mode == Mode.SearchResults )
        {		
			GUI.DrawTexture ( new Rect( baseRect.x + 214, baseRect.y + 101, 545, 35 ), columnHeadingsBackground );
			
			GUI.Label( new Rect( baseRect.x + 238, baseRect.y + 101, 185, 35 ), "Track Name", guiSkin.GetStyle( "centeredLabel" ) );
			GUI.Label( new Rect( baseRect.x + 423, baseRect.y + 101, 129, 35 ), "Author", guiSkin.GetStyle( "centeredLabel" ) );
			GUI.Label( new Rect( baseRect.x + 552, baseRect.y + 101, 87, 35 ), "Rating", guiSkin.GetStyle( "centeredLabel" ) );
			GUI.Label( new Rect( baseRect.x + 639, baseRect.y + 101, 118, 35 ), "Date Added", guiSkin.GetStyle( "centeredLabel" ) );
			
			if ( rows != null )
			{
				// Draws at most 8 rows here, whatever rowsPerPage is.
				for ( int i = 0; i < Mathf.Min( 8, rows.Length ); ++i )
				{
                    if (i / 2.0f != Mathf.Round(i / 2.0f))
                        GUI.DrawTexture(new Rect(baseRect.x + 214, baseRect.y + 137 + 32 * i, 545, 32), listStripe);
        
                    // The song's client value picks the icon from clientIcons.
                    GUI.DrawTexture(new Rect(baseRect.x + 220, baseRect.y + 145 + 32 * i, 16, 16), clientIcons[ rows[ i ].client ] );
                    
					GUI.Label( new Rect( baseRect.x + 238, baseRect.y + 137 + 32 * i, 185, 35 ), rows[ i ].songName, guiSkin.GetStyle( "centeredLabel" ) );
					GUI.Label( new Rect( baseRect.x + 423, baseRect.y + 137 + 32 * i, 129, 35 ), rows[ i ].author, guiSkin.GetStyle( "centeredLabel" ) );
                    
                    string rating = rows[ i ].rating > 0 ? "+" + rows[ i ].rating : rows[ i ].rating.ToString();
					
					GUI.Label( new Rect( baseRect.x + 552, baseRect.y + 137 + 32 * i, 87, 35 ), rating, guiSkin.GetStyle( "centeredLabel" ) );
					GUI.Label( new Rect( baseRect.x + 639, baseRect.y + 137 + 32 * i, 118, 35 ), rows[ i ].timestamp, guiSkin.GetStyle( "centeredLabel" ) );
					
					// Spans the full 545 px row, since these lists have no per-row buttons.
					if ( GUI.Button( new Rect( baseRect.x + 214, baseRect.y + 137 + 32 * i, 545, 32 ), string.Empty, guiSkin.GetStyle( "stepNetRowButton" ) ) )
					{
						AudioPlayback.Instance.LoadData( rows[ i ].data );
                        currentSong = rows[i];
                        NowPlaying.Instance.ShowNewInfo();
						SwitchMode ( Mode.Off );	
					}					
				}
			}
			else if ( mode == Mode.Featured )		
				GUI.Label( new Rect( baseRect.x + 214, baseRect.y + 160, 519, 50 ), "Currently no featured songs! So get creating!\n If you make something great it might be considered for\na feature slot in the future!", guiSkin.GetStyle( "centeredLabel" ) );
			else
				GUI.Label( new Rect( baseRect.x + 214, baseRect.y + 160, 519, 50 ), "No songs found!, try viewing the highest rated or latest tabs to\nhear some compositions.", guiSkin.GetStyle( "centeredLabel" ) );
					
			bool allowArrows = false;
			int totalPages = 0;
			
			// Search results are paged by searchCount and Latest and Highest Rated by the overall
			// totalCount; Featured never shows arrows.
			if ( mode == Mode.SearchResults )
			{
				if ( searchCount > StepNetDataManager.Instance.rowsPerPage )
				{
					allowArrows = true;
					// totalPages is the last zero-based page. With 20 results and 10 per page,
					// floor(1.9) = 1, and the label shows "of 2".
					totalPages = Mathf.FloorToInt( ( float )( searchCount - 1 ) / StepNetDataManager.Instance.rowsPerPage );
				}
			}
			else
			{
				if ( mode != Mode.Featured )
				{
					if ( totalCount > StepNetDataManager.Instance.rowsPerPage )
					{
						allowArrows = true;
						// Same last-page formula as above, using totalCount.
						totalPages = Mathf.FloorToInt( ( float )( totalCount - 1 ) / StepNetDataManager.Instance.rowsPerPage );
					}
				}
			}
			
			if ( allowArrows )
			{
				if ( GUI.Button( new Rect( baseRect.x + 329, baseRect.y + 405, 41, 36 ), arrowLeft ) )
				{
					// Left is ignored on the first page and right on the last, which keeps pageId
					// within 0 to totalPages.
					if ( pageId > 0 )
						ChangePage( -1 );
				}
							
				// Shown one-based: pageId 0 with totalPages 1 reads "Page 1 of 2".
				GUI.Label( new Rect( baseRect.x + 367, baseRect.y + 404, 255, 37 ), "Page " + ( pageId + 1 ) + " of " + ( totalPages + 1 ), guiSkin.GetStyle( "centeredLabel" ) );
				
				if ( GUI.Button( new Rect( baseRect.x + 622, baseRect.y + 405, 41, 36 ), arrowRight ) )
				{
					if ( pageId < totalPages )
						ChangePage( 1 );
				}
			}			
		}
        #endregion
        #region Search
        else if ( mode == Mode.Search )
		{
			// Capped at 50 characters and, unlike the song name, not filtered.
			searchString = GUI.TextField( new Rect( baseRect.x + 271, baseRect.y + 102, 417, 53 ), searchString, 50 );
			
			if ( GUI.Button( new Rect( baseRect.x + 271, baseRect.y + 175, 186, 53 ), "By Author", guiSkin.GetStyle( "stepNetNavButton" ) ) )				
			{
				// pageId is 0 here because entering Search reset it, and true also requests a
				// fresh searchCount. The switch that follows resets rows and pageId.
				StepNetDataManager.Instance.SearchAuthor( true, searchString, pageId );
				SwitchMode( Mode.SearchResults );
			}
			
			
			if ( GUI.Button( new Rect( baseRect.x + 502, baseRect.y + 175, 186, 53 ), "By Song Name", guiSkin.GetStyle( "stepNetNavButton" ) ) )				
			{
				StepNetDataManager.Instance.SearchSongName( true, searchString, pageId );
				SwitchMode( Mode.SearchResults );
			}
			
		}
        #endregion
        #region delete
        else if ( mode == Mode.DeleteConfirm )
		{
			// songToDelete was set by the DELETE button in Manage before this mode was entered.
			GUI.Label( new Rect( baseRect.x + 261, baseRect.y + 102, 417, 53 ), "Are you sure you want to remove your song " + songToDelete.songName + " from Step/Net?", guiSkin.GetStyle( "centeredLabel" ) );
			
			if ( GUI.Button( new Rect( baseRect.x + 261, baseRect.y + 175, 186, 53 ), "NO", guiSkin.GetStyle( "stepNetNavButton" ) ) )				
			{
				SwitchMode( Mode.Manage );
			}
			
			if ( GUI.Button( new Rect( baseRect.x + 492, baseRect.y + 175, 186, 53 ), "YES", guiSkin.GetStyle( "stepNetNavButton" ) ) )				
			{
                // The mode stays DeleteConfirm until OnDeletedSong switches to Manage or shows an
                // error.
                StepNetDataManager.Instance.DeleteSong( songToDelete.id, UserManager.Instance.userId, UserManager.Instance.userName, songToDelete.songName );
			}
		}
        #endregion
    }
	
	/// <summary>
	/// Moves pageId by direction, clears rows and refetches that page for the current mode; in
	/// other modes only pageId changes. SearchResults reuses the stored search through
	/// NewSearchPage without recounting.
	/// </summary>
	private void ChangePage( int direction )
	{
		pageId += direction;
		
		rows = new StepNetSong[ 0 ];
		
		switch ( mode )
		{
			case Mode.Latest:
				StepNetDataManager.Instance.GetLatestSongs( pageId );
				break;
			case Mode.SearchResults:
				StepNetDataManager.Instance.NewSearchPage( pageId );
				break;
			case Mode.HighestRated:
				StepNetDataManager.Instance.GetHighestRatedSongs( pageId );
				break;
		}
	}
	
	/// <summary>
	/// Switches first, then stores the message. If already in Error mode, the switch is skipped but
	/// the new message still replaces the old one.
	/// </summary>
	public void DisplayError( string errorMsg )
	{
		SwitchMode( Mode.Error );
		
		error = errorMsg;
	}
	
	
}
