// Stand-in for Unity's UnityEngine.Video.VideoPlayer: a holder of its fields; it never plays, so loopPointReached is never raised.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;
        public event EventHandler started;

        public bool isPlaying => false;
        public bool isLooping { get; set; }
        public string url { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }
    }
}
