/*
 * Plays a configured sequence of video clips through a VideoPlayer, routes the audio to an
 * AudioSource, and then loads sceneToLoad. Start reapplies the current frame rate and starts the
 * PlayVideo coroutine only when at least one clip is configured, so with none no scene load
 * happens. For each clip, the coroutine configures output, waits, prepares, waits until prepared,
 * plays, and then polls every frame to fade, cut short, or skip on input. clipNumPlayed is the
 * index the loop advances after each clip. Any exception in setup or playback logs a warning and
 * breaks the loop, which jumps straight to the scene load.
 */
using UnityEngine;
using UnityEngine.Video;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public AudioSource audioSource;
    public VideoAndStructure[] videosToPlay;
    public string sceneToLoad;
    public double fadeDuration;

    private int clipNumPlayed;

    [System.Serializable]
    public class VideoAndStructure
    {
        public VideoClip clip;
        public bool fadesAtEnd;
        public double secondsVideoIsCutShort;
    }

    // Use this for initialization
    void Start()
    {
        int currentFrameRate = GameManager.GetCurrentFrameRate();
        GameManager.SetNewFrameRate(currentFrameRate);
        clipNumPlayed = 0;
        if (videosToPlay != null && videosToPlay.Length > 0)
        {
            StartCoroutine(PlayVideo());
        }
    }

    IEnumerator PlayVideo()
    {
        while (clipNumPlayed < videosToPlay.Length)
        {
            bool fadesAtEnd = videosToPlay[clipNumPlayed].fadesAtEnd;
            double secondsVideoIsCutShort = videosToPlay[clipNumPlayed].secondsVideoIsCutShort;

            videoPlayer.clip = videosToPlay[clipNumPlayed].clip;

            double videoLength = videoPlayer.clip.length;
            // Example: a 10 s clip cut short by 1 s with fadeDuration 2 starts fading at 7 s.
            double startFadeMoment = videoLength - secondsVideoIsCutShort - fadeDuration;
            videoPlayer.targetCameraAlpha = 1.0F;

            try
            {
                videoPlayer.source = VideoSource.VideoClip;
                videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                videoPlayer.EnableAudioTrack(0, true);
                videoPlayer.SetTargetAudioSource(0, audioSource);
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Could not load video]\n\n" + e);
                break;
            }

            yield return new WaitForSeconds(0.25f);

            try
            {
                videoPlayer.Prepare();
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Could not load video]\n\n" + e);
                break;
            }


            yield return new WaitForSeconds(0.25f);

            while (!videoPlayer.isPrepared)
            {
                yield return null;
            }

            try
            {
                videoPlayer.Play();
                audioSource.Play();
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Could not load video]\n\n" + e);
                break;
            }

            Debug.Log("Playing Video");
            while (videoPlayer.isPlaying)
            {

                if (fadesAtEnd && videoPlayer.time > startFadeMoment)
                {
                    // Alpha falls linearly from 1 to 0 over fadeDuration and is clamped at 0. At 8
                    // s in the example above it is 1 - 1/2 = 0.5. With fadeDuration 0 the division
                    // gives infinity, so alpha drops straight to 0.
                    videoPlayer.targetCameraAlpha = Mathf.Max(0.0f, 1.0f - ((float)((videoPlayer.time - startFadeMoment) / fadeDuration)));
                }

                // Stops once playback passes length minus the cut. In the example this is at 9 s,
                // exactly where the fade reaches 0.
                if(secondsVideoIsCutShort > 0 && videoPlayer.time > videoLength - secondsVideoIsCutShort)
                {
                    videoPlayer.Stop();
                }

                // On Escape or a mouse release, Stop is called without yielding, so the while
                // condition is rechecked at once and the loop leaves this clip.
                if (Input.GetKey(KeyCode.Escape) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                {
                    videoPlayer.Stop();
                }
                else
                {
                    yield return null;
                }
            }

            try
            {
                Debug.Log("Done Playing Video");
                clipNumPlayed++;
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Could not load video]\n\n" + e);
                break;
            }
        }

        // Reached when every clip has finished or after a break on error.
        SceneManager.LoadScene(sceneToLoad, LoadSceneMode.Single);
    }
}
