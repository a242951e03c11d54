/*
 * Drops the falling piece quickly after the down key is pressed. Update records the press, and
 * FixedUpdate moves the piece's four blocks down one unit at a fixed pace until MapCreation raises
 * contactFastDown, which restores normal mode.
 */
using UnityEngine;

public class FastDown : MonoBehaviour
{
    private GameObject ObjectMap;
    private MapCreation MapScript;
    private L Lscript;

    private GameObject fightSys;
    private FightSystem fightScript;


    private int tempM;
    public int store;
    public bool lockforFast = true;
    private float speed = 0.02f;
    private float timeVal ;
    private bool downPressed;

    void Start ()
    {
        ObjectMap = GameObject.Find("MapCreation");
        MapScript = ObjectMap.GetComponent<MapCreation>();
        Lscript = MapScript.ChildScrip[0];

        fightSys = GameObject.Find("FightSystem");
        fightScript = fightSys.GetComponent<FightSystem>();
    }
	
	/// <summary>
	/// Keeps a press of the fast-drop key for the next fixed step, which may not run in the same
	/// frame.
	/// </summary>
	void Update ()
	{
	    if (Input.GetKeyDown(KeyCode.DownArrow)|| Input.GetKeyDown(KeyCode.S))
	    {
	        downPressed = true;
	    }
	}

	void FixedUpdate ()
	{
	    // MapCreation's flag ends fast mode and is cleared so it is handled once.
	    if (MapScript.contactFastDown == 1)
	    {
	        lockforFast = true;
	        speed = 0.02f;
	        MapScript.contactFastDown = 0;

	    }
	    if (downPressed)
	    {
	        downPressed = false;
        // When the fight system's flag is set, the press is dropped and nothing else runs in this
        // step.
        if (fightScript.contactFastDown == 1)
            {
                return;
            }
	        Lscript = MapScript.ChildScrip[0];


	        lockforFast = false;
	
	    }

	    if (lockforFast == false)
	    {
	        if (Lscript.lockForSth)
	        {
                return;
	        }

	        if (Lscript.lockMove)
	        {
                return;
	        }
   
            Lscript.checkCollide();
	        // The timer must exceed speed before each move. With a fixed step of 0.02 s and a
	        // start from 0, the timer reaches 0.02 (not greater) and then 0.04, so the blocks move
	        // every third step.
	        if (timeVal > speed)
	        {

	            for (var i = 0; i < 4; i++)
	            {
	                Lscript.Qita[i].transform.Translate(Vector3.up * (-1f), Space.World);
	            }
	            timeVal = 0;
	        }
	        else
	        {
	            timeVal += Time.fixedDeltaTime;
	        }
	    }

	   
	   
	}
}
