/*
 * Changes the look of scene objects. TransThem and disTransThem set the alpha of twelve sprites to
 * half or full, and TransFireelf halves the alpha of two fire-elf sprites. The other methods
 * switch which of the static elf objects and the moving one are active. The class keeps no state
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransparentMana : MonoBehaviour {
    /// <summary>
    /// Must hold at least 12 objects with SpriteRenderers, since the loops index 0 to 11 and throw
    /// otherwise.
    /// </summary>
    public GameObject[] needTrans;
    public GameObject FireElf;
    public GameObject elfFire;
    public GameObject moveElf;
    public void TransThem() {
        for (int i = 0; i < 12; i++) {
            // Reading .material gives the renderer its own material instance, so the alpha change
            // affects only this object.
            Color materialColor = needTrans[i].GetComponent<SpriteRenderer>().material.color;
            materialColor.a = 0.5f;
            needTrans[i].GetComponent<SpriteRenderer>().material.color = materialColor;
        }
    }
    public void TransFireelf() {
        Color materialColor = FireElf.GetComponent<SpriteRenderer>().material.color;
        materialColor.a = 0.5f;
        FireElf.GetComponent<SpriteRenderer>().material.color = materialColor;

        Color materialColor1 = elfFire.GetComponent<SpriteRenderer>().material.color;
        materialColor1.a = 0.5f;
        elfFire.GetComponent<SpriteRenderer>().material.color = materialColor1;
    }
    public void disTransThem() {
        for (int i = 0; i < 12; i++) {
            Color materialColor = needTrans[i].GetComponent<SpriteRenderer>().material.color;
            materialColor.a = 1f;
            needTrans[i].GetComponent<SpriteRenderer>().material.color = materialColor;
        }
    }
    public void StaticToMove() {
        FireElf.SetActive(false);
        elfFire.SetActive(false);
        moveElf.SetActive(true);
    }
    public void MoveToStatic() {
        FireElf.SetActive(true);
        elfFire.SetActive(true);
        moveElf.SetActive(false);
    }
    /// <summary>
    /// Hides both static objects but, unlike StaticToMove, does not show moveElf.
    /// </summary>
    public void TransStatic() {
        FireElf.SetActive(false);
        elfFire.SetActive(false);
    }
}
