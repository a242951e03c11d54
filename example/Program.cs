using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;

/// <summary>
/// The plain text screen: each active sprite is one character, the first letter of its object's
/// name, at its rounded position (one cell a unit, a higher sortingOrder on top), over dots along
/// the lines; below that, the text of each active text object.
/// </summary>
public static class Screen {
    const int Left = -12, Right = 12, Top = 9, Bottom = -12;

    public static string Draw() {
        char[,] cells = new char[Top - Bottom + 1, Right - Left + 1];
        int[,] order = new int[Top - Bottom + 1, Right - Left + 1];
        for (int r = 0; r <= Top - Bottom; r++) {
            for (int c = 0; c <= Right - Left; c++) {
                cells[r, c] = ' ';
                order[r, c] = int.MinValue;
            }
        }
        List<string> texts = new List<string>();
        foreach (GameObject go in Engine.objects) {
            if (!go.activeInHierarchy) continue;
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line != null) {
                Vector3 a = line.points[0], b = line.points[1];
                int steps = (int)Math.Max(Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
                for (int k = 0; k <= steps; k++) {
                    Put(cells, order, a + (b - a) * ((float)k / Math.Max(steps, 1)), '.', int.MinValue + 1);
                }
            }
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null) Put(cells, order, go.transform.position, go.name[0], sprite.sortingOrder);
            TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
            if (text != null) texts.Add(Regex.Replace(text.text, "<[^>]*>", ""));
        }
        List<string> rows = new List<string>();
        for (int r = 0; r <= Top - Bottom; r++) {
            char[] row = new char[Right - Left + 1];
            for (int c = 0; c <= Right - Left; c++) row[c] = cells[r, c];
            rows.Add(new string(row).TrimEnd());
        }
        while (rows.Count > 0 && rows[0] == "") rows.RemoveAt(0);
        while (rows.Count > 0 && rows[rows.Count - 1] == "") rows.RemoveAt(rows.Count - 1);
        rows.Add("");
        rows.AddRange(texts);
        return string.Join("\n", rows);
    }

    static void Put(char[,] cells, int[,] order, Vector3 at, char c, int sortingOrder) {
        int row = Top - (int)Math.Floor(at.y + 0.5), column = (int)Math.Floor(at.x + 0.5) - Left;
        if (row < 0 || row > Top - Bottom || column < 0 || column > Right - Left) return;
        if (sortingOrder < order[row, column]) return;
        order[row, column] = sortingOrder;
        cells[row, column] = c;
    }
}

/// <summary>
/// The player's part: runs 50 frames a second, passes the terminal's keys in, redraws the screen
/// when it changes. print, Debug and exceptions go to standard error, or to game.log when that is
/// the terminal.
/// </summary>
public static class Program {
    static void Main() {
        if (!Console.IsErrorRedirected) Console.SetError(new StreamWriter("game.log") { AutoFlush = true });
        Engine.buildScene = Scenes.Build;
        Engine.Load(0);
        Console.Write("\x1b[2J");
        Stopwatch clock = Stopwatch.StartNew();
        string shown = null;
        while (!Engine.quit) {
            while (Console.KeyAvailable) {
                ConsoleKey key = Console.ReadKey(true).Key;
                string name = key == ConsoleKey.Enter ? "Return" : key == ConsoleKey.Spacebar ? "Space" : key.ToString();
                if (Enum.TryParse(name, out KeyCode code)) Engine.Press(code);
            }
            Engine.Frame();
            string screen = Screen.Draw();
            if (screen != shown) Console.Write("\x1b[H" + screen.Replace("\n", "\x1b[K\n") + "\x1b[K\x1b[J");
            shown = screen;
            long wait = Engine.frame * 20 - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
        Console.WriteLine();
    }
}
