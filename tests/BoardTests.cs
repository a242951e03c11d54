/*
 * Drives the intro and game scenes frame by frame through the Play helpers and checks what each
 * input does. The checks cover the typed dialogue, the board's drawing, the piece queue and its
 * previews, the falling speed, moving, turning, melting, hold and swap. Positions are read back as
 * (column, row) grid cells, and grid flags are indexed as row * 12 + column. Each test reloads its
 * scene, so no state carries over between tests.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Inherits the scene helpers; xUnit builds a fresh instance per test and disposes it afterwards,
/// so every test also asserts that no engine error was logged.
/// </summary>
public class BoardTests : Play {
    [Fact]
    public void IntroTypesEachLineAndReturnLoadsTheGame() {
        Load(0);
        // Round is set to 3 after loading, so the check after the first frame shows that the intro
        // scene itself writes it back to 1.
        PlayerPrefs.SetInt("Round", 3);
        DialogueManager talk = Get<DialogueManager>("DialogueManager");
        TextMeshProUGUI line = talk.dialoText.GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI speaker = talk.nameText.GetComponent<TextMeshProUGUI>();
        Run(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Round", 0));
        Run(1, KeyCode.Return);
        Assert.Equal("I", line.text);
        // Text is typed one character per frame: "I", then a space, then "n" two frames later.
        Run(2);
        Assert.Equal("I n", line.text);
        Assert.Contains("Ice Elf", speaker.text);
        Assert.True(talk.ForI[1].activeSelf && !talk.ForI[0].activeSelf);
        // Return during typing starts the next line rather than finishing this one, and swaps
        // which of the two ForI objects is shown.
        Run(1, KeyCode.Return);
        Assert.Equal("F", line.text);
        Assert.Contains("Fire Elf", speaker.text);
        Assert.True(talk.ForI[0].activeSelf && !talk.ForI[1].activeSelf);
        // Thirteen more Return presses show lines three to fifteen; the game scene only loads on
        // one further Return after the last line.
        for (int i = 3; i < 16; i++) {
            Run(1, KeyCode.Return);
            Run(1);
        }
        Assert.Null(GameObject.Find("MapCreation"));
        Run(1, KeyCode.Return);
        Assert.NotNull(GameObject.Find("MapCreation"));
    }

    [Fact]
    public void SkipLoadsTheGameAtOnce() {
        Load(0);
        Run(1);
        Run(1, KeyCode.Tab);
        Assert.NotNull(GameObject.Find("MapCreation"));
    }

    [Fact]
    public void BoardShowsWallsFloorAndLines() {
        Load(1);
        Run(2);
        // Keeps the drawn rows long enough to hold the board and cuts out its 12 columns: a wall,
        // ten cells and a wall.
        string[] board = Screen.Draw().Split('\n').Where(r => r.Length > 17).Select(r => r.Substring(6, 12)).ToArray();
        Assert.Equal(20, board.Count(r => Regex.IsMatch(r, "^W[.inf]{10}W$")));
        // 20 rows of 10 cells give 200 cells; 196 dots means only the four blocks of the spawned
        // piece are drawn as letters.
        Assert.Equal(196, board.Sum(r => r.Count(c => c == '.')));
        Assert.Contains("WWWWWWWWWWWW", board);
    }

    [Fact]
    public void PieceSpawnsFromTheQueueWithThreePreviews() {
        Load(1);
        // Before the first piece, Queue fills entries 0 to 3; tile kinds 0, 1 and 2 give block
        // names starting "i", "f" and "n".
        Queue(5, 0, 1, 2, 0);
        Run(1);
        Assert.Equal(new[] { "i", "f", "n", "i" }, Piece.Qita.Select(b => b.name.Substring(0, 1)));
        Assert.Equal(new[] { (5, 1), (5, 2), (5, 3), (5, 4) }, Cells());
        GameObject[] previews = Engine.objects.Where(go => go.name.EndsWith("block(Clone)")).ToArray();
        // The three entries after the one in play are previewed 4 units apart at x 8, each with
        // its four blocks.
        Assert.Equal(new[] { 5f, 1f, -3f }, previews.Select(p => p.transform.position.y));
        Assert.All(previews, p => Assert.Equal(8f, p.transform.position.x, 3));
        Assert.All(previews, p => Assert.Equal(4, p.transform.Cast<Transform>().Count()));
    }

    [Fact]
    public void TileKindsFollowTheRound() {
        for (int round = 1; round <= 5; round++) {
            Load(1, round);
            // Forty generated entries give each round enough samples for the distinct-kind checks
            // to be reliable.
            for (int i = 0; i < 40; i++) Map.CreatNEXTlist();
            int[][] kinds = Map.NEXTlist.Select(e => e.IFnum.Take(4).ToArray()).ToArray();
            int[] all = kinds.SelectMany(k => k).Distinct().OrderBy(k => k).ToArray();
            if (round == 1) Assert.Equal(new[] { 0 }, all);
            if (round == 2) Assert.Equal(new[] { 0, 1 }, all);
            // In round 3, each entry's first four kinds are exactly three 0s and one 1.
            if (round == 3) Assert.All(kinds, k => Assert.Equal(new[] { 0, 0, 0, 1 }, k.OrderBy(x => x)));
            if (round >= 4) Assert.Equal(new[] { 0, 1, 2 }, all);
        }
    }

    [Fact]
    public void PieceFallsARowEachHalfSecondAndLandsOnTheFloorThenOnTheStack() {
        Load(1);
        Queue(1, 0, 0, 0, 0);
        Run(10);
        int row = Cells()[0].Item2;
        // At 0.02 s a frame, half a second is 25 frames, so 26 frames move the piece exactly one
        // row.
        Run(26);
        Assert.Equal(row + 1, Cells()[0].Item2);
        L first = Piece;
        for (int i = 0; i < 600 && !first.lockMove; i++) Run(1);
        Assert.Equal(new[] { (5, 19), (5, 20), (6, 19), (6, 20) }, Cells());
        GridPoint grid = Get<GridPoint>("GridPoint");
        // For the cell (5, 19), the flag index is 19 * 12 + 5 = 233.
        Assert.All(Cells(), c => Assert.True(grid.PointGroup[c.Item2 * 12 + c.Item1].haveObject));
        Run(2);
        Assert.Equal(first.Qita, Bottom.bottomList.Select(b => b.bottomObject));
        Assert.NotSame(first, Piece);
        for (int i = 0; i < 600 && !Piece.lockMove; i++) Run(1);
        Assert.Equal(new[] { (5, 17), (5, 18), (6, 17), (6, 18) }, Cells());

        Load(1);
        // At 0.01 s a frame, the same half second takes 52 frames, so falling follows frame time
        // and not the frame count.
        Time.deltaTime = 0.01f;
        Run(20);
        row = Cells()[0].Item2;
        Run(52);
        Assert.Equal(row + 1, Cells()[0].Item2);
    }

    [Fact]
    public void LeftMovesAColumnAndStopsAtWallsAndSettledBlocks() {
        Load(1);
        Queue(1, 0, 0, 0, 0);
        // Presses in the first two frames leave the piece at column 5; it moves only after it has
        // fallen for a few frames.
        Run(2, KeyCode.LeftArrow);
        Assert.Equal(5, Cells()[0].Item1);
        Run(8);
        Run(1, KeyCode.LeftArrow);
        Assert.Equal(4, Cells()[0].Item1);
        // Column 0 is wall, so the square stops at columns 1 and 2.
        Run(100, KeyCode.LeftArrow);
        Assert.Equal(new[] { 1, 1, 2, 2 }, Cells().Select(c => c.Item1));
        // The first square lands at columns 1 and 2, and the second is moved four columns left
        // onto it, filling rows 17 to 20 there.
        Drop(0);
        Drop(-4);
        for (int i = 0; i < 600 && Cells()[0].Item2 < 17; i++) Run(1);
        // Once level with that stack, the third square is blocked at columns 3 and 4.
        Run(25, KeyCode.LeftArrow);
        Assert.Equal(new[] { 3, 3, 4, 4 }, Cells().Select(c => c.Item1));
    }

    [Fact]
    public void UpTurnsClockwiseTheSquareNeverAndTheBarBetweenUprightAndFlat() {
        Load(1);
        Queue(0, 0, 0, 0, 0);
        Run(8);
        Run(1, KeyCode.UpArrow);
        int row = Cells()[1].Item2;
        // The turn places blocks relative to block 1's cell.
        Assert.Equal(new[] { (6, row), (5, row), (4, row), (4, row + 1) }, Cells());
        Queue(5, 0, 0, 0, 0);
        Drop(0);
        Run(8);
        Run(1, KeyCode.UpArrow);
        // A flat bar spans from one column right of its upright column to two columns left: at
        // column 5 that is 6, 5, 4, 3.
        Assert.Equal(new[] { 6, 5, 4, 3 }, Cells().Select(c => c.Item1));
        Assert.All(Cells(), c => Assert.Equal(Cells()[1].Item2, c.Item2));
        Run(1, KeyCode.UpArrow);
        Assert.All(Cells(), c => Assert.Equal(5, c.Item1));
        Queue(1, 0, 0, 0, 0);
        Drop(0);
        var square = Cells();
        Run(1, KeyCode.UpArrow);
        Assert.Equal(square, Cells());
    }

    [Fact]
    public void TurnIntoTheWallMovesThePieceToFreeCells() {
        Load(1);
        Queue(5, 0, 0, 0, 0);
        Run(8);
        // Pushing left for 60 frames brings the upright bar to column 1.
        Run(60, KeyCode.LeftArrow);
        Assert.All(Cells(), c => Assert.Equal(1, c.Item1));
        // Turning at column 1 would give 2, 1, 0, -1, into the wall, so the piece is shifted to 4,
        // 3, 2, 1.
        Run(1, KeyCode.UpArrow);
        GridPoint grid = Get<GridPoint>("GridPoint");
        Assert.Equal(new[] { 4, 3, 2, 1 }, Cells().Select(c => c.Item1).OrderByDescending(c => c));
        Assert.All(Cells(), c => Assert.False(grid.PointGroup[c.Item2 * 12 + c.Item1].haveObject));
    }

    [Fact]
    public void DownDropsThePieceFarSoonerThanFalling() {
        Load(1);
        Queue(1, 0, 0, 0, 0);
        Run(8);
        Run(1, KeyCode.DownArrow);
        int frames = 0;
        while (!Piece.lockMove && frames < 600) {
            Run(1);
            frames++;
        }
        // Falling from the spawn takes far longer than 80 frames.
        Assert.InRange(frames, 1, 80);
        Assert.Equal(new[] { (5, 19), (5, 20), (6, 19), (6, 20) }, Cells());

        Load(1);
        Time.deltaTime = 0.01f;
        Run(8);
        Run(1, KeyCode.DownArrow);
        for (frames = 0; !Piece.lockMove && frames < 600; frames++) Run(1);
        Assert.InRange(frames, 1, 160);
    }

    [Fact]
    public void FireMeltsTheIceAboveItAndAFullIceRowTurnsToDice() {
        Load(1);
        // Block 2 is fire; the upright bar lands in rows 17 to 20, putting fire at row 19 under an
        // ice block at row 18.
        Queue(5, 0, 0, 1, 0);
        Run(1);
        GameObject[] bar = Piece.Qita.ToArray();
        Drop(0);
        Assert.Equal(new[] { bar[0], bar[3] }, Bottom.bottomList.Select(b => b.bottomObject));
        Assert.True(bar[1] == null && bar[2] == null);
        GridPoint grid = Get<GridPoint>("GridPoint");
        // The cells at rows 18 and 19 of column 5 are cleared along with the two blocks.
        Assert.False(grid.PointGroup[18 * 12 + 5].haveObject || grid.PointGroup[19 * 12 + 5].haveObject);
        Assert.NotNull(GameObject.Find("melt(Clone)"));

        Load(1);
        // Five squares at columns 1-2, 3-4, 5-6, 7-8 and 9-10 fill rows 19 and 20, and all 20
        // blocks turn to dice.
        foreach (int dx in new[] { -4, -2, 0, 2, 4 }) {
            Queue(1, 0, 0, 0, 0);
            Drop(dx);
        }
        Assert.Equal(20, Bottom.bottomList.Count(b => b.scores == 2 && b.bottomObject.name == "Dice(Clone)"));
    }

    [Fact]
    public void SpaceHoldsOncePerPieceAndLaterSwaps() {
        Load(1);
        Queue(5, 0, 0, 0, 0);
        // Entry 1 becomes a square, so holding the bar brings a square into play.
        Map.NEXTlist[1].Next = 1;
        Run(6);
        GameObject[] bar = Piece.Qita.ToArray();
        Run(1, KeyCode.Space);
        Run(3);
        Assert.True(bar[0] == null);
        // Holding spends a queue entry, moving the piece count from 1 to 2.
        Assert.Equal(2, Map.roundForrecord);
        Assert.Empty(Bottom.bottomList);
        Assert.Equal(new[] { (5, 1), (5, 2), (6, 1), (6, 2) }, Cells());
        Transform mirror = GameObject.Find("itemMirror").transform;
        Assert.Equal((-9f, 5f), (mirror.position.x, mirror.position.y));
        // The held upright bar shows at (-9, 5) with all its blocks in one column.
        Assert.Single(mirror.Cast<Transform>().Select(t => t.position.x).Distinct());
        L square = Piece;
        // A second hold on the same piece is ignored.
        Run(1, KeyCode.Space);
        Run(3);
        Assert.Same(square, Piece);
        Queue(1, 0, 0, 0, 0);
        Drop(0);
        // On a later piece, hold swaps the held bar back in as entry 0 without counting up; the
        // count stays at 3 from the drop.
        Run(1, KeyCode.Space);
        Run(1);
        Assert.Equal(5, Map.NEXTlist[0].Next);
        Assert.Equal(new[] { (5, 1), (5, 2), (5, 3), (5, 4) }, Cells());
        mirror = GameObject.Find("itemMirror").transform;
        Assert.Equal(2, mirror.Cast<Transform>().Select(t => t.position.x).Distinct().Count());
        Assert.Equal(3, Map.roundForrecord);
    }
}
