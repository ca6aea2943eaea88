using UnityEngine;

public class Page 
{
	//3 arrays of bools (one for each channel) 16 wide and 16 high.  Defines whether instruments are on or off
	public bool[,] ins1Notes;
	public bool[,] ins2Notes;
	public bool[,] percNotes;
}
