using UnityEngine;

namespace MiniGame.Diedie
{
    /// <summary>
    /// This has no behaviour.
    /// </summary>
    public class HomeUI : MonoBehaviour
    {
        void Awake()
        {
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
