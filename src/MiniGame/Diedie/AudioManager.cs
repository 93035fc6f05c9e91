/*
 * Plays this mini-game's sound effects as one-shot clips and starts or stops a background track on
 * this object's own AudioSource. Other scripts reach it through a static instance.
 */
using UnityEngine;

namespace MiniGame.Diedie
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one that callers reach.
        /// </summary>
        public static AudioManager Ins;
        public AudioClip pick;
        public AudioClip inp;
        public AudioClip fail;

        private AudioSource _audioSource;

        private void Awake()
        {
            Ins = this;
            _audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// PlayClipAtPoint spawns a temporary source at the world origin, so an effect never
        /// interrupts the background track on _audioSource.
        /// </summary>
        public void PlayPick()
        {
            AudioSource.PlayClipAtPoint(pick, Vector3.zero);
        }

        public void PlayInp()
        {
            AudioSource.PlayClipAtPoint(inp, Vector3.zero);
        }

        public void PlayFail()
        {
            AudioSource.PlayClipAtPoint(fail, Vector3.zero);
        }

        public void StopBgm()
        {
            _audioSource.Stop();
        }

        public void PlayBgm()
        {
            _audioSource.Play();
        }
    }
}
