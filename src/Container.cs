using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the pictures put into the current move's slots.
/// </summary>
public class Container : MonoBehaviour {

    private List<GameObject> chosenPlaceables = new List<GameObject>();

    public int Count { get { return this.chosenPlaceables.Count; } }

    public void placeableObjectAddedToSlot(GameObject placeable) {
        this.chosenPlaceables.Add(placeable);
    }

    public void clear() {
        this.chosenPlaceables.Clear();
    }
}
