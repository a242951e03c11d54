/*
 * Plays whole rounds to check the round-specific events and the battle that ends a round. Rounds 4
 * and 5 shatter stacked blocks into moving shards and later take away the last three blocks. The
 * battle starts either at the Zhanting Round count or when the stack gets high, and it records the
 * winner in PlayerPrefs before the end scene loads. The end scene's keys either start another game
 * or quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RoundTests : Play {
    [Fact]
    public void RoundFourShattersTheStackAtPieceFourAndTheLastThreeBlocksLater() {
        Load(1, 4);
        TransparentMana trans = Get<TransparentMana>("TransparentMana");
        Queue(1, 2, 2, 2, 2);
        // Kinds 2 for three squares, then an all-0 fourth entry; three drops bring the fourth
        // piece into play.
        Map.NEXTlist[3].IFnum = new int[5];
        for (int i = 0; i < 3; i++) Drop(0);
        Assert.Equal(4, Map.roundForrecord);
        Assert.True(GameObject.Find("Hand") != null && !trans.FireElf.activeSelf);
        Assert.Equal(12, Bottom.bottomList.Count);
        Run(75);
        Assert.Empty(Bottom.bottomList);
        // The twelve stacked blocks are gone and their cells are unmarked, leaving 54 marked
        // cells.
        Assert.Equal(54, Get<GridPoint>("GridPoint").PointGroup.Count(p => p.haveObject));
        GameObject[] shards = Engine.objects.Where(go => go.name == "suiPian(Clone)").ToArray();
        Assert.Equal(12, shards.Length);
        Assert.True(GameObject.Find("Hand") == null && trans.FireElf.activeSelf);
        Vector3[] from = shards.Select(s => s.transform.position).ToArray();
        Run(1);
        for (int i = 0; i < 12; i++) {
            Vector3 d = shards[i].transform.position - from[i];
            float z = shards[i].transform.eulerAngles.z * Mathf.Deg2Rad;
            // Each shard moves along its own rotated x axis: the step, projected on (cos z, sin
            // z), is positive.
            Assert.True(Mathf.Cos(z) * d.x + Mathf.Sin(z) * d.y > 0);
        }
        // Pieces keep landing until moveElf appears, which the test expects between pieces 8 and
        // 11.
        while (Map.roundForrecord < 12 && !trans.moveElf.activeSelf) {
            Queue(1, 2, 2, 2, 2);
            Drop(0);
        }
        Assert.InRange(Map.roundForrecord, 8, 11);
        int count = Bottom.bottomList.Count;
        Run(45);
        Assert.Equal(count - 3, Bottom.bottomList.Count);
        Assert.False(trans.moveElf.activeSelf);

        Load(1, 4);
        // Turning the first bar flat puts it at columns 6 to 3; two moves left give 4 to 1.
        Queue(5, 0, 0, 0, 0);
        Run(8);
        Run(1, KeyCode.UpArrow);
        Drop(-2);
        Queue(1, 0, 0, 0, 0);
        Run(8);
        Run(1, KeyCode.UpArrow);
        // The second bar lies flat at 5 to 8 and the square at 9 and 10, completing row 20 as ten
        // dice.
        Drop(2);
        Drop(4);
        Assert.Equal(10, Bottom.bottomList.Count(b => b.scores == 2));
        Run(75);
        Assert.All(Bottom.Full, f => Assert.Equal(0, f));
    }

    [Fact]
    public void RoundFiveShattersTheLastThreeBlocksThreeTimes() {
        Load(1, 5);
        TransparentMana trans = Get<TransparentMana>("TransparentMana");
        Queue(1, 2, 2, 2, 2);
        // Entry 0 is all kind 0, and every later square is kind 2.
        Map.NEXTlist[0].IFnum = new int[5];
        int events = 0, taken = 0;
        for (int piece = 0; piece < 20; piece++) {
            // Cycling five columns fills two rows for every five squares.
            Drop(new[] { -4, -2, 0, 2, 4 }[piece % 5]);
            Queue(1, 2, 2, 2, 2);
            if (!trans.moveElf.activeSelf) continue;
            int count = Bottom.bottomList.Count;
            Run(45);
            events++;
            taken += count - Bottom.bottomList.Count;
        }
        // Over 20 pieces, moveElf appears three times and takes three blocks each time.
        Assert.Equal((3, 9), (events, taken));
    }

    [Fact]
    public void FireUnderAThirdKindBlockLeavesTheIceCountSoTheLastThreeStillShatter() {
        Load(1, 5);
        // Each upright bar puts a fire block directly under a kind-2 block.
        Queue(5, 0, 0, 2, 1);
        Drop(-4);
        Queue(5, 2, 1, 2, 1);
        Drop(-2);
        Drop(0);
        Run(45);
        Assert.Equal(5, Bottom.bottomList.Count);
        Assert.Equal(3, Engine.objects.Count(go => go.name == "suiPian(Clone)"));
    }

    [Fact]
    public void BattleStartsAtRoundOrWhenTheStackReachesRowFourteen() {
        Load(1);
        Zhanting zhan = Get<Zhanting>("ZhanTing");
        // Lowering Round to 3 starts the battle when the third piece spawns.
        zhan.Round = 3;
        Queue(1, 0, 0, 0, 0);
        Drop(0);
        Assert.Equal(0, zhan.contactForFight);
        Drop(0);
        Assert.Equal(1, zhan.contactForFight);
        Assert.True(Piece.lockForSth);
        Assert.Null(Piece.GetComponent<Rigidbody2D>());
        var frozen = Cells();
        // Once fighting, the piece has no Rigidbody2D, and Down does not move it.
        Run(60, KeyCode.DownArrow);
        Assert.Equal(frozen, Cells());

        Load(1);
        zhan = Get<Zhanting>("ZhanTing");
        Queue(5, 0, 0, 0, 0);
        Drop(0);
        // Two upright bars fill column 5 from row 13 to row 20, which starts the battle at piece
        // three without changing Round.
        Drop(0);
        Assert.Equal(3, Map.roundForrecord);
        Assert.Equal(1, zhan.contactForFight);
    }

    [Fact]
    public void IceWinsALevelOneRoundShowsTheWinnerAndLoadsSceneThree() {
        Load(1);
        Get<Zhanting>("ZhanTing").Round = 2;
        FightSystem fight = Get<FightSystem>("FightSystem");
        CountScore count = Get<CountScore>("CountScore");
        Queue(1, 0, 0, 0, 0);
        Run(8);
        Run(1, KeyCode.DownArrow);
        for (int i = 0; i < 300 && fight.contactCount == 0; i++) Run(1);
        Assert.Equal(1, fight.contactCount);
        // Ice wins once, fire not at all, and the Round preference keeps 2.
        Assert.Equal((1, 0, 2), (PlayerPrefs.GetInt("Is", 0), PlayerPrefs.GetInt("Fs", 0), PlayerPrefs.GetInt("Round", 0)));
        Assert.True(count.IwinText.activeSelf);
        Assert.NotNull(GameObject.Find("IceElfwin(Clone)"));
        Run(1);
        Assert.Equal(2, fight.contactCount);
        // The end scene's ButtonMana appears between 190 and 210 frames, that is 3.8 to 4.2 s at
        // 0.02 s a frame.
        Run(190);
        Assert.Null(GameObject.Find("ButtonMana"));
        Run(20);
        Assert.NotNull(GameObject.Find("ButtonMana"));
    }

    [Theory]
    [InlineData(new[] { 2, 2, 2, 2 }, 0, 1)]
    [InlineData(new[] { 0, 0, 2, 2 }, 0, 0)]
    public void MoreFirePointsWinForTheFireAndEqualPointsForNoOne(int[] kinds, int iceWins, int fireWins) {
        Load(1);
        Get<Zhanting>("ZhanTing").Round = 2;
        Queue(1, kinds);
        Drop(0);
        Run(2);
        Assert.Equal((iceWins, fireWins, 2), (PlayerPrefs.GetInt("Is", 0), PlayerPrefs.GetInt("Fs", 0), PlayerPrefs.GetInt("Round", 0)));
    }

    [Fact]
    public void PlayAgainStartsTheNextLevelAndExitEndsTheRun() {
        Load(3);
        PlayerPrefs.SetInt("Round", 3);
        Run(1, KeyCode.P);
        // With Round 3, play again builds every entry with exactly one kind-1 tile, following the
        // round 3 rule.
        Assert.All(Map.NEXTlist, e => Assert.Equal(1, e.IFnum.Count(k => k == 1)));
        Load(3);
        Run(1, KeyCode.Q);
        Assert.True(Engine.quit);
    }
}
