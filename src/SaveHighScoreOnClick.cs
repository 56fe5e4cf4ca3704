/*
 * Handles the end-of-game screen. On start it decides whether the score makes the top ten, hides
 * the nickname entry if it does not, and may unlock one more sprite set. The two button handlers
 * save the entry when it qualifies and then load either a harder new game or the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveHighScoreOnClick : MonoBehaviour {

    public Text nickName;
    public Text highScoreText;
    public Text placeholder;
    public Text achievementUnlockedText;
    public Sprite spriteSetRepresentative1;
    public Sprite spriteSetRepresentative2;
    public Sprite spriteSetRepresentative3;
    public InputField nickNameField;

    private RangListaDAO dao;
    private bool isHighscore;

    /// <summary>
    /// Besides saving, raises the number of placeables and slots by one each, without going past
    /// their maximums. It then applies the sprite set before reloading the play scene.
    /// </summary>
    public void SaveHighScoreAndPlayAgain() {
        this.SaveHighscore();
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        if (settings.ChosenPlaceableObjectsNum < settings.MaxPlaceableObjectsNum) {
            settings.ChosenPlaceableObjectsNum++;
        }
        if (settings.ChosenSlotsNum < settings.MaxSlotsNum) {
            settings.ChosenSlotsNum++;
        }
        DBAdapter.SettingsDataDAOcustom.update(settings);
        // pribavljeni novi setovi se ne primjenjuju u igri dok se ne zove ova linija naredna
        DefaultSettingsLoader.updateSpriteSet(DefaultSettingsLoader.gameLooksSet(settings.SpriteSet));
        SceneManager.LoadScene("PlayScene");
    }

    public void SaveHighScoreAndContinue() {
        this.SaveHighscore();
        SceneManager.LoadScene("MainMenuScene");
    }

    private void SaveHighscore() {
        if (this.isHighscore) {
            // The score is stored as text. Start parses it back with int.Parse to compare scores.
            Rang rang = new Rang(this.nickName.text, GameController.GetCurrentScore().ToString());
            this.dao.add(rang);
        }
    }

    private void Start() {
        this.dao = new RangListaDAO();
        this.isHighscore = false;
        // The score qualifies when fewer than ten entries exist, or when it beats the last of the
        // ten entries getFirstN returns.
        System.Collections.Generic.List<Rang> rankList = this.dao.getFirstN(10);
        if (rankList.Count < 10) {
            this.isHighscore = true;
        }
        else {
            Rang last = rankList[rankList.Count - 1];
            Debug.Log(last.Score + " a novi " + GameController.GetCurrentScore());
            int lastScore = int.Parse(last.Score);
            if (lastScore < GameController.GetCurrentScore()) {
                this.isHighscore = true;
            }
        }

        if (!this.isHighscore) {
            // Destroy on these components removes the components, not their GameObjects.
            Destroy(this.placeholder);
            Destroy(this.nickName);
            Destroy(this.highScoreText);
            this.nickNameField.transform.position = new Vector3(20, 0, 0);
            Destroy(this.nickNameField);
        }

        Settings settings = DBAdapter.SettingsDataDAOcustom.get();

        // score for achievement. 700 is magic number, but i migh change it, but probably won't
        if(GameController.GetCurrentScore() > 700 && 
                settings.UnlockedSpriteSetsNum < System.Enum.GetNames(typeof(DefaultSettingsLoader.GameLooks)).Length) {
            // Runs on every visit to this screen with a score above 700, until the unlocked count
            // equals the number of GameLooks values.
            this.achievementUnlockedText.text = "You have unlocked:\n new placeable object set";
            ++settings.UnlockedSpriteSetsNum;
            DBAdapter.SettingsDataDAOcustom.update(settings);
        }
    }
}
