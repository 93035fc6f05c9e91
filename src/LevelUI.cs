/*
 * Shows one level button. The Level setter updates the label, Lock and Unlock switch between the
 * two state objects, and clicking the unlocked object asks HomeUI to start this level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUI : MonoBehaviour
{
    public GameObject _lock;
    public GameObject _unlock;
    public Text _Text;

    private int _level;

    public HomeUI HomeUI;

    public int Level
    {
        get => _level;
        set
        {
            _level = value;
            _Text.text = _level.ToString();
        }
    }

    public void Lock()
    {
        _lock.SetActive(true);
        _unlock.SetActive(false);
    }

    public void Unlock()
    {
        _lock.SetActive(false);
        _unlock.SetActive(true);
    }

    private void Awake()
    {
        // HomeUI and Level are read when the click happens, so values assigned after Instantiate
        // still take effect.
        _unlock.GetComponent<Button>().onClick.AddListener(() => { HomeUI.OnStartGame(Level); });
    }
}
