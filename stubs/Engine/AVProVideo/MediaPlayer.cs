// Stand-in for the AVPro Video plug-in (RenderHeads.Media.AVProVideo): MediaPlayer opens a video file, plays it for StandIn.Ads.VideoSeconds of simulated time and closes; DisplayIMGUI is its OnGUI display (nothing is drawn).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None,
        LoadFailed
    }

    public class MediaPlayerEvent
    {
        public enum EventType
        {
            ReadyToPlay,
            Started,
            FinishedPlaying,
            Closing,
            Error
        }

        private readonly List<UnityAction<MediaPlayer, EventType, ErrorCode>> listeners = new List<UnityAction<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(UnityAction<MediaPlayer, EventType, ErrorCode> call) => listeners.Add(call);

        public void Invoke(MediaPlayer player, EventType type, ErrorCode error)
        {
            foreach (var call in listeners.ToArray()) call(player, type, error);
        }
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            AbsolutePathOrURL,
            RelativeToPersistentDataFolder
        }

        private readonly MediaPlayerEvent events = new MediaPlayerEvent();
        private Coroutine playing;

        public MediaPlayerEvent Events => events;

        public bool IsOpen { get; private set; }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            if (location == FileLocation.RelativeToPersistentDataFolder) path = Path.Combine(Application.persistentDataPath, path);
            // The stub checks only that the file exists and never reads or decodes it, unlike the
            // real player, which decodes the video.
            if (!File.Exists(path))
            {
                events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                return false;
            }
            IsOpen = true;
            events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
            if (autoPlay) playing = StartCoroutine(Play());
            return true;
        }

        private IEnumerator Play()
        {
            events.Invoke(this, MediaPlayerEvent.EventType.Started, ErrorCode.None);
            yield return new WaitForSecondsRealtime(Ads.VideoSeconds);
            playing = null;
            events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
        }

        public void CloseVideo()
        {
            if (!IsOpen) return;
            if (playing != null) StopCoroutine(playing);
            playing = null;
            IsOpen = false;
            events.Invoke(this, MediaPlayerEvent.EventType.Closing, ErrorCode.None);
        }
    }

    public class DisplayIMGUI : MonoBehaviour
    {
        public MediaPlayer _mediaPlayer;
        public int _depth;

        protected Rect GetRect() => new Rect(0, 0, Screen.width, Screen.height);

        public void OnGUI()
        {
        }
    }
}
