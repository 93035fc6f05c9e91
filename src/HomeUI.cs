/*
 * Builds one level button per configured level under Content, locking or unlocking each from the
 * saved "level" progress. Button clicks come back through OnStartGame and go to GameCtrl.
 */
using MiniGame.Xiaoxiao;
using UnityEngine;
using UnityEngine.UI;

public class HomeUI : MiniGame.BaseUI
{
    public GameObject Content;
    public GameObject Prefab;
    public XiaoxiaoConfig config;
    public bool isAllUnlock;

    void Awake()
    {
        // GetInt returns 0 when the key is missing, so level 1 is always unlocked.
        var progress = PlayerPrefs.GetInt("level");
        for (int i = 0; i < config.LevelCount; i++)
        {
            var item = Instantiate(Prefab);
            item.transform.SetParent(Content.transform, false);
            var ui = item.GetComponent<LevelUI>();
            ui.HomeUI = this;
            ui.Level = i + 1;
            // i is zero-based, so saved progress 2 unlocks levels 1 to 3.
            if (i <= progress)
            {
                ui.Unlock();
            }
            else
            {
                ui.Lock();
            }

            // Runs after the lock decision, so isAllUnlock overrides any Lock call.
            if (isAllUnlock)
            {
                ui.Unlock();
            }
        }
    }

    public void Unlock(int level)
    {
        // Child index level - 1 relies on Awake adding the children in level order.
        var levelUi = Content.transform.GetChild(level - 1);
        if (levelUi)
        {
            levelUi.GetComponent<LevelUI>().Unlock();
        }
    }

    public void OnStartGame(int level)
    {
        GameCtrl.Ins.StartGame(level);
    }
}
