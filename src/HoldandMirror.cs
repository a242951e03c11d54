using UnityEngine;

/// <summary>
/// Space holds the active piece, once a piece: the first hold puts it aside and brings the next,
/// a later one swaps it with the held one. The held piece shows in the hold slot (itemMirror).
/// </summary>
public class HoldandMirror : MonoBehaviour {
    public bool lockForSth = true;
    public int holdtime;
    public bool firstHoldSignal;
    public bool firstMirrorSiganl;
    public bool suosuo;
    public GameObject itemMirror;
    public GameObject POS; //hold的座標
    MapCreation.StrForNext holdPiece;

    private static HoldandMirror instance;
    public static HoldandMirror Instance { get => instance; set => instance = value; }

    void Awake() {
        Instance = this;
    }

    void Update() {
        if (lockForSth) return;
        MapCreation MapScript = MapCreation.Instance;
        L Lscript = MapScript.ChildScrip[0];
        if (Input.GetKeyDown(KeyCode.Space) && holdtime == 0 && !Lscript.lockForSth && !Lscript.lockMove) {
            holdtime++;
            // Stops a fast drop, so it does not carry over to the removed piece or the next one.
            MapScript.contactFastDown = 1;
            Destroy(MapScript.blockCopy);
            MapCreation.StrForNext taken = MapScript.NEXTlist[0];
            if (holdPiece == null) {
                // MapCreation drops this entry from the queue and brings the next piece.
                firstHoldSignal = true;
            }
            else {
                MapScript.NEXTlist[0] = holdPiece;
                MapScript.ListDiYiGe(0);
                firstMirrorSiganl = false;
            }
            holdPiece = taken;
        }
        if (holdPiece != null && !firstMirrorSiganl) {
            Mirror(MapScript);
        }
    }

    /// <summary>
    /// Builds the held piece in the hold slot as MapCreation builds a NEXT preview.
    /// </summary>
    void Mirror(MapCreation MapScript) {
        Destroy(itemMirror);
        itemMirror = new GameObject("itemMirror");
        MapScript.SeeLetters(holdPiece.Next);
        for (int j = 0; j < 4; j++) {
            GameObject goG = Instantiate(MapScript.IF[holdPiece.IFnum[j]], MapScript.blocks[j], Quaternion.identity);
            goG.transform.SetParent(itemMirror.transform);
        }
        itemMirror.transform.localScale *= 0.6f;
        itemMirror.transform.CenterOnChildren();
        itemMirror.transform.position = POS.transform.position - new Vector3(0, 0, 2);
        firstMirrorSiganl = true;
    }
}
