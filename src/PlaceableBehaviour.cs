using UnityEngine;

/// <summary>
/// On the pictures of the bar and on the pieces placed in slots: a tap selects the picture, or a
/// piece in a slot of the current move, for the next tap on an empty slot.
/// </summary>
public class PlaceableBehaviour : MonoBehaviour {

    public PositioningScript positioningScript;

    private void OnMouseDown() {
        Transform slot = this.gameObject.transform.parent;
        if (slot == null) {
            DefaultSettingsLoader.GameAttemptClipboard.clearClipboard();
            DefaultSettingsLoader.GameAttemptClipboard.SelectedPlaceable = this.gameObject;
        }
        else if (this.positioningScript.slotBelongsToCurrentMove(slot)) {
            DefaultSettingsLoader.GameAttemptClipboard.SelectedPlaced = this.gameObject;
        }
    }
}
