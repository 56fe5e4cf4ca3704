using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One attempt at the code: the code, the moves made and the score. The play scene wires
/// FinishMove to the finish button.
/// </summary>
public class GameController : MonoBehaviour {

    public PositioningScript positioningScript;
    public Container chosenPlaceablesContainer;

    internal static Sprite[] code;
    private static int movesMade;
    private static int currentScore;
    private static System.Random random = new System.Random();

    /// <summary>
    /// Starts an attempt: a random code from the chosen pictures, repeating a picture only when
    /// duplicates are allowed.
    /// </summary>
    public static void SetCode() {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        List<Sprite> pictures = new List<Sprite>(DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites);
        code = new Sprite[settings.ChosenSlotsNum];
        for (int i = 0; i < code.Length; i++) {
            int index = random.Next(pictures.Count);
            code[i] = pictures[index];
            if (!settings.AllowDuplicates) {
                pictures.RemoveAt(index);
            }
        }
        movesMade = 0;
        currentScore = 1000;
        DefaultSettingsLoader.GameAttemptClipboard.clearClipboard();
    }

    public static int GetMaxNumberOfMoves() {
        return 10;
    }

    public static int GetCurrentScore() {
        return currentScore;
    }

    public static void SetCurrentScore(float score) {
        currentScore = (int)score;
    }

    /// <summary>
    /// Goes on only when every slot of the move holds a picture. Green counts the right picture in
    /// the right slot, yellow the right picture in another slot; each code picture counts once.
    /// </summary>
    public void FinishMove() {
        List<Transform> slots = this.positioningScript.getCurrentMoveSlots();
        if (this.chosenPlaceablesContainer.Count < slots.Count) {
            return;
        }

        Sprite[] guess = new Sprite[slots.Count];
        for (int i = 0; i < slots.Count; i++) {
            guess[i] = slots[i].GetChild(0).GetComponent<SpriteRenderer>().sprite;
        }

        int rightPositionAndColorNum = 0;
        List<Sprite> codeLeft = new List<Sprite>();
        List<Sprite> guessLeft = new List<Sprite>();
        for (int i = 0; i < code.Length; i++) {
            if (code[i] == guess[i]) {
                rightPositionAndColorNum++;
            }
            else {
                codeLeft.Add(code[i]);
                guessLeft.Add(guess[i]);
            }
        }
        int wrongPositionRightColorNum = 0;
        foreach (Sprite sprite in guessLeft) {
            if (codeLeft.Remove(sprite)) {
                wrongPositionRightColorNum++;
            }
        }

        this.chosenPlaceablesContainer.clear();
        DefaultSettingsLoader.GameAttemptClipboard.clearClipboard();
        this.positioningScript.showNewFeedback(rightPositionAndColorNum, wrongPositionRightColorNum, slots.Count);
        movesMade++;

        if (rightPositionAndColorNum == code.Length) {
            SceneManager.LoadScene("GameOverScene");
            return;
        }
        currentScore -= 100;
        if (movesMade >= GetMaxNumberOfMoves()) {
            SceneManager.LoadScene("GameOverScene");
        }
        else {
            this.positioningScript.positionNewSlots();
        }
    }
}
