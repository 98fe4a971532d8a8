/*
 * Plays background music chosen by mood, plays one-shot and positioned sound effects, and keeps
 * mixer volumes in sync with PlayerPrefs. Awake builds a mood-to-clips dictionary from the
 * inspector array, starts the initial mood and launches a polling coroutine that picks a new
 * random song whenever the music channel goes quiet. Other code steers the music by changing
 * currentMood directly, interrupting the current song, or fading out before switching. Positioned
 * effects are spawned as TemporalAudioSource prefabs routed through the SFX mixer group. Volume
 * setters write to exposed mixer parameters and save the same value to PlayerPrefs, which Start
 * reads back on launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour {

    private static readonly String MASTER_VOLUME_PREF = "MASTER_VOLUME_PREF";
    private static readonly String MUSIC_VOLUME_PREF = "MUSIC_VOLUME_PREF";
    private static readonly String SFX_VOLUME_PREF = "SFX_VOLUME_PREF";
    private static readonly String AMBIENT_VOLUME_PREF = "AMBIENT_VOLUME_PREF";


    // Other sounds
    public AudioClip[] dungeonCollapsingAudio;

    public AudioClip[] smallRockFallingAudio;

    public AudioClip[] largeRockFallingAudio;

    #region UI sounds
    public AudioSource uiDefaultAudioSource;
    public AudioSource uiDefaultButtonsHoverAudioSource;
    #endregion
    #region Focus
    public bool applicationOnFocus = true;
    public bool isPlaying = false;
    #endregion
    #region MUSIC
    public AudioSource musicChannel;


    /// <summary>
    /// Inspector-editable pairing of a mood id with its clips; Awake converts the array of these
    /// into songsByMood.
    /// </summary>
    [Serializable]
    public class SongsInMood {
        public MusicMood.Id musicMod;
        public AudioClip[] clips;
    }


    public SongsInMood[] songsInMoods;

    /// <summary>
    /// Keyed by the shared MusicMood instances that MusicMood.GetById returns, so lookups match by
    /// reference.
    /// </summary>
    public Dictionary<MusicMood, AudioClip[]> songsByMood;
    #endregion

    #region Mixed Outputs
    public AudioMixer masterMixer;
    public AudioMixerGroup SFXMixerGroup;
    #endregion

    #region SOUND FX
    public GameObject temporalAudioSourcePrefab;

    [Serializable]
    public struct StaticGameSounds {
        public AudioClip dodgeSound;
        public AudioClip pickupItem;
        public AudioClip dropItem;
    }

    public StaticGameSounds gameStaticSounds;

    public AudioSource persistentSoundFXChannel;
    public AudioSource uiSoundFXChannel;

    #endregion

    public MusicMood.Id initialMusicMoodId;

    private MusicMood currentMood;
    /// <summary>
    /// Length in seconds of the fade in FadeAndPlay, and the divisor that turns remaining fade time
    /// into a 0–1 volume.
    /// </summary>
    private readonly float fadeTime = 1f;
    /// <summary>
    /// Last clip chosen by SelectNewSong, used to avoid picking the same clip twice in a row.
    /// </summary>
    private AudioClip currentlyPlaying;

    private MusicMood previusMood;

    /// <summary>
    /// While true, the polling coroutine does not start a new song when the channel stops.
    /// </summary>
    private bool muteMusic;
    private string songPlayingTitle;


    void Awake () {

        applicationOnFocus = true;
        songsByMood = new Dictionary<MusicMood, AudioClip[]>();
        // Dictionary.Add throws if two inspector entries use the same mood id, so each mood may
        // appear only once.
        foreach (SongsInMood songInMood in songsInMoods) {
            songsByMood.Add(MusicMood.GetById(songInMood.musicMod), songInMood.clips);
        }
        // Moods without clips only log here; later, selecting one makes SelectNewSong return null.
        foreach (var mood in MusicMood.GetMoods()) {
            if (!songsByMood.ContainsKey(mood)) {
                Debug.LogError("Musicmood " + mood + " has no music asigned to it");
            }
        }

        // Looping is off so each song ends and the polling coroutine can pick the next one,
        // possibly from a changed mood.
        musicChannel.loop = false;
        muteMusic = false;
        PlayMusic(MusicMood.GetById(initialMusicMoodId));
        StartCoroutine(PlayMusicCoroutine());
    }

    void Start() {
        
        // For each of the four volumes, a missing key is seeded from the mixer's current value; an
        // existing key is applied to the mixer, and the setter saves it again.
        if (!PlayerPrefs.HasKey(MASTER_VOLUME_PREF)) {
            float masterVolume = GetMasterVolume();
            PlayerPrefs.SetFloat(MASTER_VOLUME_PREF, masterVolume);
        }else {
            SetMasterVolume(PlayerPrefs.GetFloat(MASTER_VOLUME_PREF));
        }
        if (!PlayerPrefs.HasKey(MUSIC_VOLUME_PREF)) {
            float musicVolume = GetMusicVolume();
            PlayerPrefs.SetFloat(MUSIC_VOLUME_PREF, musicVolume);
        } else {
            SetMusicVolume(PlayerPrefs.GetFloat(MUSIC_VOLUME_PREF));
        }
        if (!PlayerPrefs.HasKey(SFX_VOLUME_PREF)) {
            float SFXVolume = GetSFXVolume();
            PlayerPrefs.SetFloat(SFX_VOLUME_PREF, SFXVolume);
        } else {
            SetSFXVolume(PlayerPrefs.GetFloat(SFX_VOLUME_PREF));
        }
        if (!PlayerPrefs.HasKey(AMBIENT_VOLUME_PREF)) {
            float ambientVolume = GetAmbientVolume();
            PlayerPrefs.SetFloat(AMBIENT_VOLUME_PREF, ambientVolume);
        } else {
            SetAmbientVolume(PlayerPrefs.GetFloat(AMBIENT_VOLUME_PREF));
        }
    }

    #region MusicAPI

    public string GetSongPlaying() {
        return songPlayingTitle;
    }

    /// <summary>
    /// Remembers the old mood so ContinuePlayingPreviusSong can return to it, then starts a new
    /// song from the given mood at once.
    /// </summary>
    public void InterruptAndPlay(MusicMood musicMood) {
        previusMood = currentMood;
        musicChannel.Pause();
        PlayMusic(musicMood);
    }

    /// <summary>
    /// Runs two coroutines side by side: FadeVolume ramps the channel from 1 to 0 over fadeTime
    /// while DelayedInterruptAndPlay waits the same time and then switches songs. With fadeTime 1,
    /// volume is about 0.5 after half a second. Nothing happens if the mood is already current.
    /// </summary>
    public void FadeAndPlay(MusicMood musicMood) {
        if (currentMood != musicMood) {
            StartCoroutine(DelayedInterruptAndPlay(musicMood,fadeTime));
            StartCoroutine(FadeVolume(fadeTime));
        }
    }

    IEnumerator FadeVolume(float currentFadeTime) {
        while (currentFadeTime > 0) {
            currentFadeTime -= Time.deltaTime;
            // Volume is updated every frame, dropping by that frame's deltaTime.
            musicChannel.volume = currentFadeTime / fadeTime;
            yield return null;
        }
        // Restores full volume once the fade ends, at about the moment the delayed switch starts
        // the new song.
        musicChannel.volume = 1;
    }

    IEnumerator DelayedInterruptAndPlay(MusicMood musicMood,float fadeTime) {
        yield return new WaitForSeconds(fadeTime);
        InterruptAndPlay(musicMood);
    }

    /// <summary>
    /// Does not resume the paused clip; it picks a fresh song from the restored mood.
    /// </summary>
    public void ContinuePlayingPreviusSong() {
        currentMood = previusMood;
        musicChannel.Pause();
        PlayMusic(currentMood);
    }

    /// <summary>
    /// A null mood keeps the current one and only picks a new song. Clearing muteMusic lets the
    /// polling coroutine resume auto-advancing after StopPlaying.
    /// </summary>
    public void PlayMusic(MusicMood musicMood) {
        if(musicMood != null) {
            currentMood = musicMood;
        }

        AudioClip song = SelectNewSong(currentMood);
        PlaySong(song);
        muteMusic = false;
    }

    public void StopPlaying() {
        muteMusic = true;
        musicChannel.Stop();
    }

    /// <summary>
    /// Checks twice a second; a new song starts only when music is not muted, the channel has
    /// stopped and the application has focus. If the mood has no clips, the coroutine logs an error
    /// and ends for good, so songs no longer advance by themselves.
    /// </summary>
    IEnumerator PlayMusicCoroutine() {
        while (true) {
            while (muteMusic || musicChannel.isPlaying || !applicationOnFocus) {
                yield return new WaitForSeconds(0.5f);
            }

            AudioClip song = SelectNewSong(currentMood);
            if(song == null) {
                Debug.LogError("Could not find song for mood: " + currentMood);
                yield break;
            }
            PlaySong(song);
        }
    }

    void OnApplicationFocus(bool hasFocus) {
        applicationOnFocus = hasFocus;
    }

    /// <summary>
    /// Draws random clips until one differs from the last pick. With a single clip, that clip is
    /// accepted. The array is expected to be non-empty.
    /// </summary>
    private AudioClip SelectNewSong(MusicMood musicMood) {
        if (!songsByMood.ContainsKey(musicMood)) {
            return null;
        }

        AudioClip[] songsInMusicMood = songsByMood[musicMood];
        AudioClip song;
        do {
            song = songsInMusicMood[UnityEngine.Random.Range(0, songsInMusicMood.Length)];
        } while (song == currentlyPlaying && songsInMusicMood.Length > 1);
        currentlyPlaying = song;
        return song;
    }

    private void PlaySong(AudioClip song) {
        if (song != null) {
            // Releases the outgoing clip's loaded sample data before replacing it.
            if (musicChannel.clip != null) {
                musicChannel.clip.UnloadAudioData();
            }
            // Clip ToString gives the asset name followed by the type in parentheses; removing the
            // type leaves the name for GetSongPlaying.
            songPlayingTitle = song.ToString().Replace("(UnityEngine.AudioClip)",string.Empty);
            musicChannel.clip = song;
            musicChannel.Play();
        }
    }
    #endregion
    #region volumeManagement
    /// <summary>
    /// Mixer reads and writes use the exposed parameter names "Master", "Music", "Ambient" and
    /// "SFX"; these must exist on masterMixer.
    /// </summary>
    public float GetMasterVolume() {
        float volume;
        masterMixer.GetFloat("Master", out volume);
        return volume;
    }
    public void SetMasterVolume(float volume) {
        masterMixer.SetFloat("Master", volume);
        PlayerPrefs.SetFloat(MASTER_VOLUME_PREF, volume);
    }

    public float GetMusicVolume() {
        float volume;
        masterMixer.GetFloat("Music", out volume);
        return volume;
    }

    /// <summary>
    /// Saves the final target volume right away, while the mixer only reaches it when the coroutine
    /// finishes.
    /// </summary>
    public void ChangeMusicVolume(float change, float time) {
        StartCoroutine(ChangeMusicOverTime(change, time));
        PlayerPrefs.SetFloat(MUSIC_VOLUME_PREF, GetMusicVolume()+change);
    }

    /// <summary>
    /// Steps the volume every 0.1 s. For change -10 over time 1, intervals is 10 and each step is
    /// -1, so the mixer goes original, -1, … -9, then is set to original -10. Times under 0.05 s
    /// round to zero intervals, so the loop is skipped and the final value is applied at once.
    /// </summary>
    IEnumerator ChangeMusicOverTime(float change, float time) {
        float originalVolume = GetMusicVolume();
        int intervals = Mathf.RoundToInt(time / 0.1f);
        float diferential = change / intervals;
        for (int i = 0; i < intervals; i++) {
            masterMixer.SetFloat("Music", originalVolume + diferential*i);
            yield return new WaitForSeconds(0.1f);
        }
        masterMixer.SetFloat("Music", originalVolume + change);
    }

    public void SetMusicVolume(float volume) {
        masterMixer.SetFloat("Music", volume);
        PlayerPrefs.SetFloat(MUSIC_VOLUME_PREF, volume);
    }

    public float GetAmbientVolume() {
        float volume;
        masterMixer.GetFloat("Ambient", out volume);
        return volume;
    }

    public void SetAmbientVolume(float volume) {
        masterMixer.SetFloat("Ambient", volume);
        PlayerPrefs.SetFloat(AMBIENT_VOLUME_PREF, volume);
    }

    public float GetSFXVolume() {
        float volume;
        masterMixer.GetFloat("SFX", out volume);
        return volume;
    }

    public void SetSFXVolume(float volume) {
        masterMixer.SetFloat("SFX", volume);
        PlayerPrefs.SetFloat(SFX_VOLUME_PREF, volume);
    }

    #endregion
    // Update is called once per frame
    void Update () {	}

    /**
     Play a audio clip that is already in the list of sounds
     */
    public void PlaySFX(AudioClip audioClip) {
        // PlayOneShot lets effects overlap on the one persistent channel.
        persistentSoundFXChannel.PlayOneShot(audioClip);
    }
    public void PlayUISFX(AudioClip audioClip) {
        uiSoundFXChannel.PlayOneShot(audioClip);
    }
    public void PlaySFXAt(AudioClip audioClip, Tile location, float volume) {
        PlayRandomSFXAt(new AudioClip[] { audioClip }, location, volume);
    }

    public void PlaySFXAt(AudioClip audioClip, Tile location) {
        PlayRandomSFXAt(new AudioClip[] { audioClip }, location);
    }
    public void PlayRandomSFXAt(AudioClip[] audioClips, Tile location) {
            // Default volume for positioned effects when none is given.
            PlayRandomSFXAt(audioClips, location, 0.55f);
    }
    public void PlayRandomSFXAt(AudioClip[] audioClips, Tile location, float volume) {
        PlayRandomSFXAt(audioClips, location,volume,0);
    }

    /// <summary>
    /// Spawns a throwaway source at the tile's position and routes it to the SFX group so the SFX
    /// volume applies. The spawned object removes itself after playing. A null or empty clip array
    /// plays nothing.
    /// </summary>
    public void PlayRandomSFXAt(AudioClip[] audioClips, Tile location, float volume, float delay) {
        if (audioClips != null && audioClips.Length > 0) {
            GameObject tempObject = Instantiate(temporalAudioSourcePrefab, location.gameObject.transform.position, Quaternion.identity);
            TemporalAudioSource tempSource = tempObject.GetComponent<TemporalAudioSource>();
            tempSource.audioSource.outputAudioMixerGroup = SFXMixerGroup;
            tempSource.SetUpAndPlayOne(audioClips, volume, delay);
        }
    }

    public bool IsPlayingThisMood(MusicMood mood) {
        return mood.Equals(currentMood);
    }

    public MusicMood GetCurrentMoodPlaying() {
        return currentMood;
    }

    /// <summary>
    /// Only changes the mood; the current song keeps playing and the next pick, made when it ends,
    /// uses the new mood.
    /// </summary>
    public void ChangeNextSongMod(MusicMood mood) {
        currentMood = mood;
    }

    /// <summary>
    /// Affects only the persistent channel, not the UI channel or spawned positional sources.
    /// </summary>
    public void MuteFXChannel() {
        persistentSoundFXChannel.mute = true;
    }

    public void UnMuteFXChannel() {
        persistentSoundFXChannel.mute = false;
    }
}
