/*
 * Shows the current score every frame. In hardcore mode it also takes 1% off the score about once
 * a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour {
    public Text scoreLabel;
    private Settings settings;
    private float timeSinceLastDecrease = 1.0f;

    private void Start() {
        this.settings = DBAdapter.SettingsDataDAOcustom.get();
        // Calling Update here fills the label at once. Because the timer starts at 1.0, the first
        // decrease happens right away.
        this.Update();
    }
   
    private void Update () {
        if (this.settings.HardcoreMode) {
            if (this.timeSinceLastDecrease >= 1.0f) {
                int curScore = GameController.GetCurrentScore();
               
                // Integer division: 250 drops to 248, and any score below 100 no longer drops.
                float newScore = curScore - (curScore / 100);
                GameController.SetCurrentScore(newScore);
                // score will decrease when ever one second is passed.
                // 1 second is chosen randomly
                this.timeSinceLastDecrease = 0.0f;
            }
            else {
                this.timeSinceLastDecrease += Time.deltaTime;
            }
            
        }
        this.scoreLabel.text = "Score: " + GameController.GetCurrentScore();
    }

}
