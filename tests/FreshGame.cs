using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics, as Unity scripts do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh database, launched from the main menu, and plays through the
/// example's scenes as a player would.
/// </summary>
public abstract class FreshGame {
    protected FreshGame() {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Host.LoadScene("MainMenuScene");
    }

    protected static void ChangeSettings(Action<Settings> change) {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        change(settings);
        DBAdapter.SettingsDataDAOcustom.update(settings);
        DefaultSettingsLoader.updateSpriteSet(DefaultSettingsLoader.gameLooksSet(settings.SpriteSet));
    }

    protected static List<GameObject> Active(string name) {
        return GameObject.sceneObjects.Where(o => o.name == name && o.activeInHierarchy).ToList();
    }

    protected static string TextOf(string name) {
        return Active(name).Single().GetComponent<Text>().text;
    }

    protected static List<GameObject> CurrentSlots() {
        return Host.Find<PositioningScript>().getCurrentMoveSlots().Select(t => t.gameObject).ToList();
    }

    protected static Sprite PictureIn(GameObject slot) {
        return slot.transform.childCount == 0 ? null : slot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
    }

    protected static Sprite[] Pictures(params int[] pictures) {
        return pictures.Select(p => DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites[p]).ToArray();
    }

    /// <summary>Taps the bar's picture, then the slot.</summary>
    protected static void Place(int picture, GameObject slot) {
        Active("placeable(Clone)")[picture].SendMessage("OnMouseDown");
        slot.SendMessage("OnMouseDown");
    }

    /// <summary>Puts the pictures into the current move's slots in turn and presses finish.</summary>
    protected static void Move(params int[] pictures) {
        List<GameObject> slots = CurrentSlots();
        for (int i = 0; i < pictures.Length; i++) {
            Place(pictures[i], slots[i]);
        }
        Host.Run("click finish");
    }

    /// <summary>The colours shown by each move's feedback, G for green and Y for yellow.</summary>
    protected static List<string> Feedback() {
        return Active("feedbackBackground(Clone)").Select(background =>
            string.Concat(Enumerable.Range(0, background.transform.childCount).Select(background.transform.GetChild)
                .Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<SpriteRenderer>().color.Equals(Color.green) ? "G" : "Y"))).ToList();
    }
}
