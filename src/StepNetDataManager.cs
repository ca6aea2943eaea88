/*
 * Sends named remote calls through PHPHandler.Request, each with a success callback taking an
 * ArrayList, an error callback taking a string and optional arguments, and writes the results into
 * StepNet.Instance. Paged lists send offset rowsPerPage * pageId and count rowsPerPage. Searches
 * remember the last string and type so NewSearchPage can fetch later pages. The IDs of songs the
 * user rated are kept in a list filled at login by GetRatings and by successful ratings.
 * StepNetSong is the plain record each list row becomes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StepNetDataManager : MonoBehaviour 
{
	#region SINGLETON_PATTERN
	private static StepNetDataManager instance;

	public static StepNetDataManager Instance
	{
		get
		{
			return instance;
		}
	}
	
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
	/// Page size shared with StepNet's paging. With 10 per page, page 2 asks for offset 20, count
	/// 10.
	/// </summary>
	public int rowsPerPage;
	
	/// <summary>
	/// Kept with searchAuthor so NewSearchPage can repeat the last search for another page.
	/// </summary>
	private string currentSearchString;
	private bool searchAuthor;
	
	/// <summary>
	/// Created in Start, so it is null before that; entries are added without a duplicate check.
	/// </summary>
	private List<int> songsRated; //all songs that user rated
		
	/// <summary>
	/// Kept so OnRatings or OnRatingsError can call it.
	/// </summary>
	private UserManager.LoggedInCallback loggedInCallback;
	
	public void Start()
	{
        songsRated = new List<int>();
	}
	
	#region Delete
    public void DeleteSong(int songId, string userId, string userName, string songName )
	{
        // On success OnDeletedSong updates the count and the list; any request error goes to
        // StepNet's error screen.
        PHPHandler.Instance.Request("StepSequencer.deleteSong", OnDeletedSong, OnStepNetError, new object[] { songId, userId, userName, songName });
	}	
	#endregion

    #region Rate

    private void OnStepNetError( string message )
    {
        StepNet.Instance.DisplayError(message);
    }
	
	public void RateSong( int songId, string userId, int direction )
	{
		// The server receives userId, songId, direction, an order that differs from this method's
		// parameters.
		PHPHandler.Instance.Request( "StepSequencer.rateSong", OnSongRated, OnStepNetError, new object[] { userId, songId, direction } );
	}

	private void OnSongRated(ArrayList data)
	{
		// The first element is compared case-insensitively with "false" to detect a rejected
		// rating.
		if (data[0].ToString().ToLower() == "false")
			return;

        // Otherwise the first element is parsed as the rated song's id.
        songsRated.Add(int.Parse(data[0].ToString()));
	}
	
	private void OnDeletedSong( ArrayList data )
	{
		// On "true" the shared count drops by one and switching to Manage reloads the user's list.
		if ( data[ 0 ].ToString().ToLower() == "true" )
        {
            StepNet.Instance.totalCount -- ;
			StepNet.Instance.SwitchMode( StepNet.Mode.Manage );
        }
        else
        {
            StepNet.Instance.DisplayError("Could not delete file due to a server error.");
        }
	}
	#endregion

	#region Total Count
	public void GetTotalCount()
	{
		PHPHandler.Instance.Request( "StepSequencer.getTotalCount", OnTotalCount, OnStepNetError );
	}
	
	public void OnTotalCount( ArrayList data )
	{
		// The first element must be numeric text, or int.Parse throws.
		StepNet.Instance.totalCount = int.Parse( data[ 0 ].ToString() );
	}
	#endregion

	#region Featured
	public void GetFeaturedSongs()
	{
		// No paging arguments are sent for featured songs.
		PHPHandler.Instance.Request( "StepSequencer.getFeaturedSongs", OnSongList, OnStepNetError);
	}

	#endregion

	#region Highest

	public void GetHighestRatedSongs( int pageId )
	{
		// Same offset and count scheme as the other paged lists.
		PHPHandler.Instance.Request( "StepSequencer.getHighestRated", OnSongList, OnStepNetError, new object[] { rowsPerPage * pageId, rowsPerPage }  );
	}
	#endregion

	#region Latest
	public void GetLatestSongs( int pageId )
	{
		PHPHandler.Instance.Request( "StepSequencer.getLatestSongs", OnSongList, OnStepNetError, new object[] { rowsPerPage * pageId, rowsPerPage } );
	}
	#endregion
	
	#region Search
	public void SearchAuthor( bool setCount, string searchString, int pageId )
	{
		currentSearchString = searchString;
		
		searchAuthor = true;
		
		if ( setCount )
			PHPHandler.Instance.Request( "StepSequencer.searchCount", OnSearchCount, OnStepNetError, new object[] { searchString, 1 } );
		
		PHPHandler.Instance.Request( "StepSequencer.searchAuthor", OnSongList, OnStepNetError, new object[] { searchString, rowsPerPage * pageId, rowsPerPage } );
	}
	
	public void SearchSongName( bool setCount, string searchString, int pageId )
	{
		currentSearchString = searchString;
		
		searchAuthor = false;
		
		if ( setCount )
			PHPHandler.Instance.Request( "StepSequencer.searchCount", OnSearchCount, OnStepNetError, new object[] { searchString, 0 } );
		
		PHPHandler.Instance.Request( "StepSequencer.searchSongName", OnSongList, OnStepNetError, new object[] { searchString, rowsPerPage * pageId, rowsPerPage } );
	}
	
	private void OnSearchCount( ArrayList data )
	{
		StepNet.Instance.searchCount = int.Parse( data[ 0 ].ToString() );
	}
	#endregion
	
	#region Song list
    private void OnSongList( ArrayList data )
	{
		// A null first element marks an empty result; rows becomes null so StepNet shows its "no
		// songs" text.
		if ( data[0] == null )
		{
			StepNet.Instance.rows = null;
			
			return;
		}
		
		StepNetSong[] songs = new StepNetSong[ data.Count ];
		
		for ( int i = 0; i < data.Count; ++i )
		{
			// Each element is a Hashtable keyed by the server's column names.
			Hashtable hash = ( Hashtable )data[ i ];
			
			songs[ i ] = new StepNetSong();
			
			songs[ i ].author = hash[ "author" ].ToString();		
			songs[ i ].authorId = hash[ "author_id" ].ToString();
			songs[ i ].data= hash[ "data" ].ToString();
			songs[ i ].id = int.Parse( hash[ "id" ].ToString() );
			songs[ i ].rating = int.Parse( hash[ "rating" ].ToString() );
			songs[ i ].songName = hash[ "name" ].ToString();
			
			string timestamp = hash[ "timestamp" ].ToString();
			
			// Drops the last three characters, e.g. "12:30:45" becomes "12:30".
			songs[ i ].timestamp =  timestamp.Substring( 0, timestamp.Length - 3 );
			
            songs[ i ].client = int.Parse( hash[ "client" ].ToString() );
		}
		
		// Assigned only after every row parses, so a row that fails int.Parse throws and leaves
		// the previous rows in place.
		StepNet.Instance.rows = songs;
	}
	
	
	public void NewSearchPage( int pageId )
	{
		if ( searchAuthor )
			SearchAuthor( false, currentSearchString, pageId );
		else
			SearchSongName( false, currentSearchString, pageId );
		
	}
	#endregion

	#region Manage Songs
	public void GetMySongs( string userId )
	{
		PHPHandler.Instance.Request( "StepSequencer.getUserSongs", OnSongList, OnStepNetError, new object[] { userId } );
	}
	
	public void SaveNewSong( string songName, string userName, string userId, int clientId = 0 )
	{
		// The current song is serialised by AudioPlayback.SaveData when the request is made;
		// clientId defaults to 0.
		PHPHandler.Instance.Request( "StepSequencer.newSongWithClient", OnSongSaved, OnStepNetError ,new object[] { songName, userName, userId, AudioPlayback.Instance.SaveData(), clientId } );
	}
	
	private void OnSongSaved( ArrayList data )
	{
		// "false" means the upload failed; any other reply counts as success.
		if ( data[ 0 ].ToString().ToLower() == "false" )
        {
            StepNet.Instance.DisplayError("There was a problem uploading your song. Please try again in a moment.");
        }
		else
		{
            StepNet.Instance.totalCount ++;
            // Switching from Save to Manage refetches the user's songs, so the new one appears.
            StepNet.Instance.SwitchMode( StepNet.Mode.Manage );
		}
	}
	#endregion
		
	#region RATINGS	
	public void GetRatings( string userId, UserManager.LoggedInCallback callback )
	{
        // Stored so OnRatings or OnRatingsError can call it once the request ends.
        loggedInCallback = callback;

        PHPHandler.Instance.Request("StepSequencer.getUserRatings", OnRatings, OnRatingsError, new object[] { userId});
	}

	private void OnRatingsError( string message )
	{
		// Sign-in itself succeeded, so the user is logged in without the ratings and the error is shown.
		loggedInCallback();
		OnStepNetError( message );
	}

	private void OnRatings( ArrayList data )
	{
		// A null first element means the user has rated nothing.
		if (data[0] != null)
		{
			for (int i = 0; i < data.Count; ++i)
			{
				Hashtable hash = (Hashtable)data[i];

                songsRated.Add(int.Parse(hash["song_id"].ToString()));
			}
		}
		
        // Invoked after the list is filled, whether or not any ratings came back.
        loggedInCallback();
	}

    public bool HasRatedSong( int id )
    {
        // A linear search; duplicate entries do not change the result.
        return songsRated.Contains( id );
    }
	#endregion
}


/// <summary>
/// Plain record built by OnSongList. client indexes StepNet.clientIcons and timestamp arrives
/// already shortened.
/// </summary>
public class StepNetSong
{
	public int id;
	public string authorId;
	public string author;
	public string songName;
	public int rating;
	public string timestamp;
	public string data;
    public int client;
}
