/*
 * Records the four blocks of each landed piece and applies the fire and ice rules to them. When
 * MapCreation raises contactForBottom, Update copies the current piece's blocks into bottomList,
 * counts ice blocks per row in full, and maps each ice cell to its bottomList index in
 * recordForFULL. fireSkill then melts any recorded ice directly under each fire block and removes
 * the fire blocks. iceSkill turns each row of ten ice blocks into Dice, and the queued objects are
 * destroyed. finishBottom is 1 only after this pass, and BrokenIce checks it before starting an
 * event.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottomManager : MonoBehaviour
{
    public GameObject melt;

    public bool RealoverFall;

    public List<Anticlockwise> bottomList = new List<Anticlockwise>();

    private GameObject ObjectMap;
    private MapCreation MapScript;
    private L Lscript;

    /// <summary>
    /// Per-row count of ice blocks that still score 1; iceSkill acts when a row reaches 10.
    /// </summary>
    private int[] full = new int[25];

    public int[] Full
    {
        set { this.full = value; }
        get { return this.full; }
    }


    /// <summary>
    /// Maps the cell key row * 10 + column to an index in bottomList, with 300 marking a cell that
    /// has no recorded ice block. Each removal from bottomList must decrement the stored indices
    /// above the removed one.
    /// </summary>
    public int[] recordForFULL = new int [300];



    public GameObject Dice;

    /// <summary>
    /// bottomList indices of fire blocks from the latest piece; fireSkill removes every entry.
    /// </summary>
    private List<int> fireWhere = new List<int>();

    public List<GameObject> waitForDestroy =new List<GameObject>();

    public int finishBottom;


    // Use this for initialization
    void Start ()
	{
	    ObjectMap = GameObject.Find("MapCreation");
	    MapScript = ObjectMap.GetComponent<MapCreation>();
	    for (var i = 0; i < 20; i++)
	    {
	        full[i] = 0;
	    }

      

	    // Every cell starts as 300 because 0 is a valid bottomList index.
	    for (var i = 0; i < 300; i++)
	    {
	        recordForFULL[i] = 300;
	    }


	}
	
	// Update is called once per frame
	void Update () {
	    if (MapScript.contactForBottom == 1)
	    {
            finishBottom = 0;
	        // The piece that just landed: Qita holds its block objects and NOWgrid4 their cells,
	        // matched by index.
	        Lscript = MapScript.ChildScrip[0];
	        for (var i = 0; i < 4; i++)
	        {
	            var block = new Anticlockwise();
	            block.bottomObject = Lscript.Qita[i];
	            block.column = Lscript.NOWgrid4[i].column;
	            block.row = Lscript.NOWgrid4[i].row;
	            // Blocks are classed by the first letter of their object name. The index stored is
	            // Count before the Add, which is the block's own position in the list.
	            if (Lscript.Qita[i].name.Substring(0, 1) == "i")
	            {
	                full[block.row] += 1;
	                block.ifIce = true;
	                block.scores = 1;
	                recordForFULL[block.row * 10 + block.column] = bottomList.Count;
	            }
	            else if (Lscript.Qita[i].name.Substring(0, 1) == "f")
	            {
	                block.ifIce = false;
	                block.scores = 0;
	                fireWhere.Add(bottomList.Count);
	            }

	            bottomList.Add(block);
	        }
	        fireSkill();
	        iceSkill();
	        // Count is read once, so the loop removes exactly the entries present now, taking the
	        // head each time.
	        var destroyCount = MapScript.bottomManascript.waitForDestroy.Count;
	        for (var i = 0; i < destroyCount; i++)
	        {
	            var doomed = MapScript.bottomManascript.waitForDestroy[0];
	            MapScript.bottomManascript.waitForDestroy.RemoveAt(0);
	            Destroy(doomed);
	        }

	        MapScript.contactForBottom = 0;
            RealoverFall = false;
            finishBottom = 1;
	    }
	}

    /// <summary>
    /// For each fire block in list order, melts the recorded ice block in the cell below, if there
    /// is one, then removes the fire block itself. x and y are read before any removal.
    /// </summary>
    void fireSkill()
    {
		if (fireWhere.Count > 0)
	    {
	        var Fcount = fireWhere.Count;
	        for (var i = 0; i < Fcount; i++)
	        {
	            var x = bottomList[fireWhere[0]].column;
	            var y = bottomList[fireWhere[0]].row;
                if (Lscript.GridScript.PointGroup[(y - 1) * 12 + x] == null)
                {
                    print("NULL: y: " + (y - 1) + " x: " + x);
                }
	            // This is the cell below the fire block; recordForFULL uses 10 keys per row while
	            // PointGroup uses 12.
	            if (Lscript.GridScript.PointGroup[(y - 1) * 12 + x].haveObject == true)
	            {
	                var cell = (y - 1) * 10 + x;
	                if (recordForFULL[cell] < 300)
	                {
	                    waitForDestroy.Add(bottomList[recordForFULL[cell]].bottomObject);
	                    var sr = bottomList[recordForFULL[cell]].bottomObject.GetComponent<SpriteRenderer>();
	                    sr.sortingOrder = -12;
	                    var position = bottomList[recordForFULL[cell]].bottomObject.transform.position;
	                    Instantiate(melt, position, Quaternion.identity);
	                    bottomList[recordForFULL[cell]].bottomObject.tag = "zz";
	                    Lscript.GridScript.PointGroup[(y - 1) * 12 + x].haveObject = false;
	                    // RemoveAt shifts later entries down by one, so stored indices above the
	                    // removed one are decremented to stay aligned; for example, removing index
	                    // 2 turns a stored 4 into 3.
	                    for (var j = 0; j < 300; j++)
	                    {
	                        if (recordForFULL[j] > recordForFULL[cell] && recordForFULL[j] < 300)
	                        {
	                            recordForFULL[j]--;
	                        }
	                    }

	                    // Fire indices are shifted too, including fireWhere[0], so it still points
	                    // at the current fire block afterwards.
	                    for (var j = 0; j < fireWhere.Count; j++)
	                    {
	                        if (fireWhere[j] > recordForFULL[cell] && fireWhere[j] < 300)
	                        {
	                            fireWhere[j]--;
	                        }
	                    }

	                    // A Dice block's row count was already reset when its row turned.
	                    if (bottomList[recordForFULL[cell]].scores == 1) full[y - 1] -= 1;
	                    bottomList.RemoveAt(recordForFULL[cell]);
	                    recordForFULL[cell] = 300;
	                }
	            }

	            var br = bottomList[fireWhere[0]].bottomObject.GetComponent<SpriteRenderer>();
	            br.sortingOrder = -12;
	            bottomList[fireWhere[0]].bottomObject.tag = "zz";
	           
                waitForDestroy.Add(bottomList[fireWhere[0]].bottomObject);
	            // Frees the fire block's own cell; fire blocks are never entered in recordForFULL.
	            Lscript.GridScript.PointGroup[y * 12 + x].haveObject = false;
	            for (var j = 0; j < 300; j++)
	            {
	                if (recordForFULL[j] > fireWhere[0] && recordForFULL[j] < 300)
	                {
	                    recordForFULL[j]--;
	                }
	            }

	            for (var j = 0; j < fireWhere.Count; j++)
	            {
	                if (fireWhere[j] > fireWhere[0] && fireWhere[j] < 300)
	                {
	                    fireWhere[j]--;
	                }
	            }

                bottomList.RemoveAt(fireWhere[0]);
                fireWhere.RemoveAt(0);
	        }
	    }
	}

    /// <summary>
    /// Scans rows 20 down to 0. In each row holding ten ice blocks in columns 1 to 10, every
    /// block's object is swapped for a new Dice at its grid point. The entries stay in bottomList
    /// and recordForFULL with scores 2.
    /// </summary>
    void iceSkill()
    {
        for (var i = 20; i >= 0; i--)
        {
            if (full[i] == 10)
            {
                // The count is reset first because the converted blocks now score 2 and must not
                // be counted again.
                full[i] = 0;
                
                for (var j = i * 10 + 1; j <= i * 10 + 10; j++)
                {
                    
                    var num = recordForFULL[j];
                    print("full column" + i);
                    print("num" + num);
                    print("BOcount" + bottomList.Count);
                    var column = bottomList[num].column;
                    var row = bottomList[num].row;
                    print(
                        "FFFFFF" + j + "x " + column + " y " + row);
                    var point = Lscript.GridScript.PointGroup[row*12+column];
                    
                    var iceposition = new Vector3(point.x, point.y, 0f);
                    var dice = Instantiate(Dice, iceposition, Quaternion.identity);
                    dice.tag = "ice";
                    dice.transform.SetParent(this.gameObject.transform);

                    // The old object is only queued here; Update destroys it after both passes.
                    waitForDestroy.Add(bottomList[num].bottomObject);
                    bottomList[num].bottomObject = dice;
                    bottomList[num].scores = 2;
                }
            }
        }
    }
}
