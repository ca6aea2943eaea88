/*
 * Shows note names or custom text on an array of text markers and can recolour them all at once,
 * with the last instance to run Awake reachable through a static property that is cleared on quit.
 * SetMarkers() reads SoundLoader's current note indexes, so it needs SoundLoader to exist and to
 * return at least as many indexes as there are markers.
 */
using UnityEngine;

public class MarkersManager : MonoBehaviour
{

    static MarkersManager instance;
    public static MarkersManager Instance
    {
        get
        {
            return instance;
        }
    }

    public TextMesh[] markers;

    // Use this for initialization
    public void Awake()
    {
        instance = this;
    }

    public void OnApplicationQuit()
    {
        instance = null;
    }

    public void SetMarkerColors(Color color)
    {
        foreach (TextMesh tm in markers)
        {
            tm.renderer.material.color = color;
        }
    }

    public void SetMarkers()
    {
        // The names start at F, so each index is taken modulo 12. For example, index 7 gives "C"
        // and index 14 gives 14 % 12 = 2, which is "G".
        string[] notes = new string[12] { "F", "F#", "G", "G#", "A", "A#", "B", "C", "C#", "D", "D#", "E" };
        int[] current = SoundLoader.Instance.GetCurrentSoundIndexes();
        for (int i = 0; i < markers.Length; i++)
        {
            //create text using index from sound loader, and note names from note array
            markers[i].text = notes[current[i] % 12];
        }
    }

    public void SetMarkers(string[] markerTexts)
    {
        // If the counts differ, it only logs a warning and no marker text changes.
        if (markerTexts.Length != markers.Length)
        {
            Debug.LogWarning("Can't set marker texts, wrong number of strings");
            return;
        }
        for (int i = 0; i < markers.Length; i++)
        {
            markers[i].text = markerTexts[i];
        }
    }
}
