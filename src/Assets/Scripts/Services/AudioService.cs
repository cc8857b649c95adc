/*
 * Plays music and sound effects on AudioSource components added to its own GameObject. One looping
 * music source is made in Awake, and one source per Sfx value is created on first use. Volume and
 * mute come from the player's settings through PlayerController; they are applied to new sources
 * and reapplied to all sources by UpdateSoundEffects. Looping effects are kept in a list so they
 * can be paused, resumed and stopped together. The _fadeId counter lets a newer fade or music
 * change cancel a running fade coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class AudioService : IoView, IAudioService
    {
        private const string MenuMusic = "MenuMusic";
        private const string InGameMusic = "InGameMusic";

        public float FadeTime = 1f;

        private readonly Dictionary<Sfx, AudioSource> _sources = new Dictionary<Sfx, AudioSource>();
        private readonly List<Sfx> _loops = new List<Sfx>();
        private AudioSource _music;
        private string _musicName;
        /// <summary>
        /// Bumped by every fade and every music change; a fade coroutine acts only while its id
        /// still matches.
        /// </summary>
        private int _fadeId;

        /// <summary>
        /// Looked up on each access, so Start and any sound call need the PlayerController service
        /// to be available.
        /// </summary>
        private PlayerInformation Player
        {
            get { return GetService<PlayerController>().Player; }
        }

        protected override void Awake()
        {
            base.Awake();
            _music = gameObject.AddComponent<AudioSource>();
            _music.loop = true;
        }

        protected override void Start()
        {
            base.Start();
            UpdateSoundEffects();
            PlayMenuMusic();
        }

        public void PlaySfx(Sfx sfx, bool randomPitch = true)
        {
            if (sfx == Sfx.None)
            {
                return;
            }

            var source = GetSource(sfx);
            // A random pitch between 0.9 and 1.1 varies repeated sounds; because each Sfx has one
            // source, replaying it restarts the sound.
            source.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;
            source.Play();
        }

        public void StartLoop(Sfx sfx)
        {
            var source = GetSource(sfx);
            source.loop = true;
            // The guard keeps each Sfx in the list once, so the pause, resume and stop methods
            // treat it as a single entry.
            if (!_loops.Contains(sfx))
            {
                _loops.Add(sfx);
            }

            if (!source.isPlaying)
            {
                source.Play();
            }
        }

        public void StopLoop(Sfx sfx)
        {
            // Only effects started through StartLoop are stopped; a one-shot Sfx is left alone.
            if (_loops.Remove(sfx))
            {
                _sources[sfx].loop = false;
                _sources[sfx].Stop();
            }
        }

        public void PauseLoops()
        {
            foreach (var sfx in _loops)
            {
                _sources[sfx].Pause();
            }
        }

        public void ResumeLoops()
        {
            foreach (var sfx in _loops)
            {
                _sources[sfx].UnPause();
            }
        }

        public void PlayMenuMusic()
        {
            // Switching to menu music stops every active loop and forgets all of them.
            foreach (var sfx in _loops)
            {
                _sources[sfx].loop = false;
                _sources[sfx].Stop();
            }

            _loops.Clear();
            PlayMusic(MenuMusic);
        }

        public void PlayInGameMusic()
        {
            PlayMusic(InGameMusic);
        }

        public void FadeMusic()
        {
            // The pre-increment gives this fade a new id, which also cancels any earlier fade.
            StartCoroutine(Fade(++_fadeId));
        }

        public void UpdateSoundEffects()
        {
            var player = Player;
            Apply(_music, player.BackgroundMusic);
            foreach (var source in _sources.Values)
            {
                Apply(source, player.Sfx);
            }
        }

        private void PlayMusic(string name)
        {
            // Cancels any running fade, and the volume is reset from settings because a fade may
            // have lowered it. The same track, if already playing, continues without restarting.
            _fadeId++;
            Apply(_music, Player.BackgroundMusic);
            if (_music.isPlaying && _musicName == name)
            {
                return;
            }

            _musicName = name;
            _music.clip = Resources.Load<AudioClip>("Audio/" + name);
            _music.Play();
        }

        private IEnumerator Fade(int id)
        {
            var start = _music.volume;
            var begin = Time.unscaledTime;
            while (id == _fadeId && Time.unscaledTime - begin < FadeTime)
            {
                // Linear fade from the starting volume: with FadeTime 1 and 0.25 s elapsed, the
                // volume is 75% of the start. Unscaled time keeps the fade running while timeScale
                // is 0.
                _music.volume = start * (1 - (Time.unscaledTime - begin) / FadeTime);
                yield return null;
            }

            // Stops only if no newer fade or music change took over; the volume stays lowered
            // until the next PlayMusic.
            if (id == _fadeId)
            {
                _music.Stop();
            }
        }

        private AudioSource GetSource(Sfx sfx)
        {
            AudioSource source;
            if (!_sources.TryGetValue(sfx, out source))
            {
                source = gameObject.AddComponent<AudioSource>();
                source.clip = Resources.Load<AudioClip>("Audio/" + sfx);
                // A new source gets the current sfx settings so it matches sources that have
                // already been updated.
                Apply(source, Player.Sfx);
                _sources.Add(sfx, source);
            }

            return source;
        }

        private static void Apply(AudioSource source, AudioVolume volume)
        {
            source.volume = volume.Volume;
            // An inactive setting mutes the source without changing its stored volume.
            source.mute = !volume.IsActive;
        }
    }
}
