/*
 * Runs the stacking game. Clicking this object spawns a prefab that follows the pointer, and
 * releasing the button drops it under gravity and adds one to the count. DestroyCheck lowers
 * Number and calls SubHp for each piece that falls off. When hp reaches zero the game ends, the
 * best count is kept in PlayerPrefs and the game-over panel opens. Continue and replay both go
 * through a rewarded video, and RewardCallback then resumes play; a replay with pieces still
 * counted first disables dieZhi's collider and waits for Number to fall to zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MiniGame.Diedie
{
    public class GameController : MonoBehaviour
    {
        [SerializeField]
        GameObject prefab;

        [SerializeField]
        Text text;

        [SerializeField]
        Text hpText;

        [SerializeField]
        RectTransform gameOverUI;

        [SerializeField]
        GameObject[] GameOveredHides;

        private Transform curDragTransform;
        private Vector3 oriMousePoint;

        public static GameController Ins { get; private set; }
        Vector3 oriObjectPoint;

        private int number;

        /// <summary>
        /// Besides refreshing the labels, the setter starts the next round once a replay is waiting
        /// and the last counted piece has gone, that is, when Number reaches 0.
        /// </summary>
        public int Number
        {
            get => number;
            set
            {
                number = value;
                RefreshUI();
                if (_gameState == GameState.WaitClearStart && number == 0)
                {
                    StartGame();
                }
            }
        }

        [SerializeField]
        private int hp = 10;


        public Text scoreText, upScoreText;

        GameState _gameState;


        [SerializeField]
        EasyTween[] exitAnim;

        [SerializeField]
        EasyTween gameOverAnim;


        /// <summary>
        /// Ignored outside Gaming, so pieces that fall during the end screen or while the stack is
        /// cleared cost nothing. From hp 1, a single call ends the game.
        /// </summary>
        public void SubHp()
        {
            if (_gameState != GameState.Gaming)
            {
                return;
            }

            hp--;
            if (hp == 0)
            {
                OnGameOver();
            }
        }

        [SerializeField]
        GameObject dieZhi;

        void Awake()
        {
            Ins = this;
        }

        private bool IsReplay;

        // Start is called before the first frame update
        void Start()
        {
            // Subscribes so that the ad controller can return control to this game after a video.
            ToponCtrl.Ins.RewardCallback += RewardCallback;
            OnGamePlay();
        }

        void OnGamePlay()
        {
            _gameState = GameState.Gaming;
            AudioManager.Ins.PlayBgm();
            RefreshUI();
        }

        void RefreshUI()
        {
            hpText.text = $"{hp}";
            text.text = $"{number}";
        }


        public void Update()
        {
            HandleDrag();
        }

        void HandleDrag()
        {
            if (!curDragTransform)
            {
                return;
            }

            // Button released: the piece is handed to physics and counted as placed.
            if (!Input.GetMouseButton(0) && curDragTransform)
            {
                curDragTransform.GetComponent<Rigidbody>().useGravity = true;
                curDragTransform = null;
                Number++;
            }

            // oriObjectPoint keeps the piece's screen x and camera depth but takes the press's y.
            // Adding the pointer offset therefore keeps the piece level with the pointer and at
            // its starting horizontal distance from it.
            if (Input.GetMouseButton(0))
            {
                Vector3 drag = Input.mousePosition - oriMousePoint;
                curDragTransform.position = Camera.main.ScreenToWorldPoint(oriObjectPoint + drag);
            }
        }

        /// <summary>
        /// Unity calls this when the pointer presses on this object's collider. The new piece
        /// floats with gravity off until HandleDrag sees the button released.
        /// </summary>
        public void OnMouseDown()
        {
            GameObject ob = GameObject.Instantiate(prefab);
            curDragTransform = ob.GetComponent<Transform>();
            curDragTransform.GetComponent<Rigidbody>().useGravity = false;
            oriMousePoint = Input.mousePosition;
            oriObjectPoint = Camera.main.WorldToScreenPoint(curDragTransform.position);
            oriObjectPoint.y = oriMousePoint.y;
            AudioManager.Ins.PlayPick();
        }


        /// <summary>
        /// The count replaces the stored best under "score" only when no best exists or it is
        /// beaten. For example, with 7 stored, a count of 9 saves and shows 9, while a count of 5
        /// leaves 7 shown.
        /// </summary>
        void OnGameOver()
        {
            scoreText.text = $"得分:{number}";
            int bestScore = 0;

            if (!PlayerPrefs.HasKey("score"))
            {
                PlayerPrefs.SetInt("score", number);
                bestScore = number;
                PlayerPrefs.Save();
            }
            else
            {
                bestScore = PlayerPrefs.GetInt("score");
                if (number > bestScore)
                {
                    bestScore = number;
                    PlayerPrefs.SetInt("score", number);
                    PlayerPrefs.Save();
                }
            }

            upScoreText.text = $"{bestScore}";


            AudioManager.Ins.StopBgm();
            AudioManager.Ins.PlayFail();
            gameOverUI.gameObject.SetActive(true);
            gameOverAnim.OpenCloseObjectAnimation();
            if (GameOveredHides != null)
            {
                foreach (var hide in GameOveredHides)
                {
                    hide.SetActive(false);
                }
            }


            _gameState = GameState.GameEnd;
        }

        /// <summary>
        /// IsReplay records which button led to the video, and RewardCallback reads it afterwards.
        /// </summary>
        public void OnContinue()
        {
            IsReplay = false;
            ToponCtrl.Ins.PlayAdVideo();
        }

        public void OnReplay()
        {
            IsReplay = true;
            ToponCtrl.Ins.PlayAdVideo();
        }

        /// <summary>
        /// Continue restarts at once. Replay restarts at once only if Number is 0; otherwise it
        /// turns off dieZhi's MeshCollider and enters WaitClearStart, and the Number setter starts
        /// play when DestroyCheck brings the count to 0.
        /// </summary>
        private void RewardCallback()
        {
            if (IsReplay)
            {
                if (Number == 0)
                {
                    StartGame();
                    return;
                }


                dieZhi.GetComponent<MeshCollider>().enabled = false;
                _gameState = GameState.WaitClearStart;
                return;
            }

            StartGame();
        }

        /// <summary>
        /// Plays each exit tween, shows the objects hidden at game over, re-enables dieZhi's
        /// collider and resets hp to 10 before returning to Gaming. Number is not reset here, so a
        /// continue keeps the count.
        /// </summary>
        void StartGame()
        {
            foreach (var tween in exitAnim)
            {
                tween.OpenCloseObjectAnimation();
            }

            if (GameOveredHides != null)
            {
                foreach (var hide in GameOveredHides)
                {
                    hide.SetActive(true);
                }
            }

            dieZhi.GetComponent<MeshCollider>().enabled = true;
            hp = 10;
            OnGamePlay();
        }
    }
}
