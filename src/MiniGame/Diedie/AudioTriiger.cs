/*
 * Plays the landing sound each time this object's collider hits anything.
 */
using UnityEngine;

namespace MiniGame.Diedie
{
    public class AudioTriiger : MonoBehaviour
    {
        private void OnCollisionEnter(Collision other)
        {
            AudioManager.Ins.PlayInp();
        }
    }
}
