using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// Plays the game's sound effects once each, and the ticking clock as a loop on its own source.
    /// The clips are set in the scene.
    /// </summary>
    public class PhoenixSound : Singleton<PhoenixSound>
    {
        public AudioClip CoinSound;
        public AudioClip TickingClockSound;
        public AudioClip ButtonClickClip;
        public AudioClip CoinCollectClip;
        public AudioClip SwipeClip;

        /// <summary>
        /// Volume of both sources while SetMixer(true) is in force (paused or reviving).
        /// </summary>
        private const float PausedVolume = 0.3f;

        private AudioSource effectSource;
        private AudioSource clockSource;

        void Awake()
        {
            effectSource = gameObject.AddComponent<AudioSource>();
            clockSource = gameObject.AddComponent<AudioSource>();
            clockSource.loop = true;
        }

        public void ButtonClickSound()
        {
            PlaySound(ButtonClickClip);
        }

        public void CoinCollectsound()
        {
            PlaySound(CoinCollectClip);
        }

        public void Swipesound()
        {
            PlaySound(SwipeClip);
        }

        public void PlaySound(AudioClip clip)
        {
            effectSource.PlayOneShot(clip);
        }

        /// <summary>
        /// Starts the clip as a loop when play is true, and stops the loop when it is false.
        /// </summary>
        public void PlayClockSound(AudioClip clip, bool play)
        {
            if (play)
            {
                clockSource.clip = clip;
                clockSource.Play();
            }
            else
            {
                clockSource.Stop();
            }
        }

        /// <summary>
        /// True lowers this object's sources while paused or reviving; false restores full volume.
        /// </summary>
        public void SetMixer(bool paused)
        {
            float volume = paused ? PausedVolume : 1f;
            effectSource.volume = volume;
            clockSource.volume = volume;
        }

        /// <summary>
        /// Master volume of the whole game: 0 mutes it (during a video ad), 1 restores it.
        /// </summary>
        public void SetVolume(float volume)
        {
            AudioListener.volume = volume;
        }
    }
}
