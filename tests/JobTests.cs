/*
 * Plays the game's jobs end to end on the scene that GameTest sets up. Most tests call Start, then
 * drive the game by clicking grid tiles by east and north coordinates and pressing buttons, each
 * followed by frames, and check the managers, HUD objects and the console log captured by
 * GameTest. Tests that must read the building library before the first frames build GameScene
 * directly and run frames without Load. This matters because the Castle entry leaves the Plains
 * group once the starting block places it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example's scene.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Shorthand for the key that indexes both buildingDic and TerrainOf.
    /// </summary>
    const Constant.TERRAIN_TYPES Plains = Constant.TERRAIN_TYPES.Plains;

    [Fact]
    public void NewGameBuildsTheStartingBlockWithTheCastle()
    {
        // Built without Start so that the Castle prefab can still be read from the Plains group
        // before the first frames place it and remove it.
        scene = new GameScene();
        BuildingScriptableObject castle = scene.buildingLibrary.buildingDic[Plains]["Castle"].GetComponent<Building>().buildingSO;
        scene.RunFrames();

        List<Node> tiles = scene.Tiles();
        // The starting block is a 5x5 square less its four corners. Rings 0 and 1 are the nine
        // Plains tiles, and ring 2 holds twelve tiles that are not yet uncovered and have no
        // terrain, so 9 + 12 = 21.
        Assert.Equal(9, tiles.Count(tile => tile.terrain == scene.TerrainOf(Plains) && Ring(tile) <= 1));
        Assert.Equal(12, tiles.Count(tile => tile.terrain == null && Ring(tile) == 2));
        Assert.Equal(21, tiles.Count);
        Assert.Same(Tile(0, 0).gameObject, scene.gridManager.centerNode);
        Assert.Equal("Castle", Tile(0, 0).building.GetComponent<RemoveLibraryBuilding>().buildingSO.buildingName);
        Assert.Single(tiles, tile => tile.building != null);
        // Once the Castle is built as the centre's building, it is gone from the library, so no
        // later menu can offer it.
        Assert.False(scene.buildingLibrary.buildingDic[Plains].ContainsKey("Castle"));

        Assert.Equal("1066", scene.topBar.yearText.text);
        ResourceManager resources = scene.resourceManager;
        // Each stat is a base value plus one plus the Castle's own field, which shows that the
        // placed Castle added its values to the manager.
        Assert.Equal(new[] { 50 + 1 + castle.church, 50 + 1 + castle.populace, 50 + 1 + castle.military }, new[] { resources.church, resources.populace, resources.military });
        // The fourth icon displays currentResources as text rather than through a stat field.
        Assert.Equal((10 + 1 + castle.currentResources).ToString(), scene.icons[3].resourceText.text);
        Assert.Equal(new[] { 1 + castle.chuChange, 1 + castle.popChange, 1 + castle.milChange, 1 + castle.resChange }, new[] { resources.chuChange, resources.popChange, resources.milChange, resources.resChange });

        // At the start nothing is selected, so the build button, the selection overlay and the
        // build menu are all hidden.
        Assert.False(scene.buildButton.gameObject.activeSelf);
        Assert.False(scene.selectionManager.selectImage.activeSelf);
        Assert.False(scene.buildMenu.gameObject.activeSelf);
    }

    /// <summary>
    /// Chebyshev distance from the centre, the larger of |east| and |north|. For example, (2, -1)
    /// is in ring 2 and (1, 1) is in ring 1.
    /// </summary>
    private int Ring(Node tile)
    {
        int[] at = scene.Coordinates(tile.transform.position);
        return System.Math.Max(System.Math.Abs(at[0]), System.Math.Abs(at[1]));
    }

    [Fact]
    public void UncoveringSpendsAnActionAndTakesATerrainThatEveryNeighbourAllows()
    {
        Start();
        float restingY = Tile(2, 0).transform.position.y;
        // ClickTile is used without Click so that the tile's position can be read before any frame
        // lets it settle back.
        Assert.True(scene.ClickTile(2, 0));
        Assert.NotEqual(restingY, Tile(2, 0).transform.position.y);
        scene.RunFrames();
        // After the frames, the tile returns to its resting height within three decimals, so the
        // displacement is only an animation.
        Assert.Equal(restingY, Tile(2, 0).transform.position.y, 3);

        Node first = Tile(2, 0);
        // A turn starts with three actions, and each uncovered tile spends one.
        Assert.Equal(2, scene.turnManager.getActionsRemaining());
        // The drawn terrain must appear in the Plains neighbour's compatibleTerrains and colours
        // the tile's sprite. The tile further east stays uncovered, so uncovering does not spread.
        Assert.Contains(first.terrain.terrainName, scene.TerrainOf(Plains).compatibleTerrains);
        Assert.Equal(first.terrain.terrainColor, first.nodeSprite.color);
        Assert.Null(Tile(3, 0).terrain);

        // (2, 1) has two placed neighbours: Plains to the west and the new tile to the south.
        Click(2, 1);
        Node second = Tile(2, 1);
        Assert.Contains(second.terrain.terrainName, scene.TerrainOf(Plains).compatibleTerrains);
        Assert.Contains(second.terrain.terrainName, first.terrain.compatibleTerrains);
        Assert.Equal(1, scene.turnManager.getActionsRemaining());

        // A click that lands on the UI leaves the tile under it alone.
        scene.eventSystem.pointerOverGameObject = true;
        // The pointer-over-UI flag makes the click log and return without uncovering, so it spends
        // no action.
        Click(0, 2);
        Assert.Contains("Its hitting a UI", log.ToString());
        scene.eventSystem.pointerOverGameObject = false;

        Click(0, 2);
        // This click on (0, 2) spent the last action, and the count is taken only after it so that
        // the next click can be compared.
        int count = scene.Tiles().Count;
        Click(0, -2);
        // With no actions left, the click uncovers nothing and the grid does not grow.
        Assert.Null(Tile(0, -2).terrain);
        Assert.Equal(count, scene.Tiles().Count);
        Assert.Equal(0, scene.turnManager.getActionsRemaining());
    }

    [Fact]
    public void SelectingATileMovesTheOverlayAndCameraThereAndShowsTheBuildButton()
    {
        Start();
        Click(0, 1);
        Vector3 tile = Tile(0, 1).transform.position;
        Assert.True(scene.selectionManager.selectImage.activeSelf);
        Assert.Equal(new[] { 0, 1 }, scene.Coordinates(scene.selectionManager.transform.position));
        Assert.Equal(tile.x, scene.cineCamera.transform.position.x, 3);
        // The camera centres on the selected tile in x and sits a fixed offset above it in y.
        Assert.Equal(tile.y + 0.05f + 0.6f, scene.cineCamera.transform.position.y, 3);
        Assert.True(scene.buildButton.gameObject.activeSelf);
        Assert.True(scene.buildButton.interactable);

        // No buildings stand on Water.
        Tile(1, 1).terrain = scene.TerrainOf(Constant.TERRAIN_TYPES.Water);
        Click(1, 1);
        Assert.True(scene.buildButton.gameObject.activeSelf);
        Assert.False(scene.buildButton.interactable);
    }

    [Fact]
    public void BuildMenuShowsTheTerrainsCardsFourAPage()
    {
        Start();
        Click(0, 1);
        Assert.True(Press(scene.buildButton));

        Terrain plains = scene.TerrainOf(Plains);
        BuildingScriptableObject farm = scene.buildingLibrary.buildingDic[Plains]["Farm"].GetComponent<Building>().buildingSO;
        Assert.True(scene.buildMenu.gameObject.activeSelf);
        // Plains offers five buildings, so the first page shows four cards and only the right
        // arrow.
        Assert.Equal(new[] { "Farm", "Village", "Chapel", "Market" }, scene.cards.Select(card => card.title.text));
        Assert.Equal(farm.buildingDesc, scene.cards[0].desc.text);
        Assert.Equal(farm.buildingCost.ToString(), scene.cards[0].cost.text);
        Assert.Equal(plains.terrainColor, scene.cards[0].backgroundImg.color);
        Assert.Equal(plains.textColor, scene.cards[0].title.color);
        Assert.True(scene.cards[0].buildButton.interactable);
        Assert.False(scene.leftButton.gameObject.activeSelf);
        Assert.True(scene.rightButton.gameObject.activeSelf);

        Assert.True(Press(scene.rightButton));
        Assert.Equal("Barracks", scene.cards[0].title.text);
        // The second page holds Barracks alone, and it is shown but cannot be built here, with
        // only the left arrow visible.
        Assert.False(scene.cards[0].buildButton.interactable);
        Assert.Single(scene.cards, card => card.gameObject.activeSelf);
        Assert.True(scene.leftButton.gameObject.activeSelf);
        Assert.False(scene.rightButton.gameObject.activeSelf);

        Assert.True(Press(scene.leftButton));
        Assert.Equal("Farm", scene.cards[0].title.text);
        Assert.Equal(4, scene.cards.Count(card => card.gameObject.activeSelf));
    }

    [Fact]
    public void BuildingSpendsAnActionAndPaysAndTheBuildingAddsItsValues()
    {
        // Built without Start so that the Castle prefab can be kept and put back into the group
        // later.
        scene = new GameScene();
        Dictionary<string, GameObject> plains = scene.buildingLibrary.buildingDic[Plains];
        GameObject castle = plains["Castle"];
        scene.RunFrames();
        Click(0, 1);
        Press(scene.buildButton);

        ResourceManager resources = scene.resourceManager;
        // A snapshot taken before building, so that the payment and the Village's added values can
        // be checked as differences.
        int[] before = { resources.currentResources, resources.populace, resources.popChange };
        Assert.Equal("Village", scene.cards[1].title.text);
        Assert.True(Press(scene.cards[1].buildButton));

        Node tile = Tile(0, 1);
        BuildingScriptableObject village = tile.building.GetComponent<UpgradableBuilding>().buildingSO;
        Assert.Equal("Village", village.buildingName);
        Assert.Equal(2, scene.turnManager.getActionsRemaining());
        // Resources fall by buildingCost and then gain the Village's own currentResources, so the
        // result is before − cost + village.currentResources.
        Assert.Equal(before[0] - village.buildingCost + village.currentResources, resources.currentResources);
        Assert.Equal(before[1] + village.populace, resources.populace);
        Assert.Equal(before[2] + village.popChange, resources.popChange);
        Assert.Equal(resources.currentResources.ToString(), scene.icons[3].resourceText.text);
        // The building hides the tile's art, and building closes the menu.
        Assert.False(tile.nodeArt.enabled);
        Assert.False(scene.buildMenu.gameObject.activeSelf);

        // A RemoveLibraryBuilding leaves its library group once it is built.
        plains["Castle"] = castle;
        Click(1, 1);
        Press(scene.buildButton);
        Assert.True(Press(scene.cards.First(card => card.title.text == "Castle").buildButton));
        Assert.Equal("Castle", Tile(1, 1).building.GetComponent<Building>().buildingSO.buildingName);
        Assert.False(plains.ContainsKey("Castle"));
    }

    [Fact]
    public void ClickingABuildingRunsItsAction()
    {
        Start();
        Click(0, 0);
        // The Castle's click logs the generic message, and clicking a building does not select its
        // tile.
        Assert.Contains("Generic building has no action", log.ToString());
        Assert.False(scene.selectionManager.selectImage.activeSelf);

        Click(0, 1);
        Press(scene.buildButton);
        Press(scene.cards[1].buildButton);
        Click(0, 1);
        // The Village built on (0, 1) is an UpgradableBuilding, so clicking it runs the upgrade
        // action instead.
        Assert.Contains("Do Upgrade Action", log.ToString());
    }

    [Fact]
    public void NextTurnWaitsForTheActionsThenMovesTheYear()
    {
        Start();
        // With actions still left, pressing Next Turn does nothing and the year stays the same.
        Assert.False(Press(scene.nextTurnButton));
        Assert.Equal("1066", scene.topBar.yearText.text);

        Click(2, 0);
        Click(-2, 0);
        Click(0, 2);
        // Three uncovers spend all three actions. The last click only selects a Plains tile, so
        // there is a selection for Next Turn to clear.
        Click(0, 1);
        Assert.True(scene.nextTurnButton.interactable);
        ResourceManager resources = scene.resourceManager;
        // Each stat should move by exactly its per-turn change when the turn ends.
        int[] expected = { resources.church + resources.chuChange, resources.populace + resources.popChange, resources.military + resources.milChange, resources.currentResources + resources.resChange };

        Assert.True(Press(scene.nextTurnButton));
        Assert.Equal("1067", scene.topBar.yearText.text);
        // The new turn refills the three actions, clears the selection and locks Next Turn again
        // until those actions are spent.
        Assert.Equal(3, scene.turnManager.getActionsRemaining());
        Assert.Equal(expected, new[] { resources.church, resources.populace, resources.military, resources.currentResources });
        Assert.Equal(expected[3].ToString(), scene.icons[3].resourceText.text);
        Assert.False(scene.selectionManager.selectImage.activeSelf);
        Assert.False(scene.buildButton.gameObject.activeSelf);
        Assert.False(scene.nextTurnButton.interactable);
    }

    [Fact]
    public void HudFollowsTheActionsAndResources()
    {
        Start();
        Click(2, 0);
        // One spent action leaves two charged pips and one empty pip.
        Assert.Equal(new[] { "charged", "charged", "empty" }, scene.pips.Select(pip => pip.GetComponent<Image>().sprite.name));

        IconManager church = scene.icons[0];
        // The slider shows church as a fraction of 100, and the text shows it as a percentage.
        Assert.Equal(scene.resourceManager.church / 100f, church.resourceSlider.value, 4);
        Assert.Equal(scene.resourceManager.church + "%", scene.percentages[0].text.text);
        Assert.Equal("up", church.changeIcon.sprite.name);

        // Modes 0 to 3 turn clockwise, counter-clockwise, and clockwise at two changing speeds.
        Quaternion[] turned = scene.rotators.Select(rotator => rotator.transform.rotation).ToArray();
        Assert.True(turned[0].z < 0f);
        Assert.Equal(-turned[0].z, turned[1].z, 4);
        Assert.True(turned[2].z < 0f && turned[3].z < 0f && turned[3].z != turned[2].z);

        // An unknown rotateType only logs, and the element keeps its rotation for that frame.
        scene.rotators[0].rotateType = 4;
        scene.RunFrames(1);
        Assert.Contains("Rotating UI element does not have currently valid rotateType", log.ToString());
        Assert.Equal(turned[0].z, scene.rotators[0].transform.rotation.z);
    }

    [Fact]
    public void ServicesKeepTheScoreInPlayerDataAcrossScenes()
    {
        Start();
        // Each Start adds ten to the score, and PlayerData.dat carries it into the next scene, so
        // the second Start reaches 20.
        Assert.Equal(new[] { 10, 10 }, new[] { scene.playerData.score, scene.playerData.highScore });
        Assert.True(File.Exists(Path.Combine(dataPath, "PlayerData.dat")));
        Assert.Contains("[OnPlaySound] Received PlaySoundEvent with data: (,500)", log.ToString());
        Assert.Contains("[OnPlayEffect] Received PlayEffectEvent with data: (test,1000)", log.ToString());

        Start();
        Assert.Equal(new[] { 20, 20 }, new[] { scene.playerData.score, scene.playerData.highScore });
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void EasySaveKeepsTheManagersAndAGridLoadedAsNotNewDeletesTheFile()
    {
        Start();
        Click(2, 0);
        Click(-2, 0);
        Click(0, 2);
        Press(scene.nextTurnButton);
        Click(0, -2);
        Click(2, 1);
        Click(-2, 1);
        // After these clicks, a save, next turn and three more uncovers, the saved state is year
        // 1067 with no actions left.
        ResourceManager saved = scene.resourceManager;
        scene.Save();
        Assert.True(ES3.FileExists());

        Start();
        ResourceManager resources = scene.resourceManager;
        // Loading reads the file and then deletes it. The grid is not rebuilt, so the loaded game
        // has no tiles and no centre node.
        Assert.Contains("It gets here", log.ToString());
        Assert.False(ES3.FileExists());
        Assert.Empty(scene.Tiles());
        Assert.Null(scene.gridManager.centerNode);
        // The loaded managers are linked again to the new scene's objects, not to the ones that
        // were saved.
        Assert.Same(scene.terrainLibrary, scene.gridManager.terrainLibrary);
        Assert.Same(scene.icons[0], resources.churchManager);
        Assert.Equal("1067", scene.topBar.yearText.text);
        Assert.Equal(0, scene.turnManager.getActionsRemaining());
        Assert.Equal(new[] { saved.church, saved.currentResources, saved.chuChange }, new[] { resources.church, resources.currentResources, resources.chuChange });

        // Play goes on from the loaded state: the next turn adds chuChange to the saved church
        // value.
        Assert.True(Press(scene.nextTurnButton));
        Assert.Equal("1068", scene.topBar.yearText.text);
        Assert.Equal(saved.church + saved.chuChange, resources.church);
    }
}
