// Stand-in for Unity's video player: it shows nothing, and plays its clip for the clip's length in game time.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip,
        Url
    }

    public enum VideoAudioOutputMode
    {
        None,
        AudioSource,
        Direct,
        APIOnly
    }

    public class VideoClip : Object
    {
        public double length { get; private set; }

        public VideoClip(double length)
        {
            this.length = length;
        }
    }

    /// <summary>Prepare readies a set clip; Play runs it from Time.time until its length has passed or Stop.</summary>
    public class VideoPlayer : Behaviour
    {
        public VideoSource source;
        public VideoAudioOutputMode audioOutputMode;
        public float targetCameraAlpha = 1f;
        [SerializeField] private VideoClip videoClip;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float startTime;

        public VideoClip clip
        {
            get { return videoClip; }
            set
            {
                videoClip = value;
                playing = false;
                isPrepared = false;
            }
        }

        [field: System.NonSerialized] public bool isPrepared { get; private set; }

        public bool isPlaying
        {
            get { return playing && time < videoClip.length; }
        }

        public double time
        {
            get { return playing ? System.Math.Min(Time.time - startTime, videoClip.length) : 0d; }
        }

        /// <summary>
        /// Prepare completes at once here whenever a clip is set, unlike Unity, where preparation
        /// runs asynchronously and isPrepared turns true only later.
        /// </summary>
        public void Prepare()
        {
            isPrepared = videoClip != null;
        }

        public void Play()
        {
            Prepare();
            if (isPrepared)
            {
                playing = true;
                startTime = Time.time;
            }
        }

        public void Stop()
        {
            playing = false;
            isPrepared = false;
        }

        /// <summary>
        /// This does nothing in the stub, whereas Unity turns the given audio track on or off.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }
    }
}
