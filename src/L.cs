/*
 * Controls one falling piece made of the four block objects listed in Qita. Update drops the piece
 * one unit each time its timer fires, FixedUpdate handles rotation and held left/right moves, and
 * the trigger callback blocks sideways motion. CreateNowGrid4 turns block positions into grid
 * cells, which are checked against GridPoint's flat cell list indexed row * 12 + column. When a
 * cell below any block is occupied, whenCollide writes the four cells into the grid, locks the
 * blocks and tags them "ice", and later pieces test against them. The four L scripts keep one
 * another in step by writing the same flags (Pengbi, WallFixadd, lockMove) on all four blocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class L : MonoBehaviour {
    public int count;
    public GameObject objectCenter;
    /// <summary>
    /// Filled from Qita on the first FixedUpdate after lockForSth clears. Every flag write goes to
    /// all four scripts, so each block of the piece agrees on Pengbi, WallFixadd and lockMove.
    /// </summary>
    public L cube0Script;
    public L cube1Script;
    public L cube2Script;
    public L cube3Script;
    GameObject bianBian;
    int collisionname;
    public bool lockMove;
    bool lockForQ = false;
    /// <summary>
    /// Set by OnTriggerEnter2D when an "ice" block is touched from another column. It is cleared
    /// only when the left/right grid check finds the target cells free, and while it is true
    /// horizontal moves are skipped.
    /// </summary>
    public bool Pengbi;
    /// <summary>
    /// While this is true, grid bookkeeping is skipped (cell lists, collision checks and grid-based
    /// rotation), and the piece moves only by its transform.
    /// </summary>
    public bool keyForGrid = true;
    /// <summary>
    /// Fall timer. It starts at 0.4, so the first fall comes after about 0.1 s of frame time. Later
    /// falls come every 0.5 s.
    /// </summary>
    float timeVal = 0.4f;
    /// <summary>
    /// Horizontal repeat timer fed by fixedDeltaTime. It starts at 0.5, so the first held move
    /// happens at once, and each later one needs 0.2 s.
    /// </summary>
    float timeValMove = 0.5f;
    /// <summary>
    /// CreateNowGrid4 rebuilds only when this is true and clears it afterwards, so callers set it
    /// just before each call.
    /// </summary>
    public bool ifCreate;

    public GridPoint GridScript;
    public GameObject GridObject;
    public bool WallFixObject;
    public bool WallFixadd;

    /// <summary>
    /// Current cells of the four blocks, in the same order as Qita. Entry 1 is the rotation pivot
    /// in AfterRotate.
    /// </summary>
    public List<GridPoint.PointG> NOWgrid4 = new List<GridPoint.PointG>();
    /// <summary>
    /// Target cells computed by AfterRotate before a rotation is applied or refused.
    /// </summary>
    public List<GridPoint.PointG> Tempgrid4 = new List<GridPoint.PointG>();

    public List<GameObject> Qita = new List<GameObject>();

    public int sum;

    // 防止开局方块乱飞
    //PLS不要在游戏画面Hierarchy期间勾选LockForSth!!!会导致方块乱飞(scene不刷新)  
    public bool lockForSth = true;

    //for rotate : your+addNum = new point
    GridPoint.RotaAddNum sideOffset = new GridPoint.RotaAddNum();
    GridPoint.RotaAddNum cornerOffset = new GridPoint.RotaAddNum();
    private MapCreation MapCreScript;
    private GameObject mapCreation;
    /// <summary>
    /// Starts at 0 and is only ever set to 1, which happens once FastDown's lockforFast reads
    /// false. At 1, both timed falling and horizontal moves stop.
    /// </summary>
    private int falllock;
    private WallFix WallFixScript;
    private GameObject wallFix;
    private HoldandMirror HoMirrorScript;
    private GameObject holdandmirror;
    private GameObject fastdown;
    private FastDown fastScript;



    // 算parents 附近block的set
    // 还需要一个两两对应关系的set
    // A = 3个set的Union  B = 排除3个Intersect的set
    public int[,] use = new int[30, 30];
    public List<GridPoint.PointG> Nowbps = new List<GridPoint.PointG>();
    public List<GridPoint.PointG> Nextbps = new List<GridPoint.PointG>();
    public Queue<GridPoint.PointG> queue = new Queue<GridPoint.PointG>();
    private bool ifFirst = true;

    /// <summary>
    /// Runs per frame and advances the fall timer by the frame's time. A step happens once timeVal
    /// reaches 0.5, then the timer restarts at 0.
    /// </summary>
    void Update() {

        if (lockForSth) return;

        // UpdateGridScore that move by MapCreation
        if (ifFirst) {
            // Builds the cell list (this has effect only if ifCreate is already set), then
            // resolves scene objects by name or tag. ifFirst is never cleared in this class, so
            // these lookups repeat on every unlocked frame.
            CreateNowGrid4();
            mapCreation = GameObject.Find("MapCreation");
            MapCreScript = mapCreation.GetComponent<MapCreation>();

            GridObject = GameObject.FindGameObjectWithTag("GridPoint");
            GridScript = GridObject.GetComponent<GridPoint>();

            wallFix = GameObject.Find("WallFix");
            WallFixScript = wallFix.GetComponent<WallFix>();

            holdandmirror = GameObject.Find("HoldandMirror");
            HoMirrorScript = holdandmirror.GetComponent<HoldandMirror>();

            fastdown = GameObject.Find("FastDown");
            fastScript = fastdown.GetComponent<FastDown>();
        }

        // A landed piece stops here, so it never falls or checks collisions again.
        if (lockMove) return;

        // Collision is tested before the fall, so a block above an occupied cell locks instead of
        // moving into it.
        if (!keyForGrid) checkCollide();
        if (fastScript.lockforFast == false) {
            falllock = 1;
        }
        // 方块的下移
        if (timeVal >= 0.5f) {
            // After each fall the cell list is rebuilt, so the next checkCollide sees the new
            // rows.
            if (falllock == 0) {
                Fall();
                if (!keyForGrid) {
                    ifCreate = true;
                    CreateNowGrid4();
                }
            }
            timeVal = 0;
        }
        else {
            timeVal += Time.deltaTime;
        }
    }

    void FixedUpdate() {
        if (lockForSth) return;

        // Runs once and needs at least four entries in Qita before the cube scripts can be read.
        if (!lockForQ) {
            cube0Script = Qita[0].GetComponent<L>();
            cube1Script = Qita[1].GetComponent<L>();
            cube2Script = Qita[2].GetComponent<L>();
            cube3Script = Qita[3].GetComponent<L>();
            lockForQ = true;
        }
        // 不允许后方块移动
        if (lockMove) return;

        // 获得方块的center
        Vector3 Center = objectCenter.transform.position;

        // 按了键盘↑旋转
        // for letter I
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) {
            // Piece type 1 never rotates.
            if (MapCreScript.NEXTlist[0].Next == 1) {
                return;
            }

            if (!keyForGrid) {
                // Decide Point again after rotation
                AfterRotate();

                // 更新算法用的两个数据cpoint
                for (int i = 0; i < 30; i++) {
                    for (int j = 0; j < 30; j++) {
                        use[i, j] = 0;
                    }
                }
                Nowbps = new List<GridPoint.PointG>(Tempgrid4);
                Nextbps = new List<GridPoint.PointG>(Tempgrid4);

                // Together the two loops leave WallFixadd true on all four blocks if any target
                // cell is occupied, and false if all are free. The second loop runs last, so one
                // occupied cell wins. Example: with cells free, free, occupied, free, the first
                // loop clears the flag and the second sets it.
                for (int i = 0; i < 4; i++) {
                    if (Nowbps[i].haveObject == false) {
                        cube0Script.WallFixadd = false;
                        cube1Script.WallFixadd = false;
                        cube2Script.WallFixadd = false;
                        cube3Script.WallFixadd = false;
                    }
                }
                for (int i = 0; i < 4; i++) {
                    if (Nowbps[i].haveObject == true) {
                        WallFixObject = true;
                        cube0Script.WallFixadd = true;
                        cube1Script.WallFixadd = true;
                        cube2Script.WallFixadd = true;
                        cube3Script.WallFixadd = true;

                    }
                }
                WallFixScript.firstTime = true;

                // Fix Concept...不能旋转,不让横向移动
                if (WallFixadd) {

                    // An occupied target cell cancels the rotation.
                    return;
                }
                // Type 5 blocks are placed directly on the target cells from AfterRotate's fixed
                // offset tables rather than rotated.
                if (MapCreScript.NEXTlist[0].Next == 5) {
                    for (int i = 0; i < 4; i++) {
                        Qita[i].transform.position = new Vector3(Tempgrid4[i].x, Tempgrid4[i].y, 0);
                    }
                    ifCreate = true;
                    // Update grid information
                    CreateNowGrid4();
                }
            }
            // Type 5 never uses RotateAround, even when keyForGrid is true.
            if (MapCreScript.NEXTlist[0].Next == 5) {
                return;
            }
            if (WallFixadd) {
                return;
            }
            // Rotate
            transform.RotateAround(Center, new Vector3(0, 0, 1), -90f);
            // After the -90° turn about Z through objectCenter, which is clockwise on screen, the
            // cell list is rebuilt from the blocks' new positions.
            ifCreate = true;
            // Update grid information
            CreateNowGrid4();

        }

        // Rebuilt every fixed step, so the horizontal checks start from the blocks' actual
        // positions.
        if (!keyForGrid) {
            ifCreate = true;
            CreateNowGrid4();
        }

        // 左右移动
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
            // Horizontal moves stop once falllock is 1, and also while the first block is still in
            // row 1.
            if (falllock == 1) {
                return;
            }
            if (cube0Script.NOWgrid4[0].row == 1)
                return;
            int collide = 0;
            if (!keyForGrid) {

                // Checks the cell one column left of each block. Any occupied cell keeps Pengbi as
                // it is; otherwise Pengbi is cleared on all four blocks. Example: a block at row
                // 5, column 3 checks index 5 * 12 + 2 = 62.
                for (int i = 0; i < 4; i++) {
                    int tempColumn = NOWgrid4[i].column - 1;
                    int tempRow = NOWgrid4[i].row;


                    if (GridScript.GetGroup().ElementAt(tempRow * 12 + tempColumn).haveObject == true) {
                        collide = 1;
                        break;
                    }
                }
                if (collide == 0) {
                    cube0Script.Pengbi = false;
                    cube1Script.Pengbi = false;
                    cube2Script.Pengbi = false;
                    cube3Script.Pengbi = false;
                }
            }
            // move效果一帧只生效一次
            if (Pengbi) return;
            // A held key repeats every 0.2 s. The NOWgrid4 columns are shifted by one rather than
            // recomputed, matching the one-unit translate.
            if (timeValMove >= 0.2f) {
                transform.Translate(Vector3.right * -1f, Space.World);
                timeValMove = 0;
                // Update grid
                if (!keyForGrid) {
                    for (int i = 0; i < 4; i++) {
                        GridPoint.PointG point = NOWgrid4[i];
                        point.column = point.column - 1;
                        NOWgrid4[i] = point;
                    }
                }
            }


        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
            if (falllock == 1) {
                return;
            }
            if (cube0Script.NOWgrid4[0].row == 1)
                return;
            int collide = 0;
            // 横移时检测可行性,不能堵势
            if (!keyForGrid) {
                // Mirror of the left check, one column to the right of each block.
                for (int i = 0; i < 4; i++) {
                    int tempColumn = NOWgrid4[i].column + 1;
                    int tempRow = NOWgrid4[i].row;

                    if (GridScript.GetGroup().ElementAt(tempRow * 12 + tempColumn).haveObject == true) {
                        collide = 1;
                        break;
                    }
                }
                if (collide == 0) {
                    cube0Script.Pengbi = false;
                    cube1Script.Pengbi = false;
                    cube2Script.Pengbi = false;
                    cube3Script.Pengbi = false;
                }
            }
            // 两奇葩成员顶着
            if (Pengbi) return;
            // move效果一帧只生效一次
            if (timeValMove >= 0.2f) {
                transform.Translate(Vector3.right * 1f, Space.World);
                timeValMove = 0;
                // Update grid
                if (!keyForGrid) {
                    for (int i = 0; i < 4; i++) {
                        GridPoint.PointG point = NOWgrid4[i];
                        point.column = point.column + 1;
                        NOWgrid4[i] = point;
                    }
                }

            }


        }
        // The timer advances on every fixed step, pressed or not, so a fresh press after a pause
        // moves at once.
        timeValMove += Time.fixedDeltaTime;
    }

    void Fall() {
        if (lockForSth) return;
        // One world unit down is one grid row in CreateNowGrid4's mapping.
        transform.Translate(Vector3.up * -1f, Space.World);
    }

    void Move() {
        if (lockForSth) return;
        // letter i bug
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) {
            // Single-press move with no grid or collision checks. It also resets the repeat timer.
            transform.Translate(Vector3.right * -1f, Space.World);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) {
            transform.Translate(Vector3.right * 1f, Space.World);
        }
        timeValMove = 0;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (lockForSth) return;
        if (collision.tag == "ice") {
            Vector3 NextChildCenter = collision.transform.position;
            // 挡在中间时除外
            Vector3 MyCenter = transform.position;
            // An "ice" block less than 0.9 away in x shares the column and is ignored. One more
            // than 0.9 away sets Pengbi on all four blocks. A gap of exactly 0.9 does neither.
            if (Mathf.Abs(MyCenter.x - NextChildCenter.x) < 0.9f)
                return;
            if (Mathf.Abs(MyCenter.x - NextChildCenter.x) > 0.9f) {
                cube0Script.Pengbi = true;
                cube1Script.Pengbi = true;
                cube2Script.Pengbi = true;
                cube3Script.Pengbi = true;
            }
        }
    }

    // return my location
    public void CreateNowGrid4() {
        // Maps positions to cells with one unit per cell. x = -4.58 gives column 1 (5.58 - 4.58 +
        // 0.01 = 1.01) and x = 0.42 gives column 6 (0.42 - 0.42 + 6.01). y = 7.91 gives row 1, and
        // each unit lower adds a row. The +0.01 keeps truncation from dropping a value that sits
        // just under a whole number. An x of exactly 0 leaves column unset.
        if (ifCreate) {
            NOWgrid4.Clear();

            for (int i = 0; i < 4; i++) {
                GridPoint.PointG tempgrid = new GridPoint.PointG();
                float x = Qita[i].transform.position.x;
                float y = Qita[i].transform.position.y;

                tempgrid.x = x;
                tempgrid.y = y;

                if (x < 0)
                    tempgrid.column = (int)(5.58f - Mathf.Abs(x) + 0.01f);
                else if (x > 0)
                    tempgrid.column = (int)(x - 0.42f + 6f + 0.01f);

                tempgrid.row = (int)(8.91f - y + 0.01f);

                NOWgrid4.Add(tempgrid);
            }
            ifCreate = false;
        }
    }

    // need call AFTER add letter into grid
    // clockwise
    private void AfterRotate() {
        // Block 1 is the pivot. Each other block's offset from it is looked up in the side table
        // rotaAdd_1 and the corner table rotaAdd_2. A match at index j becomes entry (j + 1) % 4
        // of the same table, so each table lists its positions in turning order. An offset found
        // in neither table leaves its block unchanged. The new cells come from the grid list, so
        // they carry each cell's haveObject.
        if (!keyForGrid) {
            // construct new List
            Tempgrid4 = new List<GridPoint.PointG>(NOWgrid4);

            // find the middle of Tempgrid List
            int baseColumn = Tempgrid4[1].column;
            int baseRow = Tempgrid4[1].row;
            // change List
            if (MapCreScript.NEXTlist[0].Next != 5) {
                for (int i = 0; i < 4; i++) {
                    if (i != 1) {
                        GridPoint.RotaAddNum offset = new GridPoint.RotaAddNum();
                        offset.addX = Tempgrid4[i].column - baseColumn;
                        offset.addY = Tempgrid4[i].row - baseRow;

                        for (int j = 0; j < 4; j++) {
                            sideOffset = GridScript.rotaAdd_1[j];
                            cornerOffset = GridScript.rotaAdd_2[j];
                            if (offset.addX == sideOffset.addX && offset.addY == sideOffset.addY) {
                                int nextSub = (j + 1) % 4;
                                GridPoint.RotaAddNum next = GridScript.rotaAdd_1[nextSub];

                                int column = next.addX + baseColumn;
                                int row = next.addY + baseRow;
                                Tempgrid4[i] = GridScript.GetGroup().ElementAt(row * 12 + column);
                            }
                            else if (offset.addX == cornerOffset.addX && offset.addY == cornerOffset.addY) {
                                int nextSub = (j + 1) % 4;
                                GridPoint.RotaAddNum next = GridScript.rotaAdd_2[nextSub];
                                int column = next.addX + baseColumn;
                                int row = next.addY + baseRow;

                                Tempgrid4[i] = GridScript.GetGroup().ElementAt(row * 12 + column);
                            }
                        }
                    }
                }
            }
            else if (MapCreScript.NEXTlist[0].Next == 5) {
                // Type 5 uses fixed column and row pairs for each block. horizontalOffsets gives a
                // horizontal layout and verticalOffsets a vertical one, chosen by how blocks 0 and 1
                // currently lie.
                int[] verticalOffsets = { 0, -1, 0, 0,
                                    0, 1, 0, 2};
                int[] horizontalOffsets = { 1, 0, 0, 0,
                                    -1, 0, -2, 0};
                // checkForLetterI returns block 0's column minus block 1's. A result of 0 means
                // the blocks are stacked in one column, and selects the row layout: columns +1, 0,
                // -1, -2 in the pivot's row. A block now in column 1 is pushed one column right;
                // with all four in column 1, columns 2, 1, 0, -1 become 3, 2, 1, 0.
                if (checkForLetterI() == 0) {
                    int sub = 0;
                    for (int i = 0; i < 4; i++) {
                        int column = horizontalOffsets[sub] + baseColumn;
                        if (Tempgrid4[i].column == 1) {
                            column = column + 1;
                        }

                        sub++;
                        int row = horizontalOffsets[sub] + baseRow;
                        Tempgrid4[i] = GridScript.GetGroup().ElementAt(row * 12 + column);
                        sub++;
                    }
                }
                else if (checkForLetterI() == 1) {

                    // A difference of 1 (block 0 right of block 1) selects the column layout: rows
                    // -1, 0, +1, +2 in the pivot's column. Any other difference leaves Tempgrid4
                    // as copied.
                    int sub = 0;
                    for (int i = 0; i < 4; i++) {
                        int column = verticalOffsets[sub] + baseColumn;
                        sub++;
                        int row = verticalOffsets[sub] + baseRow;
                        Tempgrid4[i] = GridScript.GetGroup().ElementAt(row * 12 + column);
                        sub++;
                    }
                }
            }
        }

    }

    // 嘤~毫无技巧可言
    int checkForLetterI() {
        return Tempgrid4[0].column - Tempgrid4[1].column;
    }

    public void whenCollide() {
        // 最后一个block是letter I时，另三个会Pengbi导致下落差4行
        for (int i = 0; i < 4; i++) {
            // Uses cube0Script's cell list, so whichever block calls this, the same four cells are
            // marked.
            int tempColumn = cube0Script.NOWgrid4[i].column;
            int tempRow = cube0Script.NOWgrid4[i].row;
            // 用row和column快速更新grid信息,不用计算grid本身的信息翻转
            GridScript.PointGroup[tempRow * 12 + tempColumn].haveObject = true;
        }
        // Renames the spawned copy, resets the hold time and locks all four blocks, so Update and
        // FixedUpdate stop at lockMove.
        MapCreScript.blockCopy.name = "Past";
        HoMirrorScript.holdtime = 0;
        lockMove = true;
        cube0Script.lockMove = true;
        cube1Script.lockMove = true;
        cube2Script.lockMove = true;
        cube3Script.lockMove = true;
        for (int i = 0; i < 4; i++) {
            // Null entries are skipped. The rest are tagged "ice", so later pieces collide with
            // them.
            if (Qita[i] == null)
                continue;
            Qita[i].transform.tag = "ice";
        }
    }

    public void checkCollide() {
        if (!keyForGrid) {
            ifCreate = true;
            CreateNowGrid4();
            // 方块who碰到底了
            int collide = 0;
            for (int i = 0; i < 4; i++) {
                // Rows grow as y falls, so row + 1 is the cell directly below. Example: a block at
                // row 20 checks index 21 * 12 + column.
                int tempColumn = NOWgrid4[i].column;
                // 往下减1的容器
                int tempRow = NOWgrid4[i].row + 1;
                if (GridScript.PointGroup[tempRow * 12 + tempColumn].haveObject) {
                    collide = 1;

                }
            }

            if (collide == 1) {
                whenCollide();
            }
        }
    }
}
