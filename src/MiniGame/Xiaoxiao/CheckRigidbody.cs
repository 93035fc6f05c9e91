using UnityEngine;

namespace MiniGame.Xiaoxiao
{
    /// <summary>
    /// Turns a resting body kinematic once physics reports it asleep, so it stops being simulated.
    /// </summary>
    public class CheckRigidbody : MonoBehaviour
    {
        private Rigidbody rigidbody;

        void Awake()
        {
            rigidbody = GetComponent<Rigidbody>();
        }

        private void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void FixedUpdate()
        {
            // GameCtrl turns it back to non-kinematic at each pick, so it falls again if its
            // support was picked.
            if (rigidbody.IsSleeping())
            {
                rigidbody.isKinematic = true;
            }
        }
    }
}
