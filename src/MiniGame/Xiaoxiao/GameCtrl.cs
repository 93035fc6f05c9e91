/*
 * Runs the match-three game. A level spawns (level + 1) groups of three identical prefabs near
 * offset. Clicking a piece removes it and files its name into a slot list of up to seven, next to
 * any matching names. waitCheckTimeMax seconds after the last pick, with at least three names
 * filed, OnGameCheck clears one run of three equal names. Clearing every group wins; a full list
 * or no pieces left, with nothing cleared, loses. Start, next level and replay all run through
 * RewardCallback, the last two after a rewarded video, with op choosing the action.
 */
using System.Collections.Generic;
using MiniGame.Diedie;
using UnityEngine;
using QUtils;
using Random = UnityEngine.Random;

namespace MiniGame.Xiaoxiao
{
    public class GameCtrl : MonoBehaviour
    {
        /// <summary>
        /// Names of picked pieces in slot order. OnSelected keeps equal names adjacent, which is
        /// what lets Check3 find runs.
        /// </summary>
        List<string> _selected = new List<string>();

        /// <summary>
        /// 槽位大小
        /// </summary>
        int slotSize = 7;

        /// <summary>
        /// 游戏等待检查时间
        /// </summary>
        public float waitCheckTimeMax = 2.5f;

        private static GameCtrl _ins;
        /// <summary>
        /// Starts as GameEnd, so Update ignores input until OnGameStart runs.
        /// </summary>
        GameState _gameState = GameState.GameEnd;

        private Transform dragTarget;
        private Vector3 oriMousePos;
        private Vector3 oriTargetPos;
        /// <summary>
        /// Seconds since the last pick or check; Update compares it with waitCheckTimeMax.
        /// </summary>
        private float waitCheckTime;


        /// <summary>
        /// 游戏配置
        /// </summary>
        public XiaoxiaoConfig config;

        /// <summary>
        /// 游戏界面UI
        /// </summary>
        public HomeUI _homeUI;

        public GameUI _gameUI;

        public GameOverUI _gameOverUi;


        /// <summary>
        /// Spawn centre: each piece appears within 0.5 units of this position.
        /// </summary>
        public Transform offset;

        /// <summary>
        /// 随机生成的和星星相同数量的选项数量
        /// </summary>
        private int starCount = 0;

        /// <summary>
        /// 当前关卡
        /// </summary>
        private int currentLevel = 0;

        /// <summary>
        /// 已生成的块数  如果==0 则为 game over
        /// </summary>
        public int gameObjectCount = 0;

        public static GameCtrl Ins { get { return _ins; } }

        /// <summary>
        /// 首次开始为0  下一关按钮为1  重玩按钮为2
        /// </summary>
        private int op = 0;

        private void Awake()
        {
            _ins = this;
        }

        private void Start()
        {
            // Plain assignment replaces any handler already set, so after this only GameCtrl hears
            // about closed videos.
            ToponCtrl.Ins.RewardCallback = RewardCallback;
            main = Camera.main;
        }

        /// <summary>
        /// Entry from the level menu. op 0 makes RewardCallback start the level directly, with no
        /// video.
        /// </summary>
        public void StartGame(int level)
        {
            currentLevel = level;
            op = 0;
            RewardCallback();
        }

        /// <summary>
        /// Camera height used for 120 or fewer pieces; clamping keeps heights between this value
        /// and 6.9.
        /// </summary>
        const float originCameraHeight = 4.5f;
        float targetCameraHeight = originCameraHeight;
        float interpolateSpeed = 2;
        private const float cameraHeightRange = 2.4f;
        private Camera main;

        /// <summary>
        /// 获取相机应该在的高度   总摄影数量 = (currentLevel + 1) * 3 
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        float GetCameraHeight(int num)
        {
            // Raises the camera linearly above 120 pieces toward 6.9 at the last level's piece
            // count. For example, LevelCount 59 gives max 180 - 120 = 60 and step 0.04, so 150
            // pieces gives 4.5 + 0.04 × 30 = 5.7.
            int max = (config.LevelCount + 1) * 3 - 120;

            float step = cameraHeightRange / max;
            return Mathf.Clamp(originCameraHeight + step * (num - 120),
                originCameraHeight,
                6.9f);
        }

        /// <summary>
        /// Clears old pieces and the slot list. Then, for each level from 0 to currentLevel, it
        /// picks a random prefab and spawns three copies. For example, level 2 spawns 9 pieces in 3
        /// groups, giving gameObjectCount 9 and starCount 3. Groups may share a prefab, and each
        /// trio then counts as its own group.
        /// </summary>
        void OnGameStart()
        {
            AudioManager.Ins.PlayBgm();
            ClearGameObject();
            _gameUI.RefreshIcons(_selected);
            _gameUI.Show();
            _gameUI.ShowLevel(currentLevel);

            gameObjectCount = 0;
            starCount = 0;
            _selected.Clear();

            int num = (currentLevel + 1) * 3;
            targetCameraHeight = GetCameraHeight(num);

            for (int level = 0; level <= currentLevel; level++)
            {
                int idx = Random.Range(0, config.Prefabs.Length);
                for (int i = 0; i < 3; i++)
                {
                    var prefab = config.Prefabs[idx];
                    Vector3 pos = Random.insideUnitSphere * 0.5f + offset.position;
                    var ob = Instantiate(prefab);
                    // The name is copied from the prefab without the (Clone) suffix, because slot
                    // matching and icon lookup both compare by name.
                    ob.name = prefab.name;
                    ob.transform.position = pos;
                }

                gameObjectCount += 3;
                starCount++;
            }

            _homeUI.Hide();
            _gameOverUi.Hide();
            _gameState = GameState.Gaming;
            _gameUI.RefreshIcons(_selected);
        }

        private void Update()
        {
            if (_gameState != GameState.Gaming)
            {
                return;
            }

            // 每帧插值  
            var cameraTransform = main.transform;
            var pos = cameraTransform.position;
            Vector3 targetPos = pos;
            targetPos.y = targetCameraHeight;

            // Lerp by speed × frame time eases the camera toward the target height, covering about
            // 2 × deltaTime of the remaining gap each frame.
            cameraTransform.position = Vector3.Lerp(pos, targetPos, interpolateSpeed * Time.deltaTime);

            // The check runs once three or more names are filed, and the timer drops by one period
            // after each run. Repeated checks are therefore spaced waitCheckTimeMax apart until
            // the next pick resets the timer.
            waitCheckTime += Time.deltaTime;
            if (waitCheckTime >= waitCheckTimeMax)
            {
                if (_selected.Count > 2)
                {
                    OnGameCheck();
                    waitCheckTime -= waitCheckTimeMax;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Clicks are raycast up to 100 units, and whatever collider is hit is treated as a
                // picked piece.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hitInfo, 100))
                {
                    OnSelected(hitInfo.transform);
                    Debug.Log(hitInfo.transform.name);
                }
            }

            if (dragTarget && Input.GetMouseButton(0))
            {
                var drag = Input.mousePosition - oriMousePos;
                dragTarget.position = Camera.main.ScreenToWorldPoint(oriTargetPos + drag);
            }

            if (Input.GetMouseButtonUp(0))
            {
                dragTarget = null;
            }
        }

        private void OnSelected(Transform go)
        {
            // When the slot list is full, the click is ignored and the piece stays in the scene.
            if (_selected.Count == slotSize)
            {
                return;
            }

            AudioManager.Ins.Play(AudioDefine.Pick);
            // The piece is counted as gone here, before Destroy, which takes effect only at the
            // end of the frame.
            gameObjectCount--;

            // The name is inserted after the last equal name so that matches stay together. For
            // example, picking A with [A, B] filed gives [A, A, B].
            int index = _selected.FindLastIndex(f => f == go.name);
            if (index != -1)
            {
                _selected.Insert(index + 1, go.name);
            }
            else
            {
                _selected.Add(go.name);
            }

            // Bodies that CheckRigidbody made kinematic are woken, so those that rested on the
            // picked piece fall again.
            foreach (var body in FindObjectsOfType<Rigidbody>())
            {
                body.isKinematic = false;
                body.WakeUp();
            }

            Destroy(go.gameObject);

            waitCheckTime = 0;
            _gameUI.RefreshIcons(_selected);
            // The camera height is recomputed only when the remaining count is a multiple of
            // three.
            if (gameObjectCount % 3 == 0)
            {
                targetCameraHeight = GetCameraHeight(gameObjectCount);
            }
        }

        /// <summary>
        /// 遍历3个数  重复则加分去除
        /// </summary>
        /// <returns></returns>
        private bool Check3()
        {
            // Scans windows of three adjacent names and removes only the first run of equal names
            // per call, counting one group as cleared. For example, [A, A, A, B] becomes [B] and
            // starCount drops by one. With fewer than three names there is no window, and the
            // method returns false.
            bool hasRemove = false;
            for (int i = 0; i <= _selected.Count - 3; i++)
            {
                var same = true;
                // Compares positions i with i+1, then i+1 with i+2.
                for (int j = i; j < i + 2; j++)
                {
                    if (_selected[j] != _selected[j + 1])
                    {
                        same = false;
                    }
                }

                if (same)
                {
                    _selected.RemoveRange(i, 3);
                    // 给分
                    starCount--;
                    hasRemove = true;
                    break;
                }
            }

            return hasRemove;
        }

        /// <summary>
        /// Clearing is checked before losing, so a seventh pick that completes a run still clears
        /// it. starCount reaching 0 wins; otherwise a full slot list or no pieces left ends the
        /// game lost.
        /// </summary>
        private void OnGameCheck()
        {
            if (Check3())
            {
                AudioManager.Ins.Play(AudioDefine.Clear);
                if (starCount == 0)
                {
                    // 消除所有星星 游戏通过
                    _gameOverUi.Show(true);
                    _gameState = GameState.GameEnd;
                }
            }
            else if (_selected.Count == slotSize || gameObjectCount <= 0)
            {
                // 游戏结束
                _gameOverUi.Show(false);
                _gameState = GameState.GameEnd;
            }

            _gameUI.RefreshIcons(_selected);

            QLog.D($"start={starCount}, selected={_selected.Count}, gameObjectCount={gameObjectCount}");
        }

        /// <summary>
        /// Returns to the home screen; setting GameEnd stops Update from handling input.
        /// </summary>
        public void OnGameBack()
        {
            _gameState = GameState.GameEnd;
            _gameUI.Hide();
            _gameOverUi.Hide();
            _homeUI.Show();
            ClearGameObject();
        }

        /// <summary>
        /// Pieces are not kept in a list, so this removes every scene object that has a Rigidbody.
        /// </summary>
        public void ClearGameObject()
        {
            var all = FindObjectsOfType<Rigidbody>();
            foreach (var ob in all)
            {
                Destroy(ob.gameObject);
            }
        }

        /// <summary>
        /// op tells RewardCallback which action to take once the video closes.
        /// </summary>
        public void OnNext()
        {
            op = 1;
            ToponCtrl.Ins.PlayAdVideo();
        }

        public void OnReplay()
        {
            op = 2;
            ToponCtrl.Ins.PlayAdVideo();
        }

        private void RewardCallback()
        {
            
            Debug.Log($"Developer OnGameStart() {op}");
            switch (op)
            {
                // 开始游戏 首次
                case 0:
                    OnGameStart();
                    break;
                // 下一关
                case 1:

                    // At the last level, a next-level request does nothing and the end screen
                    // stays up.
                    if (currentLevel == config.LevelCount)
                    {
                        return;
                    }

                    // Saves the finished level's index under "level" before advancing, then
                    // unlocks the new level on the home screen.
                    PlayerPrefs.SetInt("level", currentLevel);
                    PlayerPrefs.Save();
                    currentLevel++;
                    _homeUI.Unlock(currentLevel);
                    OnGameStart();
                    break;
                // 重玩
                case 2:
                    OnGameStart();
                    break;
            }
        }
    }
}
