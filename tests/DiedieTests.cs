using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiedieTests : Session
{
    /// <summary>
    /// Takes a piece at Spawn, drags it down and DX pixels aside, lets it go and waits.
    /// </summary>
    string Drop(int dx) => Run("press Spawn", $"move {dx} -300", "release", "wait 1.5");

    /// <summary>
    /// Drops ten pieces beside the plate: hp 10 to 0.
    /// </summary>
    string Lose() => string.Concat(Enumerable.Range(0, 10).Select(_ => Drop(700)));

    [Fact]
    public void DraggedPiecesLandOnThePlateAndCount()
    {
        Start("diedie");
        var said = Run("press Spawn", "move 0 -300");
        var piece = Pieces.Single().transform;
        Assert.Equal(4 - 300 / 960f * 10 * Mathf.Tan(30 * Mathf.Deg2Rad), piece.position.y, 3);
        said += Run("release", "wait 1.5");
        Assert.Equal("1", Text("Count"));
        Assert.Equal(0.2f + 0.2f, piece.position.y, 3);
        Assert.Contains("sound: pick", said);
        Assert.Contains("sound: inp", said);
        Drop(0);
        Assert.Equal(0.4f + 0.4f, Pieces[1].transform.position.y, 3);
    }

    [Fact]
    public void LosingAllHpEndsTheGameWithTheBestScore()
    {
        Start("diedie");
        Drop(0);
        Drop(0);
        var hp = Play.Find("Hp").GetComponent<Text>();
        var said = Lose();
        Assert.Equal("得分:2", Text("Score"));
        Assert.Equal("2", Text("Best"));
        Assert.Contains("sound stopped: music", said);
        Assert.Contains("sound: fail", said);
        Assert.NotNull(Play.Find("Continue"));
        Assert.Null(Play.Find("Hp"));

        // Outside a game a lost piece takes no hp (the text shows hp before each loss).
        Drop(700);
        Drop(700);
        Assert.Equal("0", hp.text);

        // The best score outlives a run and is replaced only by a higher one.
        Start("diedie");
        Lose();
        Assert.Equal("2", Text("Best"));
        Start("diedie");
        Drop(0);
        Drop(0);
        Drop(0);
        Lose();
        Assert.Equal("3", Text("Best"));
    }

    [Fact]
    public void ContinueRefillsHpAndKeepsThePieces()
    {
        Start("diedie");
        Drop(0);
        Lose();
        var said = Run("tap Continue", "wait 1");
        Assert.Contains("ad SDK: playing rewarded video local-video", said);
        Assert.Contains("ad SDK: loading rewarded video local-video", said.Substring(said.IndexOf("PlayClosed")));
        Assert.Equal("10", Text("Hp"));
        Assert.Equal("1", Text("Count"));
        Assert.Single(Pieces);
        Assert.Null(Play.Find("Continue"));
    }

    [Fact]
    public void ReplayLetsThePiecesFallThenStartsAgain()
    {
        Start("diedie");
        Drop(0);
        Drop(0);
        Lose();
        Assert.Contains("ad SDK: playing rewarded video", Run("tap Replay"));
        var plate = Play.Find("dieZhi").GetComponent<MeshCollider>();
        Assert.False(plate.enabled);
        Run("wait 2");
        Assert.Empty(Pieces);
        Assert.True(plate.enabled);
        Assert.Equal(("0", "10"), (Text("Count"), Text("Hp")));

        // With no pieces left the game starts again at once.
        Lose();
        Run("tap Replay");
        Assert.Equal("10", Text("Hp"));
    }

    [Fact]
    public void TitlePanelOpensOnTheFirstFrame()
    {
        Start("diedie");
        Assert.Equal("Drag from the top block, stack on the plate", Text("Text"));
    }
}
