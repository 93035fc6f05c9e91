/*
 * End-of-level panel. Show(bool) stops the music, plays the pass sound, and shows Next on a win or
 * Replay on a loss. Each button sends GameCtrl into a rewarded video that leads to the next level
 * or a replay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame.Xiaoxiao
{
    public class GameOverUI : BaseUI
    {
        public GameObject Next;
        public GameObject Replay;
        public Text Title;
        void Awake()
        {
            Next.GetComponent<Button>().onClick.AddListener(() =>
            {
                GameCtrl.Ins.OnNext();
            });
            Replay.GetComponent<Button>().onClick.AddListener(() =>
            {
                GameCtrl.Ins.OnReplay();
            });
        }

        /// <summary>
        /// 游戏是否胜利
        /// </summary>
        public void Show(bool win)
        {
            // The pass sound plays for wins and losses alike.
            Show();
            AudioManager.Ins.StopBgm();
            AudioManager.Ins.Play(AudioDefine.Pass);
            Replay.SetActive(!win);
            Next.SetActive(win);
            if (win)
            {
                Title.text = "GAME WIN";
            }
            else
            {
                Title.text = "GAME OVER";
            }

            Debug.Log($"游戏结束: 成功={win}");
        }
    }
}
