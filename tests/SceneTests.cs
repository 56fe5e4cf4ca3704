using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, played through the example's scenes.</summary>
public class SceneTests : FreshGame {

    [Fact]
    public void MainMenuSavesDefaultsOnTheFirstLaunchOnlyAndLoadsTheChosenSet() {
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        // The first launch stores these defaults: 6 pictures, 4 slots, duplicates allowed,
        // hardcore off and sprite set 1.
        Assert.Equal((6, 4, true, false, 1), (settings.ChosenPlaceableObjectsNum, settings.ChosenSlotsNum, settings.AllowDuplicates, settings.HardcoreMode, settings.SpriteSet));
        Assert.Equal("Fruits01", DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites[0].name);

        ChangeSettings(s => { s.ChosenPlaceableObjectsNum = 9; s.SpriteSet = 2; });
        // Reloading the menu must keep the changed settings rather than rewrite the defaults, and
        // must slice 9 sprites from set 2.
        Host.LoadScene("MainMenuScene");

        Assert.Equal(9, DBAdapter.SettingsDataDAOcustom.get().ChosenPlaceableObjectsNum);
        Sprite[] sprites = DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites;
        Assert.Equal((9, "Animals01"), (sprites.Length, sprites[0].name));
    }

    [Fact]
    public void SettingsScreenShowsAndSavesEveryChange() {
        Host.LoadScene("SettingsScene");
        // With duplicates allowed, each of the 4 slots takes any of 6 pictures: 6^4 = 1296.
        Assert.Equal(("6", "4", "1296"), (TextOf("numberOfPictures"), TextOf("numberOfSlots"), TextOf("possibleCodes")));

        Host.Run("click cf");
        // One more picture gives 7^4 = 2401.
        Assert.Equal("2401", TextOf("possibleCodes"));
        Host.Run("click sf");
        Host.Run("toggle duplicates");
        Host.Run("toggle hardcore");
        Host.Run("toggle music");
        Host.LoadScene("SettingsScene");

        // With 5 slots and duplicates now off, the count is 7·6·5·4·3 = 2520.
        Assert.Equal(("7", "5", "2520"), (TextOf("numberOfPictures"), TextOf("numberOfSlots"), TextOf("possibleCodes")));
        SettingsChanger changer = Host.Find<SettingsChanger>();
        Assert.Equal((false, true, false), (changer.duplicatesToggle.isOn, changer.hardcoreToggle.isOn, changer.musicToggle.isOn));
        Assert.Equal("Fruits01", Active("spriteSet").Single().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PlaySceneLaysOutTheBarTheScrollViewAndTheFirstRow() {
        Host.LoadScene("PlayScene");

        Assert.Equal(new[] { "Fruits01", "Fruits02", "Fruits03", "Fruits04", "Fruits05", "Fruits06" },
            Active("placeable(Clone)").Select(p => p.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(4, CurrentSlots().Count);
        Assert.Equal(4, GameController.code.Length);
        // The prototype objects stay inactive, so only clones take part in play.
        Assert.DoesNotContain(GameObject.sceneObjects, o => o.activeInHierarchy && o.name is "slot" or "placed" or "placeable" or "feedbackBackground");
        // the screen's 10 high less both buttons (0.78 each), the bar's 2 rows and 0.3, in canvas units
        Assert.Equal(1178.4, Active("scrollView").Single().GetComponent<RectTransform>().sizeDelta.y, 0.1);
        // ten moves of one row of 120 and a gap of 5, and one slot more
        Assert.Equal(1370, Active("content").Single().GetComponent<RectTransform>().sizeDelta.y, 0.01);
        Assert.True(Active("topBackground").Single().transform.localScale.y > 0);
        Assert.Equal("Score: 1000", TextOf("score"));

        // the row leaves room for the feedback, so the ninth of nine slots starts a second row
        ChangeSettings(s => s.ChosenSlotsNum = 9);
        Host.LoadScene("PlayScene");
        // Nine slots with a feedback area lay out as two rows with distinct heights.
        Assert.Equal(2, CurrentSlots().Select(s => s.transform.localPosition.y).Distinct().Count());
    }

    [Fact]
    public void TappedPicturesGoIntoEmptySlotsAndPlacedPiecesMove() {
        Host.LoadScene("PlayScene");
        var slots = CurrentSlots();

        Place(2, slots[0]);
        Assert.Equal(Pictures(2)[0], PictureIn(slots[0]));

        slots[0].transform.GetChild(0).gameObject.SendMessage("OnMouseDown");
        slots[3].SendMessage("OnMouseDown");
        Assert.Equal((null, Pictures(2)[0]), (PictureIn(slots[0]), PictureIn(slots[3])));

        // Placing onto an occupied slot leaves the piece already there.
        Place(4, slots[3]);
        Assert.Equal(Pictures(2)[0], PictureIn(slots[3]));

        slots[3].transform.GetChild(0).gameObject.SendMessage("OnMouseDown");
        // Picking up a placed piece does not stop a tapped picture from going into an empty slot,
        // and the picked-up piece stays where it was.
        Place(4, slots[1]);
        Assert.Equal(Pictures(4, 2), new[] { PictureIn(slots[1]), PictureIn(slots[3]) });
    }

    [Fact]
    public void FinishingAMoveShowsFeedbackAndANewRow() {
        Host.LoadScene("PlayScene");
        GameController.code = Pictures(0, 1, 2, 3);
        var firstRow = CurrentSlots();

        Move(0, 2, 1, 5);

        // Position 0 matches exactly (G), pictures 2 and 1 are in the code elsewhere (Y Y), and 5
        // is absent.
        Assert.Equal(new[] { "GYY" }, Feedback());
        Assert.Equal(4, CurrentSlots().Count);
        Assert.Empty(CurrentSlots().Intersect(firstRow));
        // Each finished move costs 100 of the starting 1000.
        Assert.Equal(900, GameController.GetCurrentScore());
    }

    [Fact]
    public void HardcoreScoreLosesOnePercentASecondAndNothingBelow100() {
        Host.LoadScene("PlayScene");
        Host.Run("wait 3");
        Assert.Equal("Score: 1000", TextOf("score"));

        ChangeSettings(s => s.HardcoreMode = true);
        Host.LoadScene("PlayScene");
        Assert.Equal("Score: 990", TextOf("score"));
        Host.Run("wait 1.1");
        Assert.Equal("Score: 981", TextOf("score"));

        // Below 100 the hardcore loss stops, so 99 holds.
        GameController.SetCurrentScore(99);
        Host.Run("wait 3");
        Assert.Equal("Score: 99", TextOf("score"));
    }

    [Fact]
    public void GameOverSavesTheNameAndScoreThenPlaysAgainWithMorePicturesAndSlots() {
        GameController.SetCurrentScore(650);
        Host.LoadScene("GameOverScene");

        Host.Run("type Ana");
        Host.Run("click playAgain");

        Assert.Equal("PlayScene", Host.sceneName);
        Rang rang = new RangListaDAO().getFirstN(10).Single();
        Assert.Equal(("Ana", "650"), (rang.Nickname, rang.Score));
        // Play again raises the settings by one, from 6 and 4 to 7 and 5.
        Assert.Equal((7, 5), (Active("placeable(Clone)").Count, CurrentSlots().Count));

        GameController.SetCurrentScore(800);
        Host.LoadScene("GameOverScene");
        Host.Run("click continue");
        Assert.Equal("MainMenuScene", Host.sceneName);
        // Continue also stores an entry, so there are two.
        Assert.Equal(2, new RangListaDAO().getFirstN(10).Count);
    }

    [Fact]
    public void StatisticsListTheTopTenOrSayThereAreNone() {
        Host.LoadScene("StatisticsScene");
        Assert.Equal("There are no highscores yet", TextOf("highscores"));

        RangListaDAO dao = new RangListaDAO();
        // Eleven entries, so only the top ten are listed, highest first.
        for (int i = 1; i <= 11; i++) {
            dao.add(new Rang("p" + i, (i * 10).ToString()));
        }
        Host.LoadScene("StatisticsScene");

        string[] lines = TextOf("highscores").TrimEnd().Split('\n');
        Assert.Equal(10, lines.Length);
        Assert.Equal(new[] { "1.", "p11", "110" }, lines[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
    }
}
