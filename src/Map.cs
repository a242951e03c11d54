/*
 * Builds a fixed frame once at start: a floor of 12 items one row below the 20-row field, and a
 * column of 20 items on each side. All items sit at z = -1 under this object.
 */
using UnityEngine;

public class Map : MonoBehaviour {
    int chooseBetween;
    public GameObject item;
    // Use this for initialization
    void Start() {
        // In CreateNowGrid4's mapping, the floor lands at row 21 across columns 0 to 11. The side
        // columns at j = -1 and 10 give x = -5.58 and 5.42, which are columns 0 and 11.
        for (int i = 20; i < 21; i++) {
            for (int j = -1; j < 11; j++) {
                CreateItem(item, new Vector3(-4.58f + j, 7.91f - i, -1), Quaternion.identity);
            }
        }
        for (int i = 0; i < 20; i++) {
            for (int j = -1; j < 0; j++) {
                CreateItem(item, new Vector3(-4.58f + j, 7.91f - i, -1), Quaternion.identity);
            }
        }
        for (int i = 0; i < 20; i++) {
            for (int j = 10; j < 11; j++) {
                CreateItem(item, new Vector3(-4.58f + j, 7.91f - i, -1), Quaternion.identity);
            }
        }
    }

    // Update is called once per frame
    void Update() {
    }

    void CreateItem(GameObject createGameObject, Vector3 createPosition, Quaternion createRotation) {
        GameObject createItem = Instantiate(createGameObject, createPosition, createRotation);
        createItem.transform.SetParent(this.gameObject.transform);
    }

}
