using UnityEngine;

/// <summary>
/// A small picture of the notes of each local save slot: a pixel for each step of every page
/// and row, in the colour of the channel playing it.
/// </summary>
public class SongThumbnails : MonoBehaviour
{
	private static SongThumbnails instance;

	Texture2D[] thumbs=new Texture2D[18];

	public static SongThumbnails Instance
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
		MakeThumbnails();
	}

	public void MakeThumbnails()
	{
		Color[] colors=AudioPlayback.Instance.channelColors;
		for(int i=0;i<thumbs.Length;i++)
		{
			if(!PlayerPrefs.HasKey("song"+i))
			{
				continue;
			}
			Page[] pages=AudioPlayback.ReadPages(PlayerPrefs.GetString("song"+i));
			Texture2D thumb=new Texture2D(16*pages.Length,16);
			for(int p=0;p<pages.Length;p++)
			{
				for(int step=0;step<16;step++)
				{
					for(int row=0;row<16;row++)
					{
						Color color=Color.clear;
						if(pages[p].ins1Notes[step,row]) color=colors[0];
						if(pages[p].ins2Notes[step,row]) color=colors[1];
						if(pages[p].percNotes[step,row]) color=colors[2];
						thumb.SetPixel(p*16+step,row,color);
					}
				}
			}
			thumb.Apply();
			thumbs[i]=thumb;
		}
	}

	public Texture2D GetThumb(int i)
	{
		return thumbs[i];
	}
}
