/*
 * Names this game's sound effects and plays them by name, along with a background track on this
 * object's AudioSource. Awake indexes the clips by their asset names, so each name in AudioDefine
 * must match a clip's asset name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Xiaoxiao
{
    /// <summary>
    /// 游戏中所有声音
    /// </summary>
    public class AudioDefine
    {
        public const string Pick = "pick";
        public const string Pass = "pass";
        public const string Clear = "clear";
    }

    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one callers reach.
        /// </summary>
        public static AudioManager Ins;

        public AudioSource _bg;
        public AudioClip[] _Clips;

        void Awake()
        {
            Ins = this;
            if (_Clips != null)
            {
                foreach (var clip in _Clips)
                {
                    // Dictionary.Add throws on a duplicate key. Two clips with the same name
                    // therefore stop Awake at this point, before _bg is assigned.
                    _audioClips.Add(clip.name, clip);
                }
            }

            _bg = GetComponent<AudioSource>();
        }

        Dictionary<string, AudioClip> _audioClips = new Dictionary<string, AudioClip>();

        /// <summary>
        /// An unknown name is ignored without any message. A known clip plays as a one-shot at the
        /// origin.
        /// </summary>
        public void Play(string name)
        {
            AudioClip clip;
            if (_audioClips.TryGetValue(name, out clip))
            {
                AudioSource.PlayClipAtPoint(clip, Vector3.zero);
            }
        }

        public void PlayBgm()
        {
            // A track that is already playing is left alone, so calling this at every level start
            // does not restart the music.
            if (_bg.isPlaying)
            {
                return;
            }

            _bg.Play();
        }

        public void PauseBgm()
        {
            _bg.Pause();
        }

        public void StopBgm()
        {
            _bg.Stop();
        }
    }
}
