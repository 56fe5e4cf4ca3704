using System;
using UnityEngine;

/// <summary>
/// Lays num copies of an object out in rows across the available width, as many to a row as fit
/// by the width of the object's sprite (at least one).
/// </summary>
public class Bar {
    public int[] numOfObjectsForEachRow; // the full rows, then the rest
    public Vector2 ObjectDimensions; // one object's size divided by the scale
    public float barHeight;

    public Bar(GameObject obj, int num, float availableWidth, float scale) {
        // From the sprite and the scale, as a renderer's bounds are empty while its object is inactive.
        Vector3 size = Vector3.Scale(obj.GetComponent<SpriteRenderer>().sprite.bounds.size, obj.transform.lossyScale);
        int objectsInRow = Math.Max(1, (int)(availableWidth / size.x));
        int rest = num % objectsInRow;

        this.numOfObjectsForEachRow = new int[num / objectsInRow + (rest > 0 ? 1 : 0)];
        for (int i = 0; i < this.numOfObjectsForEachRow.Length; i++) {
            this.numOfObjectsForEachRow[i] = objectsInRow;
        }
        if (rest > 0) {
            this.numOfObjectsForEachRow[this.numOfObjectsForEachRow.Length - 1] = rest;
        }

        this.ObjectDimensions = new Vector2(size.x / scale, size.y / scale);
        this.barHeight = this.numOfObjectsForEachRow.Length * this.ObjectDimensions.y;
    }
}
