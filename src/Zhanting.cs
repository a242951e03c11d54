/*
 * Watches BottomManager's Full array. Once any of its first 15 entries becomes positive, it sets a
 * stop for the next spawned piece. When MapCreation's spawn counter reaches that number and the
 * piece is still unlocked, its four cells are locked, drawn at sorting order -12 and stripped of
 * their 2D physics components. contactForFight is then raised to 1.
 */
using UnityEngine;

public class Zhanting : MonoBehaviour {
    public bool ToStop;
    /// <summary>
    /// Because of this default, the stop also happens on the 30th spawn if no Full entry has turned
    /// positive by then.
    /// </summary>
    private int round = 30;
    public int contactForFight;
    GameObject ObjectMap;
    MapCreation MapScript;
    L Lscript;
    bool firstEnter = true;

    public int Round {
        get { return round;  }
        set { round = value; }
    }
    void Start () {
        ObjectMap = GameObject.Find("MapCreation");
        MapScript = ObjectMap.GetComponent<MapCreation>();
	}
	
	void Update () {
        for (int i = 0; i <= 14; i++) {
            // firstEnter makes only the first positive entry count, and Full must have at least 15
            // elements.
            if(MapScript.bottomManascript.Full[i] > 0 && firstEnter) { 
                round = MapScript.roundForrecord + 1;
                firstEnter = false;
            }
           
        }
        // The loop sets cell 0's lockForSth to true, so this check keeps the block from running
        // again on later frames for the same piece.
        if (MapScript.roundForrecord == round && !MapScript.ChildScrip[0].lockForSth) {
            for (int i = 0; i < 4; i++) {
                MapScript.ChildScrip[i].lockForSth = true;

                MapScript.ChildScrip[0].Qita[i].GetComponent<SpriteRenderer>().sortingOrder = -12;

                Destroy(MapScript.ChildScrip[0].Qita[i].GetComponent<Rigidbody2D>());
                Destroy(MapScript.ChildScrip[0].Qita[i].GetComponent<BoxCollider2D>());
            }
            contactForFight = 1;
        }
    }
}
