/*
 * Removes a fallen piece once its height drops below minY, lowering the placed count and costing
 * one life.
 */
using UnityEngine;

namespace MiniGame.Diedie
{
    public class DestroyCheck : MonoBehaviour
    {
        [SerializeField]
        private float minY = -2;

        void Update()
        {
            if (transform.position.y < minY)
            {
                GameController.Ins.Number--;
                GameController.Ins.SubHp();
                Destroy(gameObject);
            }
        }
    }
}
