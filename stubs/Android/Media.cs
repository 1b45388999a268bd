// Stand-in for Android's media players (the phone's OS; a plain stand-in): they keep their state
// (playing, paused, volume, looping, released) and play nothing; a released player refuses to start, pause or stop.
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;

namespace Android.Media
{
    /// <summary>
    /// SoundPool.Play ignores its volumes. This player keeps only the left volume given here, while
    /// Android sets each channel on its own.
    /// </summary>
    public class MediaPlayer
    {
        internal readonly string Sound;
        internal bool Playing;
        internal bool Released;
        internal float Volume = 1;

        MediaPlayer(string sound)
        {
            Sound = sound;
        }

        public bool Looping { get; set; }

        // A raw resource, or null when the id names none.
        public static MediaPlayer Create(Context context, int resId)
        {
            var sound = Resources.NameOf("Raw", resId);
            return sound == null ? null : new MediaPlayer(sound);
        }

        public void Start() => Playing = InUse(true);
        public void Pause() => Playing = InUse(false);
        public void Stop() => Playing = InUse(false);

        // As on Android, where a released player throws IllegalStateException.
        bool InUse(bool playing) => Released ? throw new System.InvalidOperationException("MediaPlayer used after Release()") : playing;

        public void Release()
        {
            Playing = false;
            Released = true;
        }

        public void SetVolume(float leftVolume, float rightVolume) => Volume = leftVolume;
    }

    public class SoundPool
    {
        internal readonly List<string> Sounds = new List<string>();
        internal readonly List<int> Paused = new List<int>();
        internal int Streams;
        internal bool Released;

        // A sound id from 1, or 0 when the id names no raw resource.
        public int Load(Context context, int resId, int priority)
        {
            var sound = Resources.NameOf("Raw", resId);
            if (sound == null)
            {
                return 0;
            }
            Sounds.Add(sound);
            return Sounds.Count;
        }

        // A stream id from 1, or 0 when the sound can't be played.
        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            return Released || soundID < 1 || soundID > Sounds.Count ? 0 : ++Streams;
        }

        public void Pause(int streamID) => Paused.Add(streamID);

        public void Release() => Released = true;

        public class Builder
        {
            /// <summary>
            /// The stream limit is ignored here, whereas Android's pool caps its streams at this
            /// number.
            /// </summary>
            public Builder SetMaxStreams(int maxStreams) => this;

            public SoundPool Build() => new SoundPool();
        }
    }
}
