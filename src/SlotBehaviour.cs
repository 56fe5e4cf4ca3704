using System.Collections;
using UnityEngine;

public class SlotBehaviour : MonoBehaviour {

    public PositioningScript positioningScript;
    public GameObject placedObject;
    public Container chosenPlaceablesContainer;
    

    /// <summary>
    /// Clones the placed-object template into this slot, centred at its local origin, and gives it
    /// the selected sprite.
    /// </summary>
    public GameObject instantiateChild(Sprite desiredSprite) {
        GameObject child = UnityEngine.Object.Instantiate(placedObject);
        child.transform.SetParent(this.gameObject.transform, false);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<SpriteRenderer>().sprite = desiredSprite;
        child.SetActive(true);
        Debug.Log("radi postavljanje");
        // The container is told about the selected placeable before the clipboard is cleared,
        // since clearing it loses that reference.
        this.chosenPlaceablesContainer.placeableObjectAddedToSlot(DefaultSettingsLoader.GameAttemptClipboard.SelectedPlaceable);
        DefaultSettingsLoader.GameAttemptClipboard.clearClipboard();
        this.StartCoroutine(flashSlot(child));
        return child;
    }

    /// <summary>
    /// Swaps the object's sprite for the SlotTextureFlash resource for 0.1 seconds, then restores
    /// the old sprite.
    /// </summary>
    public static IEnumerator flashSlot(GameObject gameObject) {
        // this 'highlight' effect is achieved by simulating blinking. short hack for visualisation
        Sprite oldSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        Sprite whiteSlot = (Resources.Load("SlotTextureFlash", typeof(Sprite))) as Sprite;

        gameObject.GetComponent<SpriteRenderer>().sprite = whiteSlot;
      
        Debug.Log("Zapocinje cekanje!");
        yield return new WaitForSeconds(0.1f); // how much light is glowing
        Debug.Log("Zavrsava cekanje!");

        gameObject.GetComponent<SpriteRenderer>().sprite = oldSprite;

    }

    private void adoptChild(GameObject selectedPlaced) {
        // Setting parent keeps the world position, so localPosition is reset afterwards to centre
        // the object in the slot.
        selectedPlaced.transform.parent = this.gameObject.transform;
        selectedPlaced.transform.localPosition = Vector3.zero;
        Debug.Log("radi premjestaj");
        DefaultSettingsLoader.GameAttemptClipboard.clearClipboard();
        this.StartCoroutine(flashSlot(selectedPlaced));
    }

    private void OnMouseDown() {
        Debug.Log("klik na slot");
        // Taps are ignored on slots that already hold an object or that are not in
        // PositioningScript's current-move list.
        if (this.gameObject.transform.childCount > 0 || !positioningScript.slotBelongsToCurrentMove(this.gameObject.transform) ) {
            // if user clicks on the slot that is full, or he is clicking on the forbidden slot, return
            return;
        }

        GameObject selectedPlaced = DefaultSettingsLoader.GameAttemptClipboard.SelectedPlaced;
        GameObject selectedPlaceable = DefaultSettingsLoader.GameAttemptClipboard.SelectedPlaceable;

        // An already placed object that is selected is moved in preference to creating a new one
        // from a selected placeable.
        if (selectedPlaced != null) {
            this.adoptChild(selectedPlaced);
        }
        else if (selectedPlaceable != null) {
            this.instantiateChild(selectedPlaceable.GetComponent<SpriteRenderer>().sprite);
        }
    }
}
