/*
 * Draws a background grid once at start by cloning the target line prefab under this object, first
 * vertical lines, then horizontal ones.
 */
using UnityEngine;

public class BGline : MonoBehaviour
{
    public GameObject target;
    private LineRenderer[] backgroundLine = new LineRenderer[40];

	// Use this for initialization
	void Start ()
	{
	    // Eleven vertical lines one unit apart, at x from -5.08 to 4.92, each running from y 8.41
	    // down to -11.59.
	    for (var i = 0; i < 11; i++)
	    {
            GameObject Line = Instantiate(target, target.transform.position, Quaternion.identity);
            Line.transform.SetParent(this.gameObject.transform);
            backgroundLine[i] = Line.GetComponent<LineRenderer>();
            var x = -5.08f + i;
            backgroundLine[i].SetPosition(0, new Vector3(x, 8.41f, -2f));
            backgroundLine[i].SetPosition(1, new Vector3(x, -11.59f, -2f));
            
        }

        // Indices 12 to 32 give 21 horizontal lines, and slot 11 stays empty; i = 12 gives y =
        // 8.41 and i = 32 gives y = -11.59, matching the ends of the vertical lines.
        for (var i = 12; i < 33; i++)
        {
            GameObject Line = Instantiate(target, target.transform.position, Quaternion.identity);
            Line.transform.SetParent(this.gameObject.transform);
            backgroundLine[i] = Line.GetComponent<LineRenderer>();
            var y = 8.41f-i + 12;
            backgroundLine[i].SetPosition(0, new Vector3(-5.08f, y, -2f));
            backgroundLine[i].SetPosition(1, new Vector3(4.92f, y, -2f));

        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
