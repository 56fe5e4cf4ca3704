/*
 * Drives the settings screen. Each button or toggle passes a short code to clicked or toggled.
 * These reload the settings, apply the change, keep the slot count within the colour count when
 * duplicates are off, save the settings and refresh the shown number of possible combinations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsChanger : MonoBehaviour {

    public GameObject numberOfColorsObject;
    public GameObject numberOfSlotsObject;
    public Button colorsBackButton;
    public Button colorsForwardButton;
    public Button slotsBackButton;
    public Button slotsForwardButton;
    public Button setBackButton;
    public Button setForwardButton;
    public Toggle duplicatesToggle;
    public Toggle hardcoreToggle;
    public Toggle musicToggle;
    public SpriteRenderer sRenderer;
    public Text myTextBox;

    private Dictionary<MyTuple, long> combinationsDictionary;
    public Sprite[] sprites;

    private void Start () {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        // The toggles are set before their listeners are added, so these assignments do not
        // trigger toggled.
        this.hardcoreToggle.isOn = settings.HardcoreMode;
        this.duplicatesToggle.isOn = settings.AllowDuplicates;
        this.musicToggle.isOn = settings.EnableSound;
        Debug.Log("Sprite set from database: " + settings.SpriteSet);
        this.checkAllowedDuplicatesSettingsSynchronized(settings);
        refreshNumberFields(settings);
        this.RefreshSpriteSet(settings);

        combinationsDictionary = computeNumberOfCombinations();
        MyTuple tuple = new MyTuple(settings.ChosenPlaceableObjectsNum, settings.ChosenSlotsNum, this.duplicatesToggle.isOn);
        long combinationsNum;
        // A missing key leaves combinationsNum at 0, so 0 is shown.
        combinationsDictionary.TryGetValue(tuple, out combinationsNum);
        this.myTextBox.text = Convert.ToString(combinationsNum);

        AddOnClickListener ( colorsBackButton, "cb" ); 
        AddOnClickListener ( colorsForwardButton, "cf" );
        AddOnClickListener ( slotsBackButton, "sb" );
        AddOnClickListener ( slotsForwardButton, "sf" );
        AddOnClickListener ( setBackButton, "setb" );
        AddOnClickListener ( setForwardButton, "setf" );
        AddOnValueChangedListener ( duplicatesToggle, "duplicates" );
        AddOnValueChangedListener ( hardcoreToggle, "hardcore" );
        AddOnValueChangedListener ( musicToggle, "music" );
    }

    // za svaki broj s mogucih boja, te za svaki broj n mogucih slotova, izracunaj broj kombinacija.
    private Dictionary<MyTuple, long> computeNumberOfCombinations() {
        // Covers 3 to 12 colours and slots. With duplicates the count is i^j; without, it is i! /
        // (i - j)!. For 6 colours and 4 slots that is 1296 or 360.
        Dictionary<MyTuple, long> dictionary = new Dictionary<MyTuple, long>();
        long combinations = 0;
        for (int i = 3; i <= 12; i++) {
            for (int j = 3; j <= 12; j++) {
                MyTuple tuple = new MyTuple(i, j, true);
                combinations = Convert.ToInt64(Math.Pow(tuple.x, tuple.y));
                dictionary.Add(tuple, combinations);

                combinations = 1;
                tuple = new MyTuple(i, j, false);
                // Without duplicates, pairs with more slots than colours get no entry.
                // checkAllowedDuplicatesSettingsSynchronized keeps the settings away from them.
                if (tuple.x >= tuple.y) {
                    for (int k = tuple.x - tuple.y + 1; k <= tuple.x; k++) {
                        combinations = combinations * k;
                    }
                    dictionary.Add(tuple, combinations);
                }
            }
        }

        return dictionary;
    }

    private void adjustTextBox() {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        MyTuple tuple = new MyTuple(settings.ChosenPlaceableObjectsNum, settings.ChosenSlotsNum, this.duplicatesToggle.isOn);
        long combinationsNum;
        combinationsDictionary.TryGetValue(tuple, out combinationsNum);
        this.myTextBox.text = Convert.ToString(combinationsNum);
    }

    /// <summary>
    /// The settings are reloaded on each click, changed, checked, saved and applied. Colour and
    /// slot counts stay within their minimum and maximum.
    /// </summary>
    private void clicked(string name) {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        // Sprite sets cycle only through the unlocked ones, capped by the number of GameLooks
        // values.
        int moduloNumber = Math.Min(Enum.GetNames(typeof(DefaultSettingsLoader.GameLooks)).Length, settings.UnlockedSpriteSetsNum);

        switch (name) {
            case "cb":
                if (settings.ChosenPlaceableObjectsNum > settings.MinPlaceableObjectsNum) {
                    settings.ChosenPlaceableObjectsNum--;
                }
                break;
            case "cf":
                if (settings.ChosenPlaceableObjectsNum < settings.MaxPlaceableObjectsNum) {
                    settings.ChosenPlaceableObjectsNum++;
                }
                break;
            case "sb":
                if (settings.ChosenSlotsNum > settings.MinSlotsNum) {
                    settings.ChosenSlotsNum--;
                }
                break;
            case "sf":
                if (settings.ChosenSlotsNum < settings.MaxSlotsNum) {
                    settings.ChosenSlotsNum++;
                }
                break;
            case "setf":
                // SpriteSet is 1-based. With 3 sets, 3 % 3 + 1 wraps to 1.
                settings.SpriteSet = settings.SpriteSet % moduloNumber + 1;
                this.RefreshSpriteSet(settings);
                Debug.Log("SS: " + settings.SpriteSet);
                break;
            case "setb":
                // C# % keeps the sign, so the modulus is added before taking % again. Going back
                // from 1 with 3 sets gives (-1 + 3) % 3 + 1 = 3.
                settings.SpriteSet = ((settings.SpriteSet - 2) % moduloNumber + moduloNumber) % moduloNumber + 1;
                this.RefreshSpriteSet(settings);
                Debug.Log("SS: " + settings.SpriteSet);
                break;
            default:
                break;
        }

        checkAllowedDuplicatesSettingsSynchronized(settings);
        refreshNumberFields(settings); // called because some settings could have been updated inside checkAllowedDuplicates...
        DBAdapter.SettingsDataDAOcustom.update(settings);
        DefaultSettingsLoader.updateSpriteSet(DefaultSettingsLoader.gameLooksSet(settings.SpriteSet));
        adjustTextBox();
    }

    /// <summary>
    /// With duplicates off there cannot be more slots than colours. For example, 4 colours and 6
    /// slots become 4 slots.
    /// </summary>
    private void checkAllowedDuplicatesSettingsSynchronized(Settings settings) {

        if (this.duplicatesToggle.isOn == false) {
            if (settings.ChosenPlaceableObjectsNum < settings.ChosenSlotsNum) {
                settings.ChosenSlotsNum = settings.ChosenPlaceableObjectsNum;
            }
        }
    }

    private void toggled(string name) {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        switch (name) {
            case "duplicates":
                Debug.Log("duplicates toggled");
                // The stored flag is flipped, while the check below reads the toggle's new isOn
                // value.
                settings.toggleAllowDuplicates();
                checkAllowedDuplicatesSettingsSynchronized(settings);
                refreshNumberFields(settings);
                break;
            case "music":
                Debug.Log("music toggled");
                settings.toggleEnableSound();
                break;
            case "hardcore":
                Debug.Log("hardcore toggled");
                settings.toggleHardcoreMode();
                break;
            default:
                break;
        }
        DBAdapter.SettingsDataDAOcustom.update(settings);
        adjustTextBox();
    }

    private void refreshNumberFields(Settings settings) {
        numberOfColorsObject.GetComponent<Text>().text = settings.ChosenPlaceableObjectsNum.ToString();
        numberOfSlotsObject.GetComponent<Text>().text = settings.ChosenSlotsNum.ToString();
    }

    private void RefreshSpriteSet(Settings settings) {
        // The sprites array must hold one preview per set, in set order.
        this.sRenderer.sprite = this.sprites[settings.SpriteSet - 1]; // database numbers starts from 1
    }

    // Following lines are needed because buttons.AddListener() does not accept overload
    // of function with some parameters.
    private void AddOnClickListener (Button button, string text) {
        // The lambda captures text, so each button passes its own code.
        button.onClick.AddListener (() => clicked(text) );
    }

    private void AddOnValueChangedListener(Toggle toggle, string text) {
        toggle.onValueChanged.AddListener(delegate { toggled(text); });
    }


    // Helper class used for (x, y, b) tuples. keys in dictionary above.
    class MyTuple {
        public int x { get; set; }
        public int y { get; set; }
        public bool b { get; set; }

        public MyTuple() { }


        /// <summary>
        /// Value equality and a matching hash let a newly built tuple find an existing dictionary
        /// key. Reference equality would miss every lookup.
        /// </summary>
        public override bool Equals(object obj) {
            if (!(obj is MyTuple))
                return false;
            MyTuple tuple = obj as MyTuple;
            return this.x.Equals(tuple.x) && y.Equals(tuple.y) && b.Equals(tuple.b);
        }

        public override int GetHashCode() {
            int prime = 7;
            int hashCode = prime + 13 * x.GetHashCode();
            hashCode = prime + hashCode * 13 * y.GetHashCode();
            return prime + hashCode * 13 * b.GetHashCode();
        }

        public MyTuple(int x, int y, bool b) {
            this.x = x;
            this.y = y;
            this.b = b;
        }
    }
}
