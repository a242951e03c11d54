using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes as the example builds them; every test ends with no exception logged.
/// </summary>
public class Play : IDisposable {
    public static MapCreation Map { get { return MapCreation.Instance; } }
    public static L Piece { get { return Map.ChildScrip[0]; } }
    public static BottomManager Bottom { get { return Get<BottomManager>("BottomManager"); } }

    public static void Load(int scene, int round = 1) {
        PlayerPrefs.SetInt("Round", round);
        PlayerPrefs.SetInt("Fs", 0);
        PlayerPrefs.SetInt("Is", 0);
        Engine.buildScene = Scenes.Build;
        Engine.errors = 0;
        Engine.quit = false;
        Time.deltaTime = 0.02f;
        Engine.Load(scene);
    }

    public static void Run(int frames, KeyCode? key = null) {
        for (int i = 0; i < frames; i++) {
            if (key != null) Engine.Press(key.Value);
            Engine.Frame();
        }
    }

    public static T Get<T>(string name) where T : Component {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Sets the shape and tile kinds of the queue entries not yet in play.
    /// </summary>
    public static void Queue(int shape, params int[] kinds) {
        for (int i = Map.roundForrecord == 0 ? 0 : 1; i < 4; i++) {
            Map.NEXTlist[i].Next = shape;
            Map.NEXTlist[i].IFnum = kinds.Concat(new[] { 0 }).ToArray();
        }
    }

    /// <summary>
    /// The grid cells (column, row) of the active piece's blocks, in block order.
    /// </summary>
    public static List<(int, int)> Cells() {
        return Piece.Qita.Select(b => ((int)Math.Round(b.transform.position.x + 5.58f), (int)Math.Round(8.91f - b.transform.position.y))).ToList();
    }

    /// <summary>
    /// Lets the active piece leave the spawn row, moves it dx columns, drops it fast and runs
    /// until the next piece is in play.
    /// </summary>
    public static void Drop(int dx) {
        Run(8);
        for (int i = 0; i < Math.Abs(dx); i++) {
            Run(1, dx < 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
            Run(10);
        }
        Run(1, KeyCode.DownArrow);
        for (int i = 0; i < 3000 && !Piece.lockMove; i++) Run(1);
        Run(3);
    }

    public void Dispose() {
        Assert.Equal(0, Engine.errors);
    }
}
