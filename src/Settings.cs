/// <summary>
/// The player's settings, as DBAdapter.SettingsDataDAOcustom keeps them. Sprite sets are numbered
/// from 1.
/// </summary>
public class Settings {
    public bool HardcoreMode { get; set; }
    public bool AllowDuplicates { get; set; }
    public bool EnableSound { get; set; }
    /// <summary>
    /// DefaultSettingsLoader.gameLooksSet maps 1 to the first GameLooks value.
    /// </summary>
    public int SpriteSet { get; set; }
    public int UnlockedSpriteSetsNum { get; set; }
    public int ChosenPlaceableObjectsNum { get; set; }
    public int MinPlaceableObjectsNum { get; set; }
    public int MaxPlaceableObjectsNum { get; set; }
    public int ChosenSlotsNum { get; set; }
    public int MinSlotsNum { get; set; }
    public int MaxSlotsNum { get; set; }

    /// <summary>
    /// The toggles change only this object; a change is kept once the object is passed to
    /// DBAdapter.SettingsDataDAOcustom.update.
    /// </summary>
    public void toggleAllowDuplicates() {
        this.AllowDuplicates = !this.AllowDuplicates;
    }

    public void toggleEnableSound() {
        this.EnableSound = !this.EnableSound;
    }

    public void toggleHardcoreMode() {
        this.HardcoreMode = !this.HardcoreMode;
    }
}
