/*
 * Serializable record that pairs a music file name with its artist and song title.
 */
using UnityEngine;

[System.Serializable]
public class MusicData
{    
    public string filename;
    public string artist;
    public string song;
}
