/*
 * Holds a fixed script of sixteen dialogue lines keyed 0 to 15. Each entry is a two-element array:
 * the first item names the speaker ("ice" or "fire") and the second is the text to show. The table
 * is filled in Awake, so it is ready before other scripts read it in their Start methods.
 * DialogueManager reads both slots by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    /// <summary>
    /// Keys must stay contiguous from 0, because the reader looks them up with an incrementing
    /// counter and stops only when it reaches 16. Adding a line also means changing that end value.
    /// </summary>
    public Dictionary<int,string[]> messages = new Dictionary<int, string[]>();
    
    void Awake()
    {
        // Entry 0 holds only spaces, so the first line shown is blank under the ice speaker.
        messages.Add(0, new string[] { "ice", "   " });
        messages.Add(1, new string[] { "ice", "I need your help to fight the fire elf! " });
        messages.Add(2, new string[] { "fire", "Funny, you're trying to get help from a human. " });
        messages.Add(3, new string[] { "ice", "These are the basic rules for you to access my skill power. " });
        messages.Add(4, new string[] { "ice", "Of course you know left arrow and right arrow. " });
        messages.Add(5, new string[] { "ice", "Up arrow = makes the blocks rotate." });
        messages.Add(6, new string[] { "ice", "Down arrow = makes the blocks fall faster." });
        messages.Add(7, new string[] { "ice", "You can also use key WASD." });
        messages.Add(8, new string[] { "ice", "Space = Hold function. " });
        messages.Add(9, new string[] { "fire", "But I can melt any ice blocks above my fire blocks. " });
        messages.Add(10, new string[] { "ice", "Don't be afraid of that, if you create a full row of ice blocks," });
        messages.Add(11, new string[] { "ice", "I'll have a chance to use my special skill. " });
        messages.Add(12, new string[] { "fire", "Ha! I don't even need to use my special skill to beat the likes of you!" });
        messages.Add(13, new string[] { "fire", "Tell you what...for the first round, I won't even use my special skill. " });
        messages.Add(14, new string[] { "fire","Let's see if you're good enough to survive even just a fraction of my power." });
        messages.Add(15, new string[] { "ice", "We'll see. "});

    }

    void Update()
    {

    }


}
