using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's grid: 22 rows of 12 cells, stored row by row (index = row * 12 + column). Columns 0
/// and 11 and row 21 are Map's walls and floor, occupied from the start.
/// </summary>
public class GridPoint : MonoBehaviour {
    public class PointG {
        public float x;
        public float y;
        public int column;
        public int row;
        public bool haveObject;
    }

    public class RotaAddNum {
        public int addX;
        public int addY;
    }

    public List<PointG> PointGroup = new List<PointG>();

    // Offsets from the centre block in clockwise order, rows growing downward: the four sides in
    // rotaAdd_1 (up, right, down, left) and the four corners in rotaAdd_2.
    public RotaAddNum[] rotaAdd_1 = {
        new RotaAddNum { addX = 0, addY = -1 }, new RotaAddNum { addX = 1, addY = 0 },
        new RotaAddNum { addX = 0, addY = 1 }, new RotaAddNum { addX = -1, addY = 0 } };
    public RotaAddNum[] rotaAdd_2 = {
        new RotaAddNum { addX = 1, addY = -1 }, new RotaAddNum { addX = 1, addY = 1 },
        new RotaAddNum { addX = -1, addY = 1 }, new RotaAddNum { addX = -1, addY = -1 } };

    void Awake() {
        for (int row = 0; row < 22; row++) {
            for (int column = 0; column < 12; column++) {
                PointG point = new PointG();
                // Follows L.CreateNowGrid4: column 1 is x -4.58, row 1 is y 7.91.
                point.x = column - 5.58f;
                point.y = 8.91f - row;
                point.column = column;
                point.row = row;
                point.haveObject = column == 0 || column == 11 || row == 21;
                PointGroup.Add(point);
            }
        }
    }

    public List<PointG> GetGroup() {
        return PointGroup;
    }
}
