/*
 * Builds the whole game scene in code, then lets a host drive it as the engine and a player would.
 * The constructor creates the terrain assets first, then the building prefabs, then the Node
 * prefab, the managers and the UI objects, wiring references and button listeners between them.
 * The building data points at Terrain objects looked up through TerrainOf, which is why terrains
 * must come before buildings. The public fields keep hold of the created objects so the host can
 * press buttons, click tiles and read state back. Save and Load store and restore three managers
 * under fixed keys, and ClickTile and Coordinates convert grid coordinates to world positions and
 * back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene as Unity would load it: its objects, tags and wiring, the Node prefab, and the
/// terrain and building assets with blank art. Building it starts a fresh scene; the host then
/// runs frames and passes the player's clicks and button presses on.
/// </summary>
public class GameScene
{
    /// <summary>
    /// The fixed step handed to Engine.RunFrame for every simulated frame.
    /// </summary>
    public const float FrameTime = 0.05f;

    public GridManager gridManager;
    public TerrainLibrary terrainLibrary;
    public BuildingLibrary buildingLibrary;
    public TurnManager turnManager;
    public ResourceManager resourceManager;
    public SelectionManager selectionManager;
    public BuildMenuManager buildMenu;
    public TopInformationBar topBar;
    public Button buildButton;
    public Button nextTurnButton;
    public Button leftButton;
    public Button rightButton;
    /// <summary>
    /// Fixed-size slots filled by the constructor. cards holds the four build-menu cards and pips
    /// the three action charges numbered 1 to 3. icons holds the Church, Populace, Military and
    /// Resources displays in that order, and percentages the slider labels of the first three
    /// icons. rotators holds four RotateUI objects with rotateType 0 to 3.
    /// </summary>
    public BuildingSquare[] cards = new BuildingSquare[4];
    public ChargeUI[] pips = new ChargeUI[3];
    public IconManager[] icons = new IconManager[4];
    public SliderNumber[] percentages = new SliderNumber[3];
    public RotateUI[] rotators = new RotateUI[4];
    /// <summary>
    /// Program.Print reads score and high score from this object.
    /// </summary>
    public SOPlayerData playerData;
    public EventSystem eventSystem;
    public GameObject cineCamera;

    /// <summary>
    /// Parent of every UI object the constructor and the Icon helper create.
    /// </summary>
    private Transform canvas;

    public GameScene()
    {
        Engine.NewScene();
        eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        cineCamera = new GameObject("CineCamera");
        canvas = new GameObject("Canvas").transform;

        // One blank sprite serves as the art of every terrain.
        Sprite art = new Sprite { name = "art" };
        terrainLibrary = new GameObject("TerrainLibrary").AddComponent<TerrainLibrary>();
        // The map must exist before AddTerrain fills it.
        terrainLibrary.terrainMap = new Dictionary<Constant.TERRAIN_TYPES, Terrain>();
        // Every terrain lists Plains, so an uncovered tile always has a terrain to take.
        AddTerrain(Constant.TERRAIN_TYPES.Plains, art, new Color(0.6f, 0.8f, 0.3f, 1f), Constant.TERRAIN_TYPES.Plains, Constant.TERRAIN_TYPES.Forest, Constant.TERRAIN_TYPES.Hills, Constant.TERRAIN_TYPES.Beach);
        AddTerrain(Constant.TERRAIN_TYPES.Forest, art, new Color(0.1f, 0.5f, 0.2f, 1f), Constant.TERRAIN_TYPES.Plains, Constant.TERRAIN_TYPES.Forest, Constant.TERRAIN_TYPES.Hills);
        AddTerrain(Constant.TERRAIN_TYPES.Beach, art, new Color(0.9f, 0.8f, 0.5f, 1f), Constant.TERRAIN_TYPES.Plains, Constant.TERRAIN_TYPES.Beach, Constant.TERRAIN_TYPES.Water);
        AddTerrain(Constant.TERRAIN_TYPES.Hills, art, new Color(0.5f, 0.6f, 0.3f, 1f), Constant.TERRAIN_TYPES.Plains, Constant.TERRAIN_TYPES.Forest, Constant.TERRAIN_TYPES.Hills, Constant.TERRAIN_TYPES.Mountains);
        AddTerrain(Constant.TERRAIN_TYPES.Water, art, new Color(0.2f, 0.4f, 0.9f, 1f), Constant.TERRAIN_TYPES.Plains, Constant.TERRAIN_TYPES.Beach, Constant.TERRAIN_TYPES.Water);
        AddTerrain(Constant.TERRAIN_TYPES.Mountains, art, new Color(0.5f, 0.5f, 0.5f, 1f), Constant.TERRAIN_TYPES.Plains, Constant.TERRAIN_TYPES.Hills, Constant.TERRAIN_TYPES.Mountains);

        GameObject library = new GameObject("BuildingLibrary");
        library.tag = "BuildingLibrary";
        buildingLibrary = library.AddComponent<BuildingLibrary>();
        // The outer key is the building's terrain and the inner key its name. AddBuilding creates
        // each inner dictionary on first use, so Plains ends up with six buildings, Forest, Beach,
        // Hills and Mountains with one each, and Water gets no entry at all.
        buildingLibrary.buildingDic = new Dictionary<Constant.TERRAIN_TYPES, Dictionary<string, GameObject>>();
        // Castle alone gets a RemoveLibraryBuilding component, and it sets no buildingCost,
        // leaving that field at its default. Village and Mine get UpgradableBuilding, and the rest
        // get plain Building.
        AddBuilding<RemoveLibraryBuilding>(new BuildingScriptableObject { buildingName = "Castle", buildingDesc = "The seat of your reign.", buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Plains), church = 5, populace = 5, military = 10, currentResources = 20, chuChange = 1, popChange = 1, milChange = 1, resChange = 2 });
        AddBuilding<Building>(new BuildingScriptableObject { buildingName = "Farm", buildingDesc = "Feeds the town.", buildingCost = 5, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Plains), populace = 3, popChange = 1, resChange = 1 });
        AddBuilding<UpgradableBuilding>(new BuildingScriptableObject { buildingName = "Village", buildingDesc = "Grows into a town.", buildingCost = 10, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Plains), populace = 5, popChange = 2 });
        AddBuilding<Building>(new BuildingScriptableObject { buildingName = "Chapel", buildingDesc = "Pleases the church.", buildingCost = 15, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Plains), church = 8, chuChange = 1 });
        AddBuilding<Building>(new BuildingScriptableObject { buildingName = "Market", buildingDesc = "Trade brings coin.", buildingCost = 20, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Plains), resChange = 3 });
        AddBuilding<Building>(new BuildingScriptableObject { buildingName = "Barracks", buildingDesc = "Trains soldiers.", buildingCost = 40, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Plains), military = 10, milChange = 2, popChange = -1 });
        AddBuilding<Building>(new BuildingScriptableObject { buildingName = "Lumber Camp", buildingDesc = "Wood for the town.", buildingCost = 5, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Forest), resChange = 2 });
        AddBuilding<Building>(new BuildingScriptableObject { buildingName = "Fishery", buildingDesc = "Fish from the sea.", buildingCost = 5, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Beach), populace = 2, popChange = 1 });
        AddBuilding<UpgradableBuilding>(new BuildingScriptableObject { buildingName = "Mine", buildingDesc = "Ore from the hills.", buildingCost = 10, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Hills), resChange = 3, chuChange = -1 });
        AddBuilding<Building>(new BuildingScriptableObject { buildingName = "Fortress", buildingDesc = "Holds the pass.", buildingCost = 30, buildingTerrain = TerrainOf(Constant.TERRAIN_TYPES.Mountains), military = 15, milChange = 2 });

        // The prefab given to GridManager as baseNode has a SpriteRenderer on the root and a
        // second one on its Art child. Its 0.5 by 0.5 by 1 box collider on the Node layer is what
        // ClickTile's ray hits.
        GameObject nodePrefab = new GameObject("Node");
        nodePrefab.layer = LayerMask.NameToLayer("Node");
        SpriteRenderer nodeSprite = nodePrefab.AddComponent<SpriteRenderer>();
        nodePrefab.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1f);
        Node node = nodePrefab.AddComponent<Node>();
        node.nodeSprite = nodeSprite;
        node.nodeArt = Child("Art", nodePrefab.transform).AddComponent<SpriteRenderer>();
        Engine.MakePrefab(nodePrefab);

        GameObject grid = new GameObject("GridManager");
        grid.tag = "GridManager";
        gridManager = grid.AddComponent<GridManager>();
        gridManager.baseNode = nodePrefab;
        gridManager.terrainLibrary = terrainLibrary;
        gridManager.buildingLibrary = buildingLibrary;
        gridManager.startingTerrain = Constant.TERRAIN_TYPES.Plains;

        Sprite up = new Sprite { name = "up" };
        Sprite flat = new Sprite { name = "flat" };
        Sprite down = new Sprite { name = "down" };
        GameObject resources = new GameObject("ResourceManager");
        resources.tag = "ResourceManager";
        resourceManager = resources.AddComponent<ResourceManager>();
        // Each manager field and its icons slot are set in one assignment, so both point at the
        // same IconManager. The last argument picks the slot in percentages for a slider, and -1
        // gives Resources a text amount instead.
        resourceManager.currentResources = 10;
        resourceManager.churchManager = icons[0] = Icon("Church", up, flat, down, 0);
        resourceManager.populaceManager = icons[1] = Icon("Populace", up, flat, down, 1);
        resourceManager.militaryManager = icons[2] = Icon("Military", up, flat, down, 2);
        resourceManager.resourcesManager = icons[3] = Icon("Resources", up, flat, down, -1);

        GameObject turns = new GameObject("TurnManager");
        turns.tag = "TurnManager";
        turnManager = turns.AddComponent<TurnManager>();
        turnManager.currentYear = 1066;
        turnManager.resourceManager = resourceManager;
        topBar = Child("TopBar", canvas).AddComponent<TopInformationBar>();
        topBar.yearText = Child("Year", topBar.transform).AddComponent<TMP_Text>();
        turnManager.topBar = topBar;

        GameObject selection = new GameObject("SelectionManager");
        selection.tag = "SelectionManager";
        selectionManager = selection.AddComponent<SelectionManager>();
        selectionManager.selectImage = Child("SelectImage", selection.transform);
        selectionManager.selectImage.AddComponent<SpriteRenderer>();
        buildButton = Child("BuildButton", canvas).AddComponent<Button>();
        buildButton.onClick.AddListener(selectionManager.StartBuildMenu);
        selectionManager.buildButton = buildButton.gameObject;
        turnManager.selectionManager = selectionManager;

        buildMenu = Child("BuildMenu", canvas).AddComponent<BuildMenuManager>();
        buildMenu.cineCamera = cineCamera;
        buildMenu.buildingLibrary = buildingLibrary;
        // Card must run after buildMenu is assigned, because it parents each card under
        // buildMenu.transform and wires the card's button to buildMenu.
        buildMenu.buildingSquare1 = cards[0] = Card(1);
        buildMenu.buildingSquare2 = cards[1] = Card(2);
        buildMenu.buildingSquare3 = cards[2] = Card(3);
        buildMenu.buildingSquare4 = cards[3] = Card(4);
        leftButton = Child("Left", buildMenu.transform).AddComponent<Button>();
        leftButton.onClick.AddListener(buildMenu.moveLeft);
        buildMenu.LeftPageButton = leftButton.gameObject;
        rightButton = Child("Right", buildMenu.transform).AddComponent<Button>();
        rightButton.onClick.AddListener(buildMenu.moveRight);
        buildMenu.RightPageButton = rightButton.gameObject;
        selectionManager.buildMenu = buildMenu;

        // One GameObject carries both the Button, whose click calls turnManager.newYear, and a
        // NextTurnButton that is given the TurnManager and that same Button.
        GameObject nextTurn = Child("NextTurn", canvas);
        nextTurnButton = nextTurn.AddComponent<Button>();
        nextTurnButton.onClick.AddListener(turnManager.newYear);
        NextTurnButton nextTurnScript = nextTurn.AddComponent<NextTurnButton>();
        nextTurnScript.turnManager = turnManager;
        nextTurnScript.nextTurnButton = nextTurnButton;

        Sprite charged = new Sprite { name = "charged" };
        Sprite empty = new Sprite { name = "empty" };
        // The three pips share the charged and empty sprites. Program.Print counts a pip as
        // charged only when its Image's sprite is that very chargedImage object.
        for (int i = 0; i < pips.Length; i++)
        {
            GameObject pip = Child("Charge" + (i + 1), canvas);
            pip.AddComponent<Image>();
            pips[i] = pip.AddComponent<ChargeUI>();
            pips[i].turnManager = turnManager;
            pips[i].chargedImage = charged;
            pips[i].emptyImage = empty;
            pips[i].chargeNumber = i + 1;
        }
        for (int i = 0; i < rotators.Length; i++)
        {
            rotators[i] = Child("PencilTip" + i, canvas).AddComponent<RotateUI>();
            rotators[i].rotateType = i;
        }

        // All four services share one SOGameConfiguration set to a new game.
        SOGameConfiguration gameConfig = new SOGameConfiguration { gameType = GameTypeEnum.NEW };
        playerData = new SOPlayerData();
        GameObject services = new GameObject("Services");
        services.AddComponent<AudioService>().gameConfig = gameConfig;
        services.AddComponent<EffectService>().gameConfig = gameConfig;
        PlayerService playerService = services.AddComponent<PlayerService>();
        playerService.gameConfig = gameConfig;
        // PlayerService keeps its SOPlayerData in a non-public field named cache. Setting that
        // field through reflection makes it the same object as playerData.
        typeof(PlayerService).GetField("cache", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(playerService, playerData);
        services.AddComponent<PlaceholderGameService>().gameConfig = gameConfig;
        new GameObject("SceneLoader").AddComponent<SceneLoader>();
    }

    /// <summary>
    /// Looks the terrain up in terrainMap. A type that AddTerrain has not yet added throws
    /// KeyNotFoundException, which is why the constructor adds every terrain before any building.
    /// </summary>
    public Terrain TerrainOf(Constant.TERRAIN_TYPES type)
    {
        return terrainLibrary.terrainMap[type];
    }

    /// <summary>
    /// Stores a new Terrain under its type, replacing any earlier one. Its name is the enum
    /// member's name, its text color is the same dark gray for all terrains, and the compatible
    /// list is copied from the params array.
    /// </summary>
    private void AddTerrain(Constant.TERRAIN_TYPES type, Sprite art, Color color, params Constant.TERRAIN_TYPES[] compatible)
    {
        terrainLibrary.terrainMap[type] = new Terrain
        {
            name = type.ToString(),
            terrainName = type,
            terrainArt = art,
            terrainColor = color,
            textColor = new Color(0.1f, 0.1f, 0.1f, 1f),
            compatibleTerrains = new List<Constant.TERRAIN_TYPES>(compatible)
        };
    }

    /// <summary>
    /// Creates a prefab named after the building, with a SpriteRenderer and a T component holding
    /// buildingSO, and makes it a prefab. It then files the prefab under its terrain's type and its
    /// name, so a second building with the same terrain and name replaces the first.
    /// buildingTerrain must be set before this call, because the lookup reads its terrainName.
    /// </summary>
    private void AddBuilding<T>(BuildingScriptableObject buildingSO) where T : Building, new()
    {
        GameObject prefab = new GameObject(buildingSO.buildingName);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<T>().buildingSO = buildingSO;
        Engine.MakePrefab(prefab);

        Dictionary<string, GameObject> group;
        if (!buildingLibrary.buildingDic.TryGetValue(buildingSO.buildingTerrain.terrainName, out group))
        {
            group = new Dictionary<string, GameObject>();
            buildingLibrary.buildingDic[buildingSO.buildingTerrain.terrainName] = group;
        }
        group[buildingSO.buildingName] = prefab;
    }

    /// <summary>
    /// Builds one resource display under the canvas. A negative percentage gives a TMP_Text amount
    /// and no slider. A value of 0 to 2 gives a slider whose Percentage label is stored in
    /// percentages at that index, and a listener calls setText on every slider value change. The
    /// percentages array has three slots, so indexes past 2 do not fit.
    /// </summary>
    private IconManager Icon(string name, Sprite up, Sprite flat, Sprite down, int percentage)
    {
        IconManager icon = Child(name, canvas).AddComponent<IconManager>();
        icon.changeIcon = Child("ChangeIcon", icon.transform).AddComponent<Image>();
        icon.upChangeIcon = up;
        icon.noChangeIcon = flat;
        icon.downChangeIcon = down;
        if (percentage < 0)
        {
            icon.resourceText = Child("Amount", icon.transform).AddComponent<TMP_Text>();
            return icon;
        }

        icon.resourceSlider = Child("Slider", icon.transform).AddComponent<Slider>();
        GameObject number = Child("Percentage", icon.resourceSlider.transform);
        SliderNumber sliderNumber = percentages[percentage] = number.AddComponent<SliderNumber>();
        sliderNumber.text = number.AddComponent<TMP_Text>();
        sliderNumber.sliderRef = icon.resourceSlider;
        icon.resourceSlider.onValueChanged.AddListener(value => sliderNumber.setText());
        return icon;
    }

    /// <summary>
    /// Builds build-menu card number 1 to 4 with a title, description, cost, background and
    /// picture. Its Build button hands this card's own GameObject to buildMenu.buildBuilding,
    /// because the lambda captures the card local to this call.
    /// </summary>
    private BuildingSquare Card(int number)
    {
        BuildingSquare card = Child("Card" + number, buildMenu.transform).AddComponent<BuildingSquare>();
        card.title = Child("Title", card.transform).AddComponent<TMP_Text>();
        card.desc = Child("Description", card.transform).AddComponent<TMP_Text>();
        card.cost = Child("Cost", card.transform).AddComponent<TMP_Text>();
        card.backgroundImg = card.gameObject.AddComponent<Image>();
        card.buildingImg = Child("Picture", card.transform).AddComponent<Image>();
        card.buildButton = Child("Build", card.transform).AddComponent<Button>();
        card.buildButton.onClick.AddListener(() => buildMenu.buildBuilding(card.gameObject));
        return card;
    }

    /// <summary>
    /// Creates a named GameObject under the given parent. Every child object in the scene is made
    /// this way.
    /// </summary>
    private static GameObject Child(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent);
        return child;
    }

    // Easy Save's auto-save part: the three managers under their keys.
    public void Save()
    {
        // Each call writes one manager under its own key. These keys must match the ones Load
        // reads.
        ES3.Save("GridManager", gridManager);
        ES3.Save("ResourceManager", resourceManager);
        ES3.Save("TurnManager", turnManager);
    }

    public void Load()
    {
        // Without a save file, the managers keep the values the constructor gave them. With one,
        // LoadInto fills the existing components in place rather than creating new ones.
        if (ES3.FileExists())
        {
            ES3.LoadInto("GridManager", gridManager);
            ES3.LoadInto("ResourceManager", resourceManager);
            ES3.LoadInto("TurnManager", turnManager);
        }
    }

    /// <summary>
    /// Advances the scene by count frames of FrameTime each, so the default of 8 frames is 0.4
    /// seconds.
    /// </summary>
    public void RunFrames(int count = 8)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// A mouse click on the tile at grid coordinates east, north: the camera's ray finds its
    /// collider, and the tile gets OnMouseDown.
    /// </summary>
    public bool ClickTile(int east, int north)
    {
        // Maps grid coordinates to a world point: east moves right and up, and north moves left
        // and up. With gridSpaceX 1 and gridSpaceY 0.5, tile (2, 1) lies at x = (2 - 1) * 1 = 1
        // and y = (2 + 1) * 0.5 = 1.5 from the grid's position.
        Vector3 origin = gridManager.transform.position + new Vector3((east - north) * gridManager.gridSpaceX, (east + north) * gridManager.gridSpaceY, 0f);
        // The ray starts at z = -10 and runs 20 units along +z, so it covers z from -10 to 10.
        // Every layer except Ignore Raycast is tested.
        origin.z = -10f;
        RaycastHit hit;
        if (!Physics.Raycast(origin, Vector3.forward, out hit, 20f, ~LayerMask.GetMask("Ignore Raycast")))
        {
            return false;
        }
        // Returns true once the message is sent, whatever the tile does with it. False means no
        // collider lay under the point.
        hit.collider.gameObject.SendMessage("OnMouseDown");
        return true;
    }

    /// <summary>
    /// A press reaches the button's handlers only while it is active and interactable.
    /// </summary>
    public bool Press(Button button)
    {
        // An inactive parent also blocks the press, because activeInHierarchy is checked rather
        // than activeSelf.
        if (!button.gameObject.activeInHierarchy || !button.interactable)
        {
            return false;
        }
        // An exception from a listener is logged rather than passed to the caller, and the press
        // still returns true, so the host keeps running.
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception exception)
        {
            Debug.LogException(exception);
        }
        return true;
    }

    /// <summary>
    /// Returns the Node of each direct child of the grid, in child order. Program.Print sorts the
    /// list by position.
    /// </summary>
    public List<Node> Tiles()
    {
        List<Node> tiles = new List<Node>();
        for (int i = 0; i < gridManager.transform.childCount; i++)
        {
            tiles.Add(gridManager.transform.GetChild(i).GetComponent<Node>());
        }
        return tiles;
    }

    /// <summary>
    /// The grid coordinates (east, north) nearest to a position.
    /// </summary>
    public int[] Coordinates(Vector3 position)
    {
        // Inverts ClickTile's mapping. There, across = east - north and up = east + north, so east
        // = (up + across) / 2 and north = (up - across) / 2. For tile (2, 1), across is 1 and up
        // is 3, giving (4 / 2, 2 / 2) = (2, 1). Offsets are first rounded to whole grid steps.
        // When across and up differ in parity, the integer division truncates toward zero.
        Vector3 offset = position - gridManager.transform.position;
        int across = (int)Math.Round(offset.x / gridManager.gridSpaceX);
        int up = (int)Math.Round(offset.y / gridManager.gridSpaceY);
        return new[] { (up + across) / 2, (up - across) / 2 };
    }
}
