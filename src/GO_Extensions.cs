using System.Linq;
using UnityEngine;

public static class GO_Extensions {
    /// <summary>
    /// Moves the parent to the mean of its children's world positions without moving the children.
    /// With no children the parent stays where it is.
    /// </summary>
    public static void CenterOnChildren(this Transform aParent){
        var children = aParent.Cast<Transform>().ToList();
        if (children.Count == 0) return;

        var position = Vector3.zero;
        foreach (var child in children){
            position += child.position;
            // Children are unparented first so the parent can move without carrying them along.
            child.parent = null;
        }

        position /= children.Count;
        aParent.position = position;

        foreach (var child in children){
            child.parent = aParent;
        }
    }
}
