/*
 * Covers the rules under the jobs: terrain list copying and narrowing on Node, BuildMenu's
 * empty-group check and four-a-page paging, the cost and action limits on building, the
 * change-icon signs, Player's scores, and how the Easy Save read handles unknown or absent fields.
 * Most tests start the scene and then set manager fields directly to reach a branch. The Player
 * test needs no scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

using TerrainList = System.Collections.Generic.List<Constant.TERRAIN_TYPES>;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    const Constant.TERRAIN_TYPES Plains = Constant.TERRAIN_TYPES.Plains;
    const Constant.TERRAIN_TYPES Forest = Constant.TERRAIN_TYPES.Forest;
    const Constant.TERRAIN_TYPES Hills = Constant.TERRAIN_TYPES.Hills;

    [Fact]
    public void TerrainListsAreCopiedAndNarrowedWithoutTouchingTheAssets()
    {
        Start();
        Node node = Tile(0, 0);
        TerrainList asset = new TerrainList { Plains, Forest };
        // createClonedList returns a new list that is equal to the asset's list.
        TerrainList copy = node.createClonedList(new TerrainList(), asset);
        Assert.NotSame(asset, copy);
        Assert.Equal(asset, copy);

        TerrainList output = new TerrainList { Plains, Forest, Forest, Hills, Hills };
        // cleanList narrows the output in place to entries found in the allowed list, keeping
        // duplicates. For example, {Plains, Forest, Forest, Hills, Hills} against {Forest, Beach}
        // gives {Forest, Forest}.
        Assert.Same(output, node.cleanList(output, new TerrainList { Forest, Constant.TERRAIN_TYPES.Beach }));
        Assert.Equal(new TerrainList { Forest, Forest }, output);

        // The Plains asset's list is copied before the uncovering, to show that narrowing against
        // neighbours never changes the asset.
        TerrainList plains = scene.TerrainOf(Plains).compatibleTerrains.ToList();
        Click(2, 0);
        Click(2, 1);
        Assert.Equal(plains, scene.TerrainOf(Plains).compatibleTerrains);
    }

    [Fact]
    public void CheckEmptyHoldsForNoGroupAndForAnEmptyGroup()
    {
        Start();
        // Water has no group, so the check logs the missing key and treats it as empty. A group
        // with no entries also counts as empty.
        Assert.True(scene.buildMenu.checkEmpty(scene.TerrainOf(Constant.TERRAIN_TYPES.Water)));
        Assert.Contains("Building Library does not contain Dictionary with the Water Key", log.ToString());
        scene.buildingLibrary.buildingDic[Forest] = new Dictionary<string, GameObject>();
        Assert.True(scene.buildMenu.checkEmpty(scene.TerrainOf(Forest)));
        Assert.False(scene.buildMenu.checkEmpty(scene.TerrainOf(Plains)));
    }

    [Fact]
    public void CardsFillFourAPageWithPagingWhereMoreStand()
    {
        Start();
        GameObject farm = scene.buildingLibrary.buildingDic[Plains]["Farm"];
        Node tile = Tile(1, 1);
        tile.terrain = scene.TerrainOf(Forest);
        // Building counts mapped to cards per page. Four fit on one page, five give 4 and 1, and
        // nine give 4, 4 and 1.
        Dictionary<int, int[]> pagesByCount = new Dictionary<int, int[]> { { 4, new[] { 4 } }, { 5, new[] { 4, 1 } }, { 9, new[] { 4, 4, 1 } } };
        foreach (KeyValuePair<int, int[]> pages in pagesByCount)
        {
            // The same Farm prefab fills every entry, since only the number of keys affects the
            // paging.
            scene.buildingLibrary.buildingDic[Forest] = Enumerable.Range(0, pages.Key).ToDictionary(i => "Building " + i, i => farm);
            scene.buildMenu.populateMenu(tile);
            for (int page = 0; page < pages.Value.Length; page++)
            {
                Assert.Equal(pages.Value[page], scene.cards.Count(card => card.gameObject.activeSelf));
                Assert.Equal(page > 0, scene.leftButton.gameObject.activeSelf);
                Assert.Equal(page < pages.Value.Length - 1, scene.rightButton.gameObject.activeSelf);
                scene.Press(scene.rightButton);
            }
        }
    }

    [Fact]
    public void ACostEqualToTheResourcesCanBeBuilt()
    {
        Start();
        // The first card costs 5, so a cost equal to the resources still allows building, while
        // the dearer second card is locked.
        scene.resourceManager.currentResources = 5;
        Click(0, 1);
        Press(scene.buildButton);
        Assert.Equal("5", scene.cards[0].cost.text);
        Assert.True(scene.cards[0].buildButton.interactable);
        Assert.False(scene.cards[1].buildButton.interactable);
    }

    [Fact]
    public void BuildButtonIsLockedWithNoActionsLeft()
    {
        Start();
        // With no actions left, the build button still appears but is locked.
        scene.turnManager.actionsRemaining = 0;
        Click(0, 1);
        Assert.True(scene.buildButton.gameObject.activeSelf);
        Assert.False(scene.buildButton.interactable);
    }

    [Fact]
    public void ChangeIconsFollowTheSignOfEachPerTurnChange()
    {
        Start();
        scene.resourceManager.chuChange = 0;
        scene.resourceManager.popChange = -2;
        scene.resourceManager.milChange = 3;
        scene.resourceManager.updateStatusIcons();
        // A change of zero shows flat, a negative change shows down and a positive change shows
        // up.
        Assert.Equal(new[] { "flat", "down", "up" }, scene.icons.Take(3).Select(icon => icon.changeIcon.sprite.name));
    }

    [Fact]
    public void HighScoreRisesWithTheScoreAndCanBeSetLower()
    {
        Player player = new Player();
        player.SetScore(30);
        player.SetScore(12);
        // SetScore raises the high score only when the new score is higher, so 30 stays after the
        // score drops to 12.
        Assert.Equal(new[] { 12, 30 }, new[] { player.GetScore(), player.GetHighScore() });
        player.SetHighScore(5);
        Assert.Equal(5, player.GetHighScore());
    }

    [Fact]
    public void EasySaveReadSkipsUnknownNamesAndKeepsFieldsTheFileLacks()
    {
        scene = new GameScene();
        // The file sets church, names a field the manager lacks, and omits populace and
        // actionsRemaining. The read sets church, skips the unknown name, and leaves the other
        // fields at their defaults of 50 and 3.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "SaveFile.es3"), "{ \"GridManager\": {}, \"TurnManager\": { \"currentYear\": 1200 }, \"ResourceManager\": { \"church\": 70, \"retired\": 3 } }");
        scene.Load();
        Assert.Equal(70, scene.resourceManager.church);
        Assert.Equal(50, scene.resourceManager.populace);
        Assert.Equal(1200, scene.turnManager.currentYear);
        Assert.Equal(3, scene.turnManager.actionsRemaining);
    }
}
