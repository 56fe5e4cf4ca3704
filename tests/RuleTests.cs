using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the scenes rest on.</summary>
public class RuleTests : FreshGame {

    [Fact]
    public void BarFillsFullRowsThenTheRestAndKeepsAtLeastOneToARow() {
        GameObject obj = new GameObject("obj", typeof(SpriteRenderer));
        obj.GetComponent<SpriteRenderer>().sprite = new Sprite("obj", 1, 2);

        // Seven objects at five to a full row leave a second row of 2.
        Bar bar = new Bar(obj, 7, 5.625f, 0.5f);
        Assert.Equal(new[] { 5, 2 }, bar.numOfObjectsForEachRow);
        Assert.Equal(2, bar.ObjectDimensions.x);
        Assert.Equal(8, bar.barHeight);

        // Even where no object fits the width, each row takes one, so 3 objects give 3 rows.
        Assert.Equal(new[] { 1, 1, 1 }, new Bar(obj, 3, 0.5f, 1).numOfObjectsForEachRow);
    }

    [Fact]
    public void PossibleCodesCountWithAndWithoutDuplicatesAndZeroWhereNone() {
        ChangeSettings(s => { s.ChosenPlaceableObjectsNum = 5; s.ChosenSlotsNum = 3; });
        Host.LoadScene("SettingsScene");
        // 125 = 5^3 codes with repeats; toggling duplicates off leaves 5 * 4 * 3 = 60.
        Assert.Equal("125", TextOf("possibleCodes"));
        Host.Run("toggle duplicates");
        Assert.Equal("60", TextOf("possibleCodes"));

        ChangeSettings(s => { s.AllowDuplicates = true; s.ChosenSlotsNum = 13; });
        Host.LoadScene("SettingsScene");
        Assert.Equal("0", TextOf("possibleCodes"));
    }

    [Fact]
    public void WithoutDuplicatesSlotsNeverOutnumberPictures() {
        ChangeSettings(s => { s.ChosenPlaceableObjectsNum = 4; s.ChosenSlotsNum = 6; });
        Host.LoadScene("SettingsScene");
        // Turning duplicates off with 4 pictures and 6 slots cuts the slots to 4 and saves that at
        // once.
        Host.Run("toggle duplicates");
        Assert.Equal(("4", 4), (TextOf("numberOfSlots"), DBAdapter.SettingsDataDAOcustom.get().ChosenSlotsNum));

        // cb pulls the slots down with the pictures to 3, and sf cannot raise them above the
        // pictures.
        Host.Run("click cb");
        Host.Run("click sf");
        Assert.Equal(("3", "3"), (TextOf("numberOfPictures"), TextOf("numberOfSlots")));
        Assert.Equal(3, DBAdapter.SettingsDataDAOcustom.get().ChosenSlotsNum);
    }

    [Fact]
    public void PicturesAndSlotsStayWithinMinAndMax() {
        ChangeSettings(s => { s.ChosenPlaceableObjectsNum = 3; s.ChosenSlotsNum = 12; });
        Host.LoadScene("SettingsScene");
        // At 3 pictures and 12 slots, cb and sf change nothing; at 12 and 3, cf and sb change
        // nothing.
        Host.Run("click cb");
        Host.Run("click sf");
        Assert.Equal(("3", "12"), (TextOf("numberOfPictures"), TextOf("numberOfSlots")));

        ChangeSettings(s => { s.ChosenPlaceableObjectsNum = 12; s.ChosenSlotsNum = 3; });
        Host.LoadScene("SettingsScene");
        Host.Run("click cf");
        Host.Run("click sb");
        Assert.Equal(("12", "3"), (TextOf("numberOfPictures"), TextOf("numberOfSlots")));
    }

    [Fact]
    public void SetsCycleForwardAndBackOverTheUnlockedOnly() {
        Host.LoadScene("SettingsScene");
        // With one unlocked set, forward stays on set 1.
        Host.Run("click setf");
        Assert.Equal(1, DBAdapter.SettingsDataDAOcustom.get().SpriteSet);

        ChangeSettings(s => s.UnlockedSpriteSetsNum = 2);
        Host.LoadScene("SettingsScene");
        // Back from set 1 wraps to set 2, and forward from 2 wraps to 1. The shown representative
        // and the play sprites follow the set.
        Host.Run("click setb");
        Assert.Equal(2, DBAdapter.SettingsDataDAOcustom.get().SpriteSet);
        Assert.Equal("Animals01", Active("spriteSet").Single().GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Animals01", DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites[0].name);
        Host.Run("click setf");
        Assert.Equal(1, DBAdapter.SettingsDataDAOcustom.get().SpriteSet);
        Assert.Equal("Fruits01", Active("spriteSet").Single().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void FeedbackCountsEachCodePictureOnceWhenPicturesRepeat() {
        Host.LoadScene("PlayScene");
        GameController.code = Pictures(0, 0, 1, 2);
        // Code 0 0 1 2 against 0 3 0 0: the first 0 is in place (G), the code's other 0 is matched
        // once (Y), and the third 0 not at all. Against 1 2 0 3, three pictures are present but
        // out of place: YYY.
        Move(0, 3, 0, 0);
        Move(1, 2, 0, 3);
        Assert.Equal(new[] { "GY", "YYY" }, Feedback());
    }

    [Fact]
    public void FullSlotsSlotsOfEarlierMovesAndEarlierSelectionsRefuseAPiece() {
        Host.LoadScene("PlayScene");
        // A piece chosen in an earlier play must not carry into the reloaded scene.
        Active("placeable(Clone)")[5].SendMessage("OnMouseDown");
        Host.LoadScene("PlayScene");
        GameController.code = Pictures(5, 5, 5, 5);
        var firstRow = CurrentSlots();
        // An empty slot tapped with nothing chosen stays empty, and a slot that holds a picture
        // keeps it.
        firstRow[0].SendMessage("OnMouseDown");
        Assert.Null(PictureIn(firstRow[0]));

        Place(0, firstRow[0]);
        Place(1, firstRow[0]);
        Assert.Equal(Pictures(0)[0], PictureIn(firstRow[0]));
        for (int i = 1; i < 4; i++) {
            Place(i, firstRow[i]);
        }
        // Pieces in the first row, chosen before or after it is finished, are refused by the next
        // row, and the finished row refuses a new piece.
        firstRow[1].transform.GetChild(0).gameObject.SendMessage("OnMouseDown");
        Host.Run("click finish");
        CurrentSlots()[1].SendMessage("OnMouseDown");
        firstRow[2].transform.GetChild(0).gameObject.SendMessage("OnMouseDown");
        CurrentSlots()[2].SendMessage("OnMouseDown");
        Place(4, firstRow[0]);

        Assert.Equal(Pictures(0, 1, 2), firstRow.Take(3).Select(PictureIn));
        Assert.All(CurrentSlots(), slot => Assert.Null(PictureIn(slot)));
    }

    [Fact]
    public void AMoveIsNotFinishedWhileASlotIsEmpty() {
        Host.LoadScene("PlayScene");
        GameController.code = Pictures(5, 5, 5, 5);
        // With three of four slots filled there is no feedback and no cost. The full move costs
        // 100, from 1000 to 900, and the next row's three pieces again count for nothing.
        Move(0, 1, 2);
        Assert.Equal((0, 1000), (Feedback().Count, GameController.GetCurrentScore()));
        Place(3, CurrentSlots()[3]);
        Host.Run("click finish");
        Move(0, 1, 2);
        Assert.Equal((1, 900), (Feedback().Count, GameController.GetCurrentScore()));
    }

    [Fact]
    public void WithoutDuplicatesTheCodeRepeatsNoPicture() {
        ChangeSettings(s => { s.AllowDuplicates = false; s.ChosenPlaceableObjectsNum = 3; s.ChosenSlotsNum = 3; });
        // The code is random, so it is drawn 30 times to catch a repeat.
        for (int attempt = 0; attempt < 30; attempt++) {
            GameController.SetCode();
            Assert.Equal(3, GameController.code.Distinct().Count());
        }
    }

    [Fact]
    public void HardcoreShowsOnlyTheLatestFeedback() {
        ChangeSettings(s => s.HardcoreMode = true);
        Host.LoadScene("PlayScene");
        GameController.code = Pictures(0, 1, 2, 3);
        // 0 4 4 4 earns G and 4 4 4 0 earns Y; hardcore keeps only the latter.
        Move(0, 4, 4, 4);
        Move(4, 4, 4, 0);
        Assert.Equal(new[] { "Y" }, Feedback());
    }

    [Fact]
    public void TheGameEndsWhenTheCodeIsCrackedOrAfterTheLastMove() {
        Host.LoadScene("PlayScene");
        GameController.code = Pictures(0, 1, 2, 3);
        // Cracking the code on the first move ends the game with the full 1000.
        Move(0, 1, 2, 3);
        Assert.Equal(("GameOverScene", 1000), (Host.sceneName, GameController.GetCurrentScore()));

        Host.LoadScene("PlayScene");
        GameController.code = Pictures(0, 1, 2, 3);
        // Every move before the last keeps the game going; a last unsolved move ends it with 0.
        for (int move = 1; move < GameController.GetMaxNumberOfMoves(); move++) {
            Move(5, 5, 5, 5);
        }
        Assert.Equal("PlayScene", Host.sceneName);
        Move(5, 5, 5, 5);
        Assert.Equal(("GameOverScene", 0), (Host.sceneName, GameController.GetCurrentScore()));
    }

    [Fact]
    public void ATieWithTheTenthDoesNotEnterAndLosesTheNameEntry() {
        RangListaDAO dao = new RangListaDAO();
        for (int i = 0; i < 10; i++) {
            dao.add(new Rang("p" + i, "500"));
        }
        // Ten scores of 500 fill the list. An equal 500 does not enter, so the name entry is
        // removed, leaving one Text, and continuing saves nothing.
        GameController.SetCurrentScore(500);
        Host.LoadScene("GameOverScene");
        Assert.Null(Host.Find<InputField>());
        Assert.Single(GameObject.sceneObjects, o => o.GetComponent<Text>() != null);
        Host.Run("click continue");
        Assert.DoesNotContain(dao.getFirstN(20), r => r.Nickname == "");

        // 501 beats the tenth and goes to the top under the typed name.
        GameController.SetCurrentScore(501);
        Host.LoadScene("GameOverScene");
        Host.Run("type Ana");
        Host.Run("click continue");
        Assert.Equal("Ana", dao.getFirstN(1).Single().Nickname);
    }

    [Fact]
    public void OnlyAScoreOver700UnlocksASetAndOnlyWhileOneIsLeft() {
        // 700 is not over 700, so there is no message and still one unlocked set. 701 unlocks set
        // 2.
        GameController.SetCurrentScore(700);
        Host.LoadScene("GameOverScene");
        Assert.Equal(("", 1), (TextOf("achievementUnlockedText"), DBAdapter.SettingsDataDAOcustom.get().UnlockedSpriteSetsNum));

        GameController.SetCurrentScore(701);
        Host.LoadScene("GameOverScene");
        Assert.NotEqual("", TextOf("achievementUnlockedText"));
        Assert.Equal(2, DBAdapter.SettingsDataDAOcustom.get().UnlockedSpriteSetsNum);

        // The score is still 701, but with 3 sets unlocked nothing more unlocks.
        ChangeSettings(s => s.UnlockedSpriteSetsNum = 3);
        Host.LoadScene("GameOverScene");
        Assert.Equal(("", 3), (TextOf("achievementUnlockedText"), DBAdapter.SettingsDataDAOcustom.get().UnlockedSpriteSetsNum));
    }

    [Fact]
    public void PlayingAgainRaisesPicturesAndSlotsNoFurtherThanTheirMaxima() {
        ChangeSettings(s => { s.ChosenPlaceableObjectsNum = 12; s.ChosenSlotsNum = 11; });
        // Two play-agains from 12 pictures and 11 slots leave both at 12, so neither passes its
        // maximum.
        for (int game = 0; game < 2; game++) {
            Host.LoadScene("GameOverScene");
            Host.Run("click playAgain");
        }
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        Assert.Equal((12, 12), (settings.ChosenPlaceableObjectsNum, settings.ChosenSlotsNum));
    }
}
