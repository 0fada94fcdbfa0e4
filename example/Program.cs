/*
 * Runs the game as a text console. It builds the scene, restores any save, runs a batch of frames
 * and prints the state, then reads commands one line at a time. Each command becomes a tile click,
 * a button press or a save, followed by another batch of frames and a fresh printout. Each
 * printout therefore reflects the state after the command and those frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. It loads the scene (and Easy Save's save file, if there is one),
/// runs the frames, passes each typed command on as a click or a button press, and prints the
/// screen after it.
/// </summary>
public static class Program
{
    /// <summary>
    /// Shown in the unknown-command message.
    /// </summary>
    const string Commands = "tile E N, build, pick K, left, right, next, save, quit";

    public static void Main()
    {
        GameScene scene = new GameScene();
        scene.Load();
        scene.RunFrames();
        Print(scene);

        string line;
        // The loop ends at end of input or on a line that reads quit once trimmed. Blank lines are
        // skipped with no echo, frames or printout.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            Run(scene, words);
            scene.RunFrames();
            Print(scene);
        }
    }

    static void Run(GameScene scene, string[] words)
    {
        int east, north, card;
        // The when guards send a malformed tile or pick command, such as "tile 3" or "pick 5", to
        // the default case.
        switch (words[0])
        {
            case "tile" when words.Length == 3 && int.TryParse(words[1], out east) && int.TryParse(words[2], out north):
                if (!scene.ClickTile(east, north))
                {
                    Console.WriteLine("There is no tile at " + east + " " + north + ".");
                }
                break;
            case "build":
                Press(scene, scene.buildButton, "Build");
                break;
            // Cards are numbered from 1 for the player, so "pick 2" presses cards[1].
            case "pick" when words.Length == 2 && int.TryParse(words[1], out card) && card >= 1 && card <= 4:
                Press(scene, scene.cards[card - 1].buildButton, "Card " + card);
                break;
            case "left":
                Press(scene, scene.leftButton, "Left");
                break;
            case "right":
                Press(scene, scene.rightButton, "Right");
                break;
            case "next":
                Press(scene, scene.nextTurnButton, "Next Turn");
                break;
            case "save":
                scene.Save();
                Console.WriteLine("Saved.");
                break;
            default:
                Console.WriteLine("Unknown command: " + string.Join(" ", words) + " (" + Commands + ")");
                break;
        }
    }

    static void Press(GameScene scene, Button button, string name)
    {
        // GameScene.Press refuses a button that is inactive in the hierarchy or not interactable.
        if (!scene.Press(button))
        {
            Console.WriteLine("The " + name + " button can't be pressed now.");
        }
    }

    static void Print(GameScene scene)
    {
        // One character per pip: # when its Image shows the chargedImage sprite and - otherwise,
        // giving for example [##-].
        string pips = string.Concat(scene.pips.Select(pip => pip.GetComponent<Image>().sprite == pip.chargedImage ? "#" : "-"));
        Console.WriteLine("==== Year " + scene.topBar.yearText.text + " | actions [" + pips + "] | Next Turn " + (scene.nextTurnButton.interactable ? "ready" : "locked"));
        string[] names = { "Church", "Populace", "Military", "Resources" };
        for (int i = 0; i < names.Length; i++)
        {
            IconManager icon = scene.icons[i];
            // Icons with a slider print its value to two decimals plus their percentage label, and
            // Resources prints only its text amount. The last column is the change icon's sprite
            // name, or none when it has no sprite.
            string shown = icon.resourceSlider != null
                ? "slider " + icon.resourceSlider.value.ToString("0.00") + " " + scene.percentages[i].text.text
                : icon.resourceText.text;
            Console.WriteLine("  " + names[i].PadRight(10) + shown.PadRight(18) + (icon.changeIcon.sprite == null ? "none" : icon.changeIcon.sprite.name));
        }
        Console.WriteLine("  Score " + scene.playerData.score + " | high score " + scene.playerData.highScore);

        Console.WriteLine("  Tiles (east, north):");
        // Sorted by north descending, then by east ascending, so (0, 1) and (1, 1) print before
        // (0, 0) and (1, 0): the top row comes first.
        foreach (var placed in scene.Tiles().Select(tile => new { tile, at = scene.Coordinates(tile.transform.position) }).OrderByDescending(placed => placed.at[1]).ThenBy(placed => placed.at[0]))
        {
            Node tile = placed.tile;
            int[] at = placed.at;
            string building = tile.building == null ? "" : " " + tile.building.GetComponent<Building>().buildingSO.buildingName;
            Console.WriteLine("    (" + at[0] + ", " + at[1] + ") " + (tile.terrain == null ? "empty" : tile.terrain.terrainName + building));
        }

        string selected = "none";
        // The selection is read from SelectionManager's own position, and only while its select
        // image is active.
        if (scene.selectionManager.selectImage.activeInHierarchy)
        {
            int[] at = scene.Coordinates(scene.selectionManager.transform.position);
            selected = "(" + at[0] + ", " + at[1] + ")";
        }
        // "hidden" when the button is inactive in the hierarchy; otherwise "ready" or "locked",
        // according to interactable.
        string build = !scene.buildButton.gameObject.activeInHierarchy ? "hidden" : scene.buildButton.interactable ? "ready" : "locked";
        Console.WriteLine("  Selected " + selected + " | Build button " + build);

        // Only cards whose own object is active are listed. A card whose Build button is not
        // interactable is marked "too dear".
        if (scene.buildMenu.gameObject.activeInHierarchy)
        {
            Console.WriteLine("  Build menu" + (scene.leftButton.gameObject.activeSelf ? " [< left]" : "") + (scene.rightButton.gameObject.activeSelf ? " [right >]" : ""));
            for (int i = 0; i < scene.cards.Length; i++)
            {
                BuildingSquare card = scene.cards[i];
                if (card.gameObject.activeSelf)
                {
                    Console.WriteLine("    " + (i + 1) + ". " + card.title.text + " (cost " + card.cost.text + "): " + card.desc.text + (card.buildButton.interactable ? "" : " [too dear]"));
                }
            }
        }
    }
}
