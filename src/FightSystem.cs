using UnityEngine;

/// <summary>
/// Decides the round once Zhanting starts the battle: stores the winner and the next level, then
/// raises contactCount to 1 for one frame so that CountScore shows the result.
/// </summary>
public class FightSystem : MonoBehaviour {
    public int contactFastDown;
    public int contactCount;

    private Zhanting zhanScript;
    private BottomManager bottomScript;

    void Start() {
        zhanScript = GameObject.Find("ZhanTing").GetComponent<Zhanting>();
        bottomScript = GameObject.Find("BottomManager").GetComponent<BottomManager>();
    }

    void Update() {
        if (contactCount == 1) {
            contactCount = 2;
        }
        else if (contactCount == 0 && zhanScript.contactForFight == 1) {
            contactFastDown = 1;
            // Ice scores its blocks (2 for a block of a full row); fire scores each block that is
            // not ice, since fire blocks themselves melt away.
            int icePoints = 0;
            int firePoints = 0;
            foreach (Anticlockwise item in bottomScript.bottomList) {
                if (item.ifIce) {
                    icePoints += item.scores;
                }
                else {
                    firePoints++;
                }
            }
            if (icePoints > firePoints) {
                PlayerPrefs.SetInt("Is", PlayerPrefs.GetInt("Is", 0) + 1);
            }
            else if (firePoints > icePoints) {
                PlayerPrefs.SetInt("Fs", PlayerPrefs.GetInt("Fs", 0) + 1);
            }
            PlayerPrefs.SetInt("Round", PlayerPrefs.GetInt("Round", 1) + 1);
            contactCount = 1;
        }
    }
}
