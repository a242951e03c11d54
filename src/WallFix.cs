/*
 * When the active piece's L script raises WallFixObject, searches outward for the nearest position
 * where all four cells are free. The search is breadth-first over shifts of the whole piece; the
 * cells are then moved there and L is asked to rebuild its grid record. The script waits while
 * lockForSth is true, which MapCreation clears on each spawn. On its first unlocked frame it binds
 * to the first child of the object named "blockCopy".
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WallFix : MonoBehaviour {
    public GameObject block;
    public GameObject two;
    L Lscript;
    bool jiezhi;
    int countForcheckbps;
    public bool lockForSth = true;
    public bool firstTime = true;
    public List<GridPoint.PointG> Tempgrid4 = new List<GridPoint.PointG>();
    /// <summary>
    /// Order in which the four neighbour shifts from rotaAdd_1 are tried, which decides which
    /// position wins when several are equally near.
    /// </summary>
    public int[] order = { 3, 1, 0, 2 };

    void Start () {
		
	}
	
	void Update () {
        if (lockForSth) {
            return;
        }
        if (firstTime) {
            block = GameObject.Find("blockCopy");
            two = block.transform.GetChild(0).gameObject;
            Lscript = two.GetComponent<L>();
            firstTime = false;
        }

        if (Lscript.WallFixObject) {
            // The queue always holds points in groups of four, one per cell, so each dequeue step
            // below takes out one whole candidate position.
            Lscript.queue.Clear();
            jiezhi = false;

            for (int i = 0; i < 4; i++) {
                Lscript.queue.Enqueue(Lscript.Nowbps[i]);
                // use marks positions already queued. Later shifts are marked only by cell 1's
                // square, so a shift is skipped once another shift has put cell 1 there.
                Lscript.use[Lscript.Nowbps[i].column, Lscript.Nowbps[i].row] = 1;
            }

            // At most 17 groups are examined. If none is free, the cells stay where they are, but
            // the flag is still cleared below.
            for (int iGrid = 0; iGrid < 17; iGrid++) { 
                if (Lscript.queue.Count < 1) {
                    break;
                }
                if (jiezhi == true) {
                    break;
                }
                else {
                    for (int i = 0; i < 4; i++) {
                        Lscript.Nowbps[i] = Lscript.queue.Peek();
                        Lscript.queue.Dequeue(); //丟到移動另外一空格後 刪除
                    }
                    int[] bpsAddCol = new int[5];
                    int[] bpsAddRow = new int[5];
                    countForcheckbps = 0;
                    for (int j = 0; j < 4; j++) //檢查 四個block的座標是否都是空格
                    {
                        if (Lscript.Nowbps[j].haveObject == false) {
                            countForcheckbps++;
                        }
                    }
                    // All four haveObject flags false means this group is a free spot. The loop
                    // stops before the next group, although this group's neighbours are still
                    // queued first.
                    if (countForcheckbps == 4) {
                        jiezhi = true;
                    }
                    //跑一圈
                    for (int i = 0; i < 4; i++) { //檢查周圍四格
                        bool borderbool = false;
                        int addColumn = Lscript.GridScript.rotaAdd_1[order[i]].addX;
                        int addRow = Lscript.GridScript.rotaAdd_1[order[i]].addY;

                        for (int j = 0; j < 4; j++)  //計算 四個block移動後的新座標
                        {
                            bpsAddCol[j] = addColumn + Lscript.Nowbps[j].column;
                            bpsAddRow[j] = addRow + Lscript.Nowbps[j].row;
                            // Columns 0 to 10 and rows 0 to 20 are accepted; a shift that takes
                            // any cell outside them is discarded.
                            if (bpsAddCol[j] < 0 || bpsAddCol[j] > 10) {
                                borderbool = true;
                            }
                            else if (bpsAddRow[j] < 0 || bpsAddRow[j] > 20) {
                                borderbool = true;
                            }
                        }

                        if (bpsAddCol[1] != -1) {
                            if (borderbool == false && Lscript.use[bpsAddCol[1], bpsAddRow[1]] == 0) {
                                Lscript.use[bpsAddCol[1], bpsAddRow[1]] = 1;
                                for (int j = 0; j < 4; j++) {
                                    // The grid list is read row by row with a stride of 12, so
                                    // column 3 in row 2 maps to index 27.
                                    int index = bpsAddRow[j] * 12 + bpsAddCol[j];
                                    Lscript.Nextbps[j] = Lscript.GridScript.GetGroup().ElementAt(index);
                                    Lscript.queue.Enqueue(Lscript.Nextbps[j]);

                                }
                            }
                        }
                        borderbool = false;
                    }
                }
            }
            // Moves the cells only when the last group examined was free; otherwise it leaves them
            // where they are.
            if(countForcheckbps == 4) {
                for (int j = 0; j < 4; j++) {
                    Lscript.Qita[j].transform.position = new Vector3(Lscript.Nowbps[j].x, Lscript.Nowbps[j].y, 0);
                }
            }
            
            // Updates L's grid record for the cells' new squares and lowers the trigger, so the
            // search runs once per request.
            Lscript.ifCreate = true;
            Lscript.CreateNowGrid4();
            Lscript.WallFixObject = false;
        }

    }
}
