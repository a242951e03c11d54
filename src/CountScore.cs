/*
 * Shows the stored match score and, when the fight system signals the end, announces the winner
 * and later loads scene 3. Start lights one Liquid per fire win and one Star per ice win, using
 * the PlayerPrefs keys Fs and Is. Update compares the same two counts once contactCount is 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CountScore : MonoBehaviour
{
    public GameObject[] Star;
    public GameObject[] Liquid;

    private GameObject fightSys;
    private FightSystem fightScript;
    private float timeVal;
    private bool lockForTV = true;

    public GameObject FireElfwin;
    public GameObject FwinText;
    public GameObject IceElfwin;
    public GameObject IwinText;
    public GameObject Noonewin;

    private GameObject Transmana;
    private TransparentMana transCript;

    // Use this for initialization
    void Start ()
    {
        fightSys = GameObject.Find("FightSystem");
        fightScript = fightSys.GetComponent<FightSystem>();

        Transmana = GameObject.Find("TransparentMana");
        transCript = Transmana.GetComponent<TransparentMana>();
        

        var Fs = PlayerPrefs.GetInt("Fs",0);
        var Is = PlayerPrefs.GetInt("Is",0);
	    print("F I" + Fs + " " + Is);
        // Fs and Is must not exceed the lengths of Liquid and Star, or the indexing fails.
        for (var i = 0; i < Fs; i ++)
	    {
	         Liquid[i].SetActive(true);
	    }

	    for (var i = 0; i < Is; i++)
	    {
	        Star[i].SetActive(true);
	    }

	
	}
	
	// Update is called once per frame
	void Update () {
		if(fightScript.contactCount == 1)
	    {
	        var iceWins = PlayerPrefs.GetInt("Is" , 0);
	        var fireWins = PlayerPrefs.GetInt("Fs" , 0);
            
	        // Every outcome fades the scene the same way, and only the result shown differs; equal
	        // counts, including 0 to 0, show the draw object.
	        if (iceWins > fireWins)
	        {
	            transCript.TransThem();
	            transCript.TransFireelf();
	            Instantiate(IceElfwin, new Vector3(0.2f, 2.95f, 0f), Quaternion.identity);

	            IwinText.SetActive(true);
	        }
	        else  if(iceWins == fireWins)
	        {
	            transCript.TransThem();
	            transCript.TransFireelf();
	            Noonewin.SetActive(true);
	        }
	        else if (iceWins < fireWins)
	        {
	            transCript.TransThem();
	            transCript.TransFireelf();
	            Instantiate(FireElfwin, new Vector3(0.64f, 4.63f, 0f), Quaternion.identity);
	            FwinText.SetActive(true);
	        }
	        // Starts the 4-second countdown; timeVal is never reset, so the scene loads once the
	        // total passes 4 s.
	        lockForTV = false;
        }

	    if (lockForTV == false)
	    {
	        if (timeVal > 4f)
	        {
	            SceneManager.LoadScene(3);
	        }
	        else
	        {
	            timeVal += Time.deltaTime;
	        }
	    }
    }
}
