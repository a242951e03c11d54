/*
 * One settled block: its object, grid cell, ice flag and score.
 */
using UnityEngine;

public class Anticlockwise
{
    public GameObject bottomObject;
    public int column;
    public int row;
    public bool ifIce;
    public int scores;
}
