/*
 * Plays a looping music clip chosen at random from Resources. It picks menu tracks while the main
 * menu is active and songs otherwise, and picks again whenever a level finishes loading. Update
 * starts the clip once it is ready, honours the static mute flag and eases the volume toward
 * musicVolume times defaultVolume.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

    public static bool muteMusic = false;
    
    public MusicData[] menuMusic;
    public MusicData[] songs;

    private MusicData activeTrack;
    private WWW www;

    public float defaultVolume = 0.3f;
    private float musicVolume;

    private float changeVolumeSpeed = 1;

	void Start () {
        SetMusic("menu_01");
        Global.LevelLoader.OnLoadComplete += SetMusic;
    }

    void OnDestroy() {
        if(www != null)
        {
            www.Dispose();
            www = null;
        }
        Global.LevelLoader.OnLoadComplete -= SetMusic;
    }

    void Update() {

        if (muteMusic) {
            if (audio.isPlaying) {
                audio.Pause();
            }
            return;
        }
        else {
            if (!audio.isPlaying && audio.clip != null && audio.clip.isReadyToPlay) {
                audio.loop = true;
                audio.Play();
                musicVolume = 1;
                changeVolumeSpeed = 1;
            }
        }

        float toValue = musicVolume * defaultVolume;
        // Lerp by deltaTime times speed closes a fixed fraction of the remaining gap each frame,
        // e.g. about 1.7% at speed 1 and 60 fps.
        if (audio.isPlaying && audio.volume != toValue && !Mathf.Approximately(audio.volume, toValue))
        {
            audio.volume = Mathf.Lerp(audio.volume, toValue,
                Time.deltaTime * changeVolumeSpeed);
        }
    }

    public void SetMusicVolume(float volume, float speed) {
        if (!audio.isPlaying)
        { return; }

        musicVolume = volume;
        changeVolumeSpeed = speed;
        enabled = true;
    }

    private void ChooseTrack() {
        activeTrack = Global.IsMainMenuActive ? GetRandomTrack( menuMusic) : GetRandomTrack(songs);
    }

    /// <summary>
    /// The scene name is not used. Stopping the audio here lets Update start the new clip once it
    /// is ready.
    /// </summary>
    private void SetMusic(string sceneName) {
        audio.Stop();

        ChooseTrack();

        // Cuts the last four characters of filename, because Resources.Load takes paths without an
        // extension.
        audio.clip = (AudioClip)Resources.Load("music/" + activeTrack.filename.Remove(activeTrack.filename.Length - 4));

        changeVolumeSpeed = 1;
        musicVolume = 1;
    }

    private MusicData GetRandomTrack(MusicData[] data) {
        // The integer Random.Range excludes its upper bound, so every index falls inside the
        // array.
        int rnd = Random.Range(0, data.Length);
        return data[rnd];
    }
}
