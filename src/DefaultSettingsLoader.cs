using System.Linq;
using UnityEngine;

/// <summary>
/// Runs first, in the main menu scene. The first launch saves the default settings; every launch
/// loads the chosen set of pictures for the game.
/// </summary>
public class DefaultSettingsLoader : MonoBehaviour {

    // one value per picture set; each has a folder of pictures under Resources
    public enum GameLooks { Fruits, Animals, Vehicles }

    /// <summary>
    /// What the current attempt uses: the chosen pictures and the picture or placed piece that
    /// the player tapped last.
    /// </summary>
    public static class GameAttemptClipboard {
        public static Sprite[] SlicedChosenSprites;
        public static GameObject SelectedPlaceable;
        public static GameObject SelectedPlaced;

        public static void clearClipboard() {
            SelectedPlaceable = null;
            SelectedPlaced = null;
        }
    }

    private void Start() {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        if (settings == null) {
            // 3 to 12 is the range that SettingsChanger's table of combinations covers
            settings = new Settings {
                HardcoreMode = false,
                AllowDuplicates = true,
                EnableSound = true,
                SpriteSet = 1,
                UnlockedSpriteSetsNum = 1,
                ChosenPlaceableObjectsNum = 6,
                MinPlaceableObjectsNum = 3,
                MaxPlaceableObjectsNum = 12,
                ChosenSlotsNum = 4,
                MinSlotsNum = 3,
                MaxSlotsNum = 12
            };
            DBAdapter.SettingsDataDAOcustom.update(settings);
        }
        updateSpriteSet(gameLooksSet(settings.SpriteSet));
    }

    /// <summary>The n-th set, counted from 1 as the settings count them.</summary>
    public static GameLooks gameLooksSet(int n) {
        return (GameLooks)(n - 1);
    }

    /// <summary>Keeps the first ChosenPlaceableObjectsNum pictures of the set for the game.</summary>
    public static void updateSpriteSet(GameLooks looks) {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        Sprite[] sprites = Resources.LoadAll<Sprite>(looks.ToString());
        GameAttemptClipboard.SlicedChosenSprites = sprites.Take(settings.ChosenPlaceableObjectsNum).ToArray();
    }
}
