/*
 * Plays the xiaoxiao scene through Session: the level list and saved progress, tapping pieces into
 * a seven-slot bar, triples clearing, winning and losing, the Next, Replay and Back buttons, and
 * how the board fits the camera. A picked piece drops out of the Rigidbody set that Pieces reads,
 * so Pieces.Length counts what is still on the board, while Icons reads the bar's slot images.
 */
using System.Linq;
using MiniGame.Xiaoxiao;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class XiaoxiaoTests : Session
{
    /// <summary>
    /// Taps the button for the given level, then waits a second of frames before any pick.
    /// </summary>
    void StartLevel(int level = 1)
    {
        Start("xiaoxiao");
        Run("tap Unlock " + level, "wait 1");
    }

    /// <summary>
    /// Picks a piece under each name: all pieces in play take the name, then the first is tapped
    /// (the ray picks whichever piece it hits).
    /// </summary>
    string Pick(params string[] names)
    {
        return string.Concat(names.Select(name =>
        {
            // Only pieces still on the board are renamed; those already in the bar are no longer
            // among Pieces, so their icons keep their names.
            foreach (var piece in Pieces)
            {
                piece.name = name;
            }

            return Run("tap " + name);
        }));
    }

    static readonly string[] TwoTriples = { "apple", "bell", "apple", "bell", "bell", "apple" };

    /// <summary>
    /// Reads slots 1 to 7 in order and skips disabled images; a slot with no sprite gives an empty
    /// string.
    /// </summary>
    static string[] Icons() => Enumerable.Range(1, 7).Select(i => Play.Find("Slot" + i).GetComponent<Image>())
        .Where(image => image.enabled).Select(image => image.sprite ? image.sprite.name : "").ToArray();

    [Fact]
    public void LevelListUnlocksUpToSavedProgress()
    {
        Start("xiaoxiao");
        // With no saved level, one of the ten buttons is Unlock and nine are Lock; once level=2 is
        // saved, three are Unlock.
        Assert.Equal((1, 9), (Count("Unlock"), Count("Lock")));
        Prefs("level=2");
        Start("xiaoxiao");
        Assert.Equal((3, 7), (Count("Unlock"), Count("Lock")));

        var shown = Object.FindObjectsOfType<HomeUI>()[0];
        // The new HomeUI is added under an inactive object so its fields can be set before it
        // wakes; SetActive(true) then wakes it, and with isAllUnlock it adds all ten levels as
        // Unlock on top of the three already shown.
        var all = new GameObject("AllLevels");
        all.SetActive(false);
        var home = all.AddComponent<HomeUI>();
        (home.config, home.Prefab, home.Content, home.isAllUnlock) = (shown.config, shown.Prefab, all, true);
        all.SetActive(true);
        Assert.Equal(3 + 10, Count("Unlock"));
    }

    [Fact]
    public void TappingALevelStartsIt()
    {
        Start("xiaoxiao");
        var said = Run("tap Unlock", "wait 1");
        Assert.Equal("Level 1", Text("Level"));
        Assert.Equal(6, Pieces.Length);
        Assert.Null(Play.Find("Content"));
        Assert.Contains("sound: music", said);
        Assert.True(Camera.main.transform.position.y > 5);
    }

    [Fact]
    public void PickedPiecesGoIntoTheBarNextToEqualNames()
    {
        StartLevel();
        var said = Pick("apple", "bell", "apple");
        Assert.Equal(3, said.Split("sound: pick").Length - 1);
        Assert.Equal(3, Pieces.Length);
        Assert.Equal(new[] { "apple", "apple", "bell" }, Icons());
    }

    [Fact]
    public void TriplesClearOnePerCheckAndTheLastOneWins()
    {
        StartLevel();
        Pick(TwoTriples);
        // At 2.4 s both triples still sit in the bar; 0.2 s later only the apples have cleared,
        // and the bells wait for the next check.
        Run("wait 2.4");
        Assert.Equal(6, Icons().Length);
        Assert.Contains("sound: clear", Run("wait 0.2"));
        Assert.Equal(new[] { "bell", "bell", "bell" }, Icons());
        var said = Run("wait 2.5");
        Assert.Empty(Icons());
        Assert.Equal("GAME WIN", Text("Title"));
        Assert.Null(Play.Find("Replay"));
        Assert.Contains("sound: pass", said);
    }

    [Fact]
    public void AFullBarIgnoresTapsAndLoses()
    {
        Prefs("level=2");
        StartLevel(3);
        var said = Pick("apple", "apple", "bell", "bell", "ghost", "cake", "cake", "drum");
        // Level 3 has 12 pieces, but only seven of the eight taps take a piece, so the last tap,
        // drum, finds all seven slots full.
        Assert.Equal(12 - 7, Pieces.Length);
        Assert.Contains("Error: 字典中不存在Sprite:ghost", said);
        // ghost has no sprite, so its slot is enabled but blank.
        Assert.Equal(new[] { "apple", "apple", "bell", "bell", "", "cake", "cake" }, Icons());
        Run("wait 2.6");
        Assert.Equal("GAME OVER", Text("Title"));
        Assert.Null(Play.Find("Next"));
    }

    [Fact]
    public void NextSavesProgressAndStartsTheNextLevel()
    {
        StartLevel();
        Pick(TwoTriples);
        Run("wait 5.5");
        var said = Run("tap Next");
        Assert.Contains("ad SDK: playing rewarded video local-video", said);
        Assert.Equal("Level 2", Text("Level"));
        Assert.Equal(9, Pieces.Length);
        Start("xiaoxiao");
        // After a restart the saved progress from winning level 1 leaves two Unlock buttons.
        Assert.Equal(2, Count("Unlock"));
    }

    [Fact]
    public void NextAtTheLastLevelDoesNothing()
    {
        Prefs("level=9");
        StartLevel(10);
        // OnNext is called directly at level 10; the level, its 33 pieces and the saved progress
        // of 9 all stay as they were.
        GameCtrl.Ins.OnNext();
        Assert.Equal("Level 10", Text("Level"));
        Assert.Equal(33, Pieces.Length);
        Assert.Equal(9, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void ReplayStartsTheSameLevelAgain()
    {
        StartLevel();
        Pick("apple", "apple", "bell", "bell", "cake", "cake");
        Run("wait 2.6");
        Assert.Equal("GAME OVER", Text("Title"));
        var said = Run("tap Replay");
        Assert.Contains("ad SDK: playing rewarded video", said);
        Assert.Equal("Level 1", Text("Level"));
        Assert.Equal(6, Pieces.Length);
        Assert.Empty(Icons());
    }

    [Fact]
    public void BackReturnsToTheLevelList()
    {
        StartLevel();
        Pick(TwoTriples);
        Run("wait 5.5", "tap Back");
        Assert.NotNull(Play.Find("Content"));
        Assert.Null(Play.Find("Back"));
        Assert.Null(Play.Find("Title"));
        Assert.Empty(Pieces);
    }

    [Fact]
    public void BoardFitsTheViewAndRestingPiecesTurnKinematic()
    {
        Start("xiaoxiao");
        var camera = Camera.main;
        // The expected half width of the board is 4.5·tan 30° times the camera's aspect; the left
        // wall sits at its negative and the floor spans twice it.
        float halfWidth = 4.5f * Mathf.Tan(30 * Mathf.Deg2Rad) * camera.aspect;
        Assert.Equal(-halfWidth, Play.Find("LeftWall").position.x, 3);
        Assert.Equal(2 * halfWidth, Play.Find("Floor").localScale.x, 3);
        var top = Play.Find("TopBorder").position;
        top.y = 0;
        // TopBorder, with y set to 0, must project 20 pixels below the top of the safe area, to
        // within a pixel.
        Assert.Equal(Screen.safeArea.yMax - 10 * 2, camera.WorldToScreenPoint(top).y, 1);

        Run("tap Unlock", "wait 1");
        Assert.All(Pieces, piece => Assert.True(piece.isKinematic));
    }
}
