/*
 * Runs scripted board events in rounds 4 and 5, taking the round from the PlayerPrefs key Round.
 * In round 4, one event starts when roundForrecord reaches 4 and shatters every settled block
 * after 1.5 s; another starts at a random value from 8 to 11. In round 5, three events start at
 * random values from 3 to 4, 8 to 11 and 17 to 20. Each of these randomly placed events waits 0.8
 * s and then removes the three newest settled blocks. An event starts only when BottomManager
 * reports finishBottom == 1, and it keeps all four pieces in ChildScrip locked until its timer
 * fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrokenIce : MonoBehaviour
{
    private GameObject ObjectMap;
    private MapCreation MapScript;

    private GameObject BottomMana;
    private BottomManager bottomScript;

    private GameObject gridObject;
    private GridPoint gridScript;



    private GameObject Transmana;
    private TransparentMana transCript;

    private GameObject Zhantin;
    private Zhanting zhanScript;

    public GameObject suiPian;
    public GameObject MoveHand;
    private int sum;


    private bool Full14;
    /// <summary>
    /// Each event runs at most once; its flag is cleared when the event starts or when Update
    /// disables it.
    /// </summary>
    private bool Iffirst3 = true;
    private bool Iffirst10 = true;
    private bool Iffirst20 = true;
    private bool Iffirst15 = true;
    private bool Iffirst = true;
    /// <summary>
    /// Each event has a timer and a lock, and the lock is true while the timer is idle. The timer
    /// is never reset, so an event's timed phase happens once.
    /// </summary>
    private float timeVall = 0;

    private bool timeVallock = true;
    private float timeValltwo = 0;
    private bool timeVallocktwo = true;
    private float timeVallthree = 0;
    private bool timeVallockthree = true;

    private float timeVallfour = 0;
    private bool timeVallockfour = true;
    private List<int> randList = new List<int>();

	void Start ()
    {
	    ObjectMap = GameObject.Find("MapCreation");
	    MapScript = ObjectMap.GetComponent<MapCreation>();

	    BottomMana = GameObject.Find("BottomManager");
	    bottomScript = BottomMana.GetComponent<BottomManager>();

	    gridObject = GameObject.Find("GridPoint");
	    gridScript = gridObject.GetComponent<GridPoint>();



	    Transmana = GameObject.Find("TransparentMana");
	    transCript = Transmana.GetComponent<TransparentMana>();
        
        Zhantin = GameObject.Find("ZhanTing");
        zhanScript = Zhantin.GetComponent<Zhanting>();

	    diJiLun = PlayerPrefs.GetInt("Round", 1);
	    print("dijilun"+ diJiLun);
	    // randList is filled only for rounds 4 and 5, the only rounds in which Update indexes it.
	    if (diJiLun == 4)
	    {
	        // Random.Range with ints excludes the maximum, so this gives 8 to 11.
	        randList.Add(Random.Range(8, 12));
        }
	    if(diJiLun ==5)
	    {
	        randList.Add(Random.Range(3, 5));
	        randList.Add(Random.Range(8, 12));
	        randList.Add(Random.Range(17, 21));
	    }


    }

    private int diJiLun;
	void Update ()
	{
	    if (diJiLun == 4)
	    {
	        // If Round is already at or below an event's trigger, that event is disabled so it never
	        // fires late.
	        if (zhanScript.Round <= 4)
	        {
	            Iffirst3 = false;
	            Iffirst10 = false;
	        }

	        if (zhanScript.Round <= randList[0])
	        {
	            Iffirst10 = false;
	        }
	    }

	    if (diJiLun == 5)
	    {
	        if (zhanScript.Round <= randList[0])
	        {
	            Iffirst = false;
	            Iffirst10 = false;
	            Iffirst20 = false;
	        }

	        if (zhanScript.Round <= randList[1])
	        {
	            Iffirst10 = false;
	            Iffirst20 = false;

	        }

	        if (zhanScript.Round <= randList[2])
	        {
	            Iffirst20 = false;

	        }
	    }

	    // Disabling runs before the event checks, so an event disabled this frame cannot start in
	    // the same frame.
	    if (diJiLun == 4)
	    {
	        ReadRound(4);
	        ReadRoundTwo(randList[0]);
	    }

	    if (diJiLun == 5)
	    {
	        ReadRoundFour(randList[0]);
	        ReadRoundTwo(randList[1]);
	        ReadRoundThree(randList[2]);

	    }
	       
	   

    }


    /// <summary>
    /// Shatters every settled block: frees its grid cell, lowers its row's ice count if it is ice
    /// not yet turned to Dice and spawns a fragment, then resets all indices.
    /// </summary>
    void ShatterAll()
    {
        // Each block's grid cell is freed and the block is destroyed at once, not queued through
        // waitForDestroy.
        for (var i = 0; i < bottomScript.bottomList.Count; i++)
        {
            var position = bottomScript.bottomList[i].bottomObject.transform.position;
            var x = bottomScript.bottomList[i].column;
            var y = bottomScript.bottomList[i].row;
            gridScript.PointGroup[y * 12 + x].haveObject = false;
            if (bottomScript.bottomList[i].scores == 1) bottomScript.Full[bottomScript.bottomList[i].row] -= 1;
	        Destroy(bottomScript.bottomList[i].bottomObject);
	        Instantiate(suiPian, position, Quaternion.identity);
	    }

	    bottomScript.bottomList.Clear();

	    // With the list cleared, every index in recordForFULL is stale, so all cells go back to
	    // 300.
	    for (var i = 0; i < 300; i++)
	    {
	        bottomScript.recordForFULL[i] = 300;
	    }
    }

    /// <summary>
    /// Removes the three newest settled blocks, but only when at least three ice blocks across rows
    /// 0 to 20 still score 1.
    /// </summary>
    void ShatterLastThree()
    {
        sum = 0;
        for (var i = 0; i <= 20; i++)
        {
            sum += bottomScript.Full[i];
        }
        if (sum >= 3)
        {
            // Walks from the last entry down to the third from last; with Count 7 that is indices
            // 6, 5 and 4. The list is shortened only afterwards, so these indices stay valid
            // during the walk.
            for (var i = bottomScript.bottomList.Count - 1; i > bottomScript.bottomList.Count - 4; i--)
            {
                var position = bottomScript.bottomList[i].bottomObject.transform.position;
                var x = bottomScript.bottomList[i].column;
                var y = bottomScript.bottomList[i].row;
                // Key into recordForFULL at 10 per row, while the grid uses 12 per row.
                var cell = y * 10 + x;
                gridScript.PointGroup[y*12+x].haveObject = false;
                if (bottomScript.bottomList[i].scores == 1) bottomScript.Full[bottomScript.bottomList[i].row] -= 1;
                Destroy(bottomScript.bottomList[i].bottomObject);
                Instantiate(suiPian, position, Quaternion.identity);
                    // Decrements stored indices above this block's recorded index, as
                    // BottomManager does after each removal.
                    for (var j = 0; j < 300; j++)
                    {
                        if (bottomScript.recordForFULL[j] > bottomScript.recordForFULL[cell] &&
                            bottomScript.recordForFULL[j] < 300)
                        {
                            bottomScript.recordForFULL[j]--;
                        }
                    }
            
		    }

	        // Removing from the end three times drops exactly the entries walked above.
	        for (var i = 0; i < 3; i++)
	        {
	            bottomScript.bottomList.RemoveAt(bottomScript.bottomList.Count - 1);
	        }
        }
    }

    /// <summary>
    /// The round-4 event at roundForrecord == piece shows the hand and fades the scene. After 1.5 s
    /// it restores the view, unlocks the pieces and shatters every settled block.
    /// </summary>
    void ReadRound(int piece)
    {
        if (MapScript.roundForrecord == piece && Iffirst3 && bottomScript.finishBottom == 1 )
        {
            // All four pieces are locked together, based on the first one's state.
            if (MapScript.ChildScrip[0].lockForSth == false)
            {
                for (var i = 0; i < 4; i++)
                {
                    MapScript.ChildScrip[i].lockForSth = true;
                }
            }
            MoveHand.SetActive(true);
            transCript.TransThem();
            transCript.TransStatic();
            timeVallock = false;
            Iffirst3 = false;
        }
       
	    // The timed phase adds frame time until the total passes 1.5 s, then finishes once and
	    // sets the lock back.
	    if (timeVallock == false)
	    {
	        if (timeVall > 1.5f)
	        {
	            transCript.disTransThem();
	            transCript.MoveToStatic();
	            MoveHand.SetActive(false);
	            for (var i = 0; i < 4; i++)
	            {
	                MapScript.ChildScrip[i].lockForSth = false;
	            }
	            ShatterAll();
	            timeVallock = true;
	        }
	        else
	        {
	          
	            timeVall += Time.deltaTime;
	        }
	    }
    }

    /// <summary>
    /// Same pattern as ReadRound, but with a 0.8 s wait and ShatterLastThree as its result.
    /// </summary>
    void ReadRoundTwo(int piece)
    {
        if (MapScript.roundForrecord == piece && Iffirst10 && bottomScript.finishBottom == 1)
        {
            if (MapScript.ChildScrip[0].lockForSth == false)
            {
                for (var i = 0; i < 4; i++)
                {
                    MapScript.ChildScrip[i].lockForSth = true;
                }
            }

            transCript.StaticToMove();
            timeVallocktwo = false;
            Iffirst10 = false;
        }
	    if (timeVallocktwo == false)
	    {
	        if (timeValltwo > 0.8f)
	        {
	            transCript.disTransThem();
	            transCript.MoveToStatic();
	            for (var i = 0; i < 4; i++)
	            {
	                MapScript.ChildScrip[i].lockForSth = false;
	            }
	            ShatterLastThree();
	            timeVallocktwo = true;
	        }
	        else
	        {
	            timeValltwo += Time.deltaTime;
	        }
	    }
	   
    }

    /// <summary>
    /// Like ReadRoundTwo, but without disTransThem when the timer ends; ReadRoundFour has the same
    /// shape.
    /// </summary>
    void ReadRoundThree(int piece)
    {
        if (MapScript.roundForrecord == piece && Iffirst20 && bottomScript.finishBottom == 1)
        {
            if (MapScript.ChildScrip[0].lockForSth == false)
            {
                for (var i = 0; i < 4; i++)
                {
                    MapScript.ChildScrip[i].lockForSth = true;
                }
            }
            transCript.StaticToMove();
            timeVallockthree = false;
            Iffirst20 = false;
        }
	    if (timeVallockthree == false)
	    {
	        if (timeVallthree > 0.8f)
	        {
	            transCript.MoveToStatic();
	            for (var i = 0; i < 4; i++)
	            {
	                MapScript.ChildScrip[i].lockForSth = false;
	            }
	            ShatterLastThree();
	            timeVallockthree = true;
	        }
	        else
	        {
	            timeVallthree += Time.deltaTime;
	        }
	    }
    }

    void ReadRoundFour(int piece)
    {
        if (MapScript.roundForrecord == piece && Iffirst && bottomScript.finishBottom == 1)
        {
            if (MapScript.ChildScrip[0].lockForSth == false)
            {
                for (var i = 0; i < 4; i++)
                {
                    MapScript.ChildScrip[i].lockForSth = true;
                }
            }
            transCript.StaticToMove();
            timeVallockfour = false;
            Iffirst = false;
        }
	    if (timeVallockfour == false)
	    {
	        if (timeVallfour > 0.8f)
	        {
	            transCript.MoveToStatic();
	            for (var i = 0; i < 4; i++)
	            {
	                MapScript.ChildScrip[i].lockForSth = false;
	            }
	            ShatterLastThree();
	            timeVallockfour = true;
	        }
	        else
	        {
	            timeVallfour += Time.deltaTime;
	        }
	    }
    }
}
