/*
 * Spawns falling four-cell pieces and keeps a four-entry queue of upcoming ones. Entry 0 becomes
 * the active piece under a new "blockCopy" object, and entries 1 to 3 are drawn small in three
 * preview slots. Each entry holds a shape number 0 to 5 and a prefab index for each cell, chosen
 * by rules that depend on the level saved in PlayerPrefs. Update spawns while lockForNext is
 * false. It then waits for the active piece's first cell to report lockMove, or for
 * HoldandMirror's firstHoldSignal, before it clears the previews, drops the front entry and
 * appends a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapCreation : MonoBehaviour {
    #region 1.數值初始化區
    int chooseBetweenIF;
    int chooseBetweenLetter;
    /// <summary>
    /// False means a spawn is due. Update sets it true after spawning and false again once the
    /// queue advances.
    /// </summary>
    bool lockForNext = false;
    /// <summary>
    /// Set to 1 each time the queue advances and never cleared in this class.
    /// </summary>
    public int contactFastDown;
    /// <summary>
    /// Set to 1 only when the queue advances without a hold.
    /// </summary>
    public int contactForBottom;//在SomeForTurn做出對應改變
    public int contactForZhan; //戰鬥初始化的變數
    #region 此區手動強制改變用
    /// <summary>
    /// Running counter appended to each active cell's name, so every spawned cell gets a distinct
    /// name.
    /// </summary>
    int roundForname = 0;
    #endregion
    /// <summary>
    /// Counts the spawns made from Update, so the first spawn makes it 1. Zhanting compares it
    /// against its target round.
    /// </summary>
    public int roundForrecord;
    #endregion
    #region 2.物件初始化區
    #region (1.)實體化物件
    /// <summary>
    /// Filled by SeeLetters with one world position per cell; only elements 0 to 3 are written.
    /// </summary>
    public Vector3[] blocks = new Vector3[5];//方塊生成的座標
    /// <summary>
    /// Cell prefabs, indexed by the values in StrForNext.IFnum. Levels 4 and 5 use indices up to 2,
    /// so at least three are needed there.
    /// </summary>
    public GameObject[] IF; //Prefab   事先決定型別  來手動確定方塊類型
    public GameObject Lblock;//Prefab   用來顯示NEXT的三組物件
    public GameObject Oblock;//Prefab   用來顯示NEXT的三組物件
    public GameObject Sblock;//Prefab   用來顯示NEXT的三組物件
    public GameObject Zblock;//Prefab   用來顯示NEXT的三組物件
    public GameObject Jblock;//Prefab   用來顯示NEXT的三組物件
    public GameObject Iblock;//Prefab   用來顯示NEXT的三組物件
    public GameObject block; //Prefab  簡單描述為方塊母體
    /// <summary>
    /// Only the first three entries are read, as the preview slot positions.
    /// </summary>
    public GameObject[] POS; //給予NEXT三組物件的座標
    public GameObject blockCopy; //目前操作中的母體方塊
    #endregion !!!其他物件有另外分類!!!

    #region (2.)Queue與List區
    /// <summary>
    /// Kept at four entries: Awake adds four, and each advance removes one before adding one.
    /// </summary>
    public List<StrForNext> NEXTlist = new List<StrForNext>();
    /// <summary>
    /// Only elements 0 to 2 are filled; preview entry i is placed at element i - 1.
    /// </summary>
    Vector3[] NextPosition = new Vector3[5];
    /// <summary>
    /// Between refreshes it holds exactly the three preview roots, which is why Update destroys
    /// three from the front.
    /// </summary>
    List<GameObject> theObjectOnNEXT = new List<GameObject>();//在NEXT物件的遊戲物件陣列
    /// <summary>
    /// L scripts of the active piece's four cells; element 4 is never assigned.
    /// </summary>
    public L[] ChildScrip = new L[5];
    List<GameObject> itemGo = new List<GameObject>();
    /// <summary>
    /// After each spawn, holds the four cells of the current piece in the order they were created.
    /// </summary>
    public List<GameObject> ChildGameObject = new List<GameObject>();
    /// <summary>
    /// The first spawn finds ChildGameObject empty, so it must skip removing the previous piece's
    /// cells.
    /// </summary>
    bool ifFirst = true;
    #endregion

    #region (3.)額外動作
    private bool keyForSuosuo = true;
    #endregion
    #endregion
    #region 3.【私有變數】-生成底倫的私有數
    /// <summary>
    /// Level read once in Awake; CreatNEXTlist uses it to choose cell prefab indices.
    /// </summary>
    int Dijilun; // 目前關卡
    #endregion

    #region 4.調用他物件
    //[1.]調取地面替換物件與他的指令碼
    private GameObject WallFix;             
    private WallFix WallFixScript;

    //[2.]調取地面的抓行與他的指令生
    public GameObject BottomMana;          
    public BottomManager bottomManascript;

    #endregion
    #region 5.
    #region 單例模式
    /// <summary>
    /// Set in Awake, so the most recently awoken instance wins.
    /// </summary>
    private static MapCreation instance;
    public static MapCreation Instance { get => instance; set => instance = value; } 
    #endregion
    #endregion

    private void Awake() {
        Instance = this;
        // Must be read before the loop below, because CreatNEXTlist branches on it. A missing key
        // gives level 1.
        Dijilun = PlayerPrefs.GetInt("Round", 1);
        // Four entries: one for the active piece and three for the preview.
        for (int i = 0; i < 4; i++) {   //等於創建一條新的鏈
            CreatNEXTlist();
        }
        for (int i = 0; i < 3; i++) {
            NextPosition[i] = POS[i].transform.position;
        }

        // Both objects are found by name, so they must exist and be active when Awake runs.
        WallFix = GameObject.Find("WallFix");
        WallFixScript = WallFix.GetComponent<WallFix>();

        BottomMana = GameObject.Find("BottomManager");
        bottomManascript = BottomMana.GetComponent<BottomManager>();
    }

    private void Update() {
        if (!lockForNext) { //鎖住一起
            // i = 0 spawns the active piece from NEXTlist[0]; i = 1 to 3 build previews of the
            // next three entries.
            for (int i = 0; i < 4; i++) {
                if (i == 0) {
                    roundForrecord++;  //計數器
                    //現在的第一個代表現在
                    ListDiYiGe(i);    //1
                }
                else {
                    NextNaSanGe(i);  //3
                }
            }
            lockForNext = true;      //上鎖，因為一連串要情節一起        
        }
        else {
            // Either a lockMove report from the active piece or a hold request advances the queue.
            if (ChildScrip[0].lockMove || HoldandMirror.Instance.firstHoldSignal) {
                #region 手動拉低一格速度的確定點
                int realChoose =3;     //這邊是for B的手動隨機區
                // A hold drops realChoose from 3 to 1, so contactForBottom below is not set.
                // Without a hold it stays 3 and is set.
                if (HoldandMirror.Instance.firstHoldSignal) {      //在自動穿入前應該速度要低一點點
                    realChoose = 1;
                    print("choice" + realChoose);
                }
                #endregion
                contactFastDown = 1;
                if (realChoose > 1) {
                    contactForBottom = 1;
                }

                // Previews are rebuilt from scratch on each spawn, so all three old ones are
                // removed here.
                for (int i = 0; i < 3; i++) {
                    Destroy(theObjectOnNEXT[0]);
                    theObjectOnNEXT.RemoveAt(0);
                }
                lockForNext = false;

                // Dropping the front entry moves the former first preview into the active
                // position. CreatNEXTlist then appends a fresh entry, keeping four.
                NEXTlist.RemoveAt(0);                 //用這個決定Next生成的形狀
                chooseBetweenLetter = Random.Range(0, 6); //推動下一個字母的生成
                CreatNEXTlist();
                // Re-arms the one-time HoldandMirror setup that ListDiYiGe runs on the next spawn.
                keyForSuosuo = true;
                Destroy(HoldandMirror.Instance.itemMirror);
            }
            // Cleared in every locked frame, so one hold signal advances the queue only once.
            HoldandMirror.Instance.firstHoldSignal = false;
        }
    }

    private void CreateItem(GameObject createGameObject, Vector3 createPosition, Quaternion createRotation) {
        GameObject createItem = Instantiate(createGameObject, createPosition, createRotation);
        createItem.transform.SetParent(this.gameObject.transform);
    }
    /// <summary>
    /// Writes the four cell positions for shape 0 to 5, one unit apart at the spawn height; any
    /// other value leaves the previous positions in place. For example, shape 0 is a column of
    /// three at x -0.58 plus a cell at x 0.42 beside the bottom one, and shape 5 is four in a
    /// column.
    /// </summary>
    public void SeeLetters(int chooseBetweenLetter) {//此段可以讓你決定生成的字母
        if (chooseBetweenLetter == 0) {
            blocks[0] = new Vector3(-0.58f, 7.91f, 0);
            blocks[1] = new Vector3(-0.58f, 6.91f, 0);
            blocks[2] = new Vector3(-0.58f, 5.91f, 0);
            blocks[3] = new Vector3(0.42f, 5.91f, 0);
        }
        if (chooseBetweenLetter == 1) {
            blocks[0] = new Vector3(-0.58f, 7.91f, 0);
            blocks[1] = new Vector3(-0.58f, 6.91f, 0);
            blocks[2] = new Vector3(0.42f, 7.91f, 0);
            blocks[3] = new Vector3(0.42f, 6.91f, 0);
        }
        if (chooseBetweenLetter == 2) {
            blocks[0] = new Vector3(-0.58f, 7.91f, 0);
            blocks[1] = new Vector3(-0.58f, 6.91f, 0);
            blocks[2] = new Vector3(0.42f, 7.91f, 0);
            blocks[3] = new Vector3(-1.58f, 6.91f, 0);
        }
        if (chooseBetweenLetter == 3) {
            blocks[0] = new Vector3(-0.58f, 7.91f, 0);
            blocks[1] = new Vector3(-0.58f, 6.91f, 0);
            blocks[2] = new Vector3(0.42f, 6.91f, 0);
            blocks[3] = new Vector3(-1.58f, 7.91f, 0);
        }
        if (chooseBetweenLetter == 4) {
            blocks[0] = new Vector3(0.42f, 7.91f, 0);
            blocks[1] = new Vector3(0.42f, 6.91f, 0);
            blocks[2] = new Vector3(0.42f, 5.91f, 0);
            blocks[3] = new Vector3(-0.58f, 5.91f, 0);
        }
        if (chooseBetweenLetter == 5) {
            blocks[0] = new Vector3(-0.58f, 7.91f, 0);
            blocks[1] = new Vector3(-0.58f, 6.91f, 0);
            blocks[2] = new Vector3(-0.58f, 5.91f, 0);
            blocks[3] = new Vector3(-0.58f, 4.91f, 0);
        }
    }

    /// <summary>
    /// Puts one randomly chosen cell prefab (index 0 to 2) at each of the four current positions,
    /// using whatever shape SeeLetters last wrote. The cells are parented to this object through
    /// CreateItem.
    /// </summary>
    private void Create() {
        for (int i = 0; i < 4; i++) {
            chooseBetweenIF = Random.Range(0, 3);
            CreateItem(IF[chooseBetweenIF], blocks[i], Quaternion.identity);
        }
    }

    #region 生成母體下的跟子遊戲物
    /// <summary>
    /// Builds the active piece from NEXTlist[i], where Update passes 0. A root named "blockCopy" is
    /// created at the origin with four cell children at the shape's positions. The method then
    /// links the cells' L scripts and unlocks the other controllers.
    /// </summary>
    public void ListDiYiGe(int i) {
        SeeLetters(NEXTlist[i].Next);

        lockForNext = true;

        blockCopy = Instantiate(block, new Vector3(0, 0, 0), Quaternion.identity);
        // WallFix finds the piece by this exact name.
        blockCopy.name = "blockCopy";

        for (int j = 0; j < 4; j++) {
            chooseBetweenIF = NEXTlist[i].IFnum[j];
            GameObject go = Instantiate(IF[chooseBetweenIF], blocks[j], Quaternion.identity);
            itemGo.Add(go);

            go.transform.SetParent(blockCopy.transform);
            go.name = go.name + " " + roundForname;
            roundForname++;
        }


        // Removes the previous piece's four cells, so indices 0 to 3 below refer to the new ones.
        if (!ifFirst) {
            for (int j = 0; j < 4; j++) {
                ChildGameObject.RemoveAt(0);
            }
        }

        for (int j = 0; j < 4; j++) {
            // Children come back in creation order, because each SetParent above appended its cell
            // as the last child.
            ChildGameObject.Add(blockCopy.transform.GetChild(j).gameObject);
            ChildScrip[j] = ChildGameObject[j].GetComponent<L>();
        }

        for (int j = 0; j < 4; j++) {
            for (int k = 0; k < 4; k++) {
                // Every cell's Qita list receives all four cells, itself included, in creation
                // order.
                ChildScrip[j].Qita.Add(ChildGameObject[k]);
            }
            // The cell built from blocks[1] becomes objectCenter for all four cells.
            ChildScrip[j].objectCenter = ChildGameObject[1];
        }

        for (int j = 0; j < 4; j++) {
            // Only cell 0 gets keyForGrid and ifCreate; repeating them inside the loop has the
            // same effect as setting them once.
            ChildScrip[0].keyForGrid = false;
            ChildScrip[0].ifCreate = true;
            ChildScrip[j].lockForSth = false;
            HoldandMirror.Instance.lockForSth = false;
            // WallFix.Update returns at once while its lockForSth is true, so this line starts it
            // for the new piece.
            WallFixScript.lockForSth = false;
        }
        ifFirst = false;

        // keyForSuosuo is true on the first spawn and is set true again each time Update advances
        // the queue.
        if (keyForSuosuo) {
            HoldandMirror.Instance.firstMirrorSiganl = false;
            HoldandMirror.Instance.suosuo = true;
            keyForSuosuo = false;
        }
    }
    #endregion

    /// <summary>
    /// Builds preview i (1 to 3). The six branches differ only in the display prefab and the shape
    /// number. Each one creates a root at the origin, adds four cells at the shape's full-size
    /// positions as children, then shrinks and places the root.
    /// </summary>
    private void NextNaSanGe(int i) {
        if (NEXTlist[i].Next == 0) {
            GameObject go = Instantiate(Lblock, new Vector3(0, 0, 0), Quaternion.identity);
            theObjectOnNEXT.Add(go);

            SeeLetters(0);

            for (int j = 0; j < 4; j++) {
                chooseBetweenIF = NEXTlist[i].IFnum[j];
                GameObject goG = Instantiate(IF[chooseBetweenIF], blocks[j], Quaternion.identity);
                goG.transform.SetParent(go.transform);
            }
            // With the root at the origin, scaling by 0.6 pulls every cell toward it. For example,
            // a cell at (-0.58, 7.91) ends up at (-0.348, 4.746) before the move below.
            go.transform.localScale *= 0.6f;
            go.transform.CenterOnChildren();
            // Preview 1 goes to slot 0 and preview 3 to slot 2, each 2 units lower in z than its
            // slot marker.
            go.transform.position = NextPosition[i - 1] - new Vector3(0, 0, 2);
        }
        if (NEXTlist[i].Next == 1) {
            GameObject go = Instantiate(Oblock, new Vector3(0, 0, 0), Quaternion.identity);
            theObjectOnNEXT.Add(go);

            SeeLetters(1);

            for (int j = 0; j < 4; j++) {
                chooseBetweenIF = NEXTlist[i].IFnum[j];
                GameObject goG = Instantiate(IF[chooseBetweenIF], blocks[j], Quaternion.identity);
                goG.transform.SetParent(go.transform);
            }
            go.transform.localScale *= 0.6f;
            go.transform.CenterOnChildren();
            go.transform.position = NextPosition[i - 1] - new Vector3(0, 0, 2);
        }
        if (NEXTlist[i].Next == 2) {
            GameObject go = Instantiate(Sblock, new Vector3(0, 0, 0), Quaternion.identity);
            theObjectOnNEXT.Add(go);

            SeeLetters(2);

            for (int j = 0; j < 4; j++) {
                chooseBetweenIF = NEXTlist[i].IFnum[j];
                GameObject goG = Instantiate(IF[chooseBetweenIF], blocks[j], Quaternion.identity);
                goG.transform.SetParent(go.transform);
            }
            go.transform.localScale *= 0.6f;
            go.transform.CenterOnChildren();
            go.transform.position = NextPosition[i - 1] - new Vector3(0, 0, 2);
        }
        if (NEXTlist[i].Next == 3) {
            GameObject go = Instantiate(Zblock, new Vector3(0, 0, 0), Quaternion.identity);
            theObjectOnNEXT.Add(go);

            SeeLetters(3);

            for (int j = 0; j < 4; j++) {
                chooseBetweenIF = NEXTlist[i].IFnum[j];
                GameObject goG = Instantiate(IF[chooseBetweenIF], blocks[j], Quaternion.identity);
                goG.transform.SetParent(go.transform);
            }
            go.transform.localScale *= 0.6f;
            go.transform.CenterOnChildren();
            go.transform.position = NextPosition[i - 1] - new Vector3(0, 0, 2);
        }
        if (NEXTlist[i].Next == 4) {
            GameObject go = Instantiate(Jblock, new Vector3(0, 0, 0), Quaternion.identity);
            theObjectOnNEXT.Add(go);

            SeeLetters(4);

            for (int j = 0; j < 4; j++) {
                chooseBetweenIF = NEXTlist[i].IFnum[j];
                GameObject goG = Instantiate(IF[chooseBetweenIF], blocks[j], Quaternion.identity);
                goG.transform.SetParent(go.transform);
            }
            go.transform.localScale *= 0.6f;
            go.transform.CenterOnChildren();
            go.transform.position = NextPosition[i - 1] - new Vector3(0, 0, 2);
        }
        if (NEXTlist[i].Next == 5) {
            GameObject go = Instantiate(Iblock, new Vector3(0, 0, 0), Quaternion.identity);
            theObjectOnNEXT.Add(go);

            SeeLetters(5);

            for (int j = 0; j < 4; j++) {
                chooseBetweenIF = NEXTlist[i].IFnum[j];
                GameObject goG = Instantiate(IF[chooseBetweenIF], blocks[j], Quaternion.identity);
                goG.transform.SetParent(go.transform);
            }
            go.transform.localScale *= 0.6f;
            go.transform.CenterOnChildren();
            go.transform.position = NextPosition[i - 1] - new Vector3(0, 0, 2);
        }
    }

    #region 鏈
    #region 結構
    /// <summary>
    /// One queue entry: Next is the shape number 0 to 5, and IFnum holds the prefab index for each
    /// cell. IFnum has five slots, but only 0 to 3 are filled or read.
    /// </summary>
    public class StrForNext {
        public const int numForThisMess = 5;   //此鏈中的可容子物件數量//else跟>時要手動更改      
        public int Next;                       //Next代表下一個形狀
        public int[] IFnum = new int[numForThisMess];   //決定顏色
    }
    #endregion

    #region 區分各鏈中隨機數
    /// <summary>
    /// Appends one entry with a random shape from 0 to 5 (the upper bound 6 is excluded) and
    /// per-cell prefab indices set by level. For a level outside 1 to 5, every index stays 0.
    /// </summary>
    public void CreatNEXTlist() {
        chooseBetweenLetter = Random.Range(0, 6);
        StrForNext strForNext = new StrForNext();
        strForNext.Next = chooseBetweenLetter;      //這行等於在外面另外一個代表母體方塊形狀的隨機數
        // Level 3: exactly one cell uses prefab 1, either the third or the second with equal odds,
        // and the rest use 0.
        if (Dijilun == 3) {                         //關卡3 2跟3
            int jackpot = Random.Range(0, 2);
            if (jackpot == 0) {
                strForNext.IFnum[0] = 0;
                strForNext.IFnum[1] = 0;
                strForNext.IFnum[2] = 1;
                strForNext.IFnum[3] = 0;
            }
            else if (jackpot == 1) {
                strForNext.IFnum[0] = 0;
                strForNext.IFnum[1] = 1;
                strForNext.IFnum[2] = 0;
                strForNext.IFnum[3] = 0;
            }
        }
        // Level 1: all four cells use prefab 0.
        if (Dijilun == 1) {                          //關卡1 無色界
            strForNext.IFnum[0] = 0;
            strForNext.IFnum[1] = 0;
            strForNext.IFnum[2] = 0;
            strForNext.IFnum[3] = 0;
        }
        if (Dijilun == 2) {                          //關卡2 2跟3
            for (int j = 0; j < 4; j++) {
                // Level 2: a draw below 2 (half the time) gives 0; otherwise a second draw gives 0
                // or 1. So each cell is 0 with odds 3/4 and 1 with odds 1/4.
                chooseBetweenIF = Random.Range(0, 4);

                if (chooseBetweenIF < 2) {
                    chooseBetweenIF = 0;
                }
                else if (chooseBetweenIF >= 2) {
                    chooseBetweenIF = Random.Range(0, 2);
                }

                strForNext.IFnum[j] = chooseBetweenIF;
            }
        }
        // Levels 4 and 5: each cell picks 0, 1 or 2 on its own.
        if (Dijilun == 4 || Dijilun == 5) {           //關卡4 5 正常戰鬥模式
            for (int numberofBlock = 0; numberofBlock < 4; numberofBlock++) {
                chooseBetweenIF = Random.Range(0, 3);
                strForNext.IFnum[numberofBlock] = chooseBetweenIF;
            }
        }
        NEXTlist.Add(strForNext);       //一組為一鏈，把他加去母體，最終這個鏈的組合一次只隨機一次


    }

    #endregion





    #endregion
}
