using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : FreshGame {

    [Fact]
    public void BarFillsFullRowsThenTheRestAndKeepsAtLeastOneToARow() {
        GameObject obj = new GameObject("obj", typeof(SpriteRenderer));
        obj.GetComponent<SpriteRenderer>().sprite = new Sprite("obj", 1, 2);

        Bar bar = new Bar(obj, 7, 5.625f, 0.5f);
        Assert.Equal(new[] { 5, 2 }, bar.numOfObjectsForEachRow);
        Assert.Equal(2, bar.ObjectDimensions.x);
        Assert.Equal(8, bar.barHeight);

        Assert.Equal(new[] { 1, 1, 1 }, new Bar(obj, 3, 0.5f, 1).numOfObjectsForEachRow);
    }

    [Fact]
    public void RankListGivesTheBestFirstComparingScoresAsNumbers() {
        RangListaDAO dao = new RangListaDAO();
        dao.add(new Rang("ana", "900"));
        dao.add(new Rang("ivo", "1000"));
        dao.add(new Rang("eva", "95"));

        Assert.Equal(new[] { "ivo", "ana" }, dao.getFirstN(2).Select(r => r.Nickname));
    }

    [Fact]
    public void DefaultsAreSavedOnTheFirstLaunchOnlyAndChangesAreKept() {
        GameObject loader = new GameObject("loader", typeof(DefaultSettingsLoader));
        loader.SendMessage("Start");
        Settings settings = DBAdapter.SettingsDataDAOcustom.get();
        Assert.Equal((6, 4, true, false), (settings.ChosenPlaceableObjectsNum, settings.ChosenSlotsNum, settings.AllowDuplicates, settings.HardcoreMode));
        Assert.Equal(6, DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites.Length);

        settings.ChosenPlaceableObjectsNum = 9;
        settings.toggleHardcoreMode();
        DBAdapter.SettingsDataDAOcustom.update(settings);
        loader.SendMessage("Start");

        settings = DBAdapter.SettingsDataDAOcustom.get();
        Assert.Equal((9, true), (settings.ChosenPlaceableObjectsNum, settings.HardcoreMode));
        Assert.Equal(9, DefaultSettingsLoader.GameAttemptClipboard.SlicedChosenSprites.Length);
    }
}
