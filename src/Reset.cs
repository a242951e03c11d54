/*
 * On start, sets the saved level "Round" back to 1 and sets the saved "Fs" and "Is" values to 0.
 */
using UnityEngine;

public class Reset : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.SetInt("Round", 1);
        PlayerPrefs.SetInt("Fs", 0);
        PlayerPrefs.SetInt("Is", 0);
    }
}
