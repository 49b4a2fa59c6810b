// Stand-in for UMP.UniversalMediaPlayer (Universal Media Player, a paid LibVLC-based asset): a plain
// player component with the members VideoStreaming.cs uses. Nothing decodes or renders video here,
// so opening a path ends in the encountered-error event, as the real player reports a stream it
// cannot open; IsPlaying and IsReady stay false, and callers fall back to their snapshots.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UMP
{
    public class UniversalMediaPlayer : MonoBehaviour
    {
        public string Path { get; set; }
        public bool Mute { get; set; }
        public GameObject[] RenderingObjects { get; set; }
        public bool IsPlaying { get { return false; } }
        public bool IsReady { get { return false; } }

        readonly List<Action> _encounteredError = new List<Action>();

        // With nothing to decode, time, prepared, end-reached and buffering never happen.
        public void AddTimeChangedEvent(Action<long> listener) { }
        public void AddPreparedEvent(Action<int, int> listener) { }
        public void AddEndReachedEvent(Action listener) { }
        public void AddBufferingEvent(Action<float> listener) { }
        public void AddEncounteredErrorEvent(Action listener) { _encounteredError.Add(listener); }

        public void Prepare() { OpenFailed(); }
        public void Play() { OpenFailed(); }
        public void Stop() { }

        /// <summary>Drops the listeners; the player is not used again after this.</summary>
        public void Release() { _encounteredError.Clear(); }

        void OpenFailed()
        {
            Debug.Log("UniversalMediaPlayer: no video decoder on this host, cannot open " + Path);
            foreach (Action listener in _encounteredError.ToArray())
                listener();
        }
    }
}
