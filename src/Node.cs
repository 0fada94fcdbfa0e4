/*
 * A grid tile that reacts to clicks. Clicking a tile with no terrain spends one action, picks a
 * terrain allowed by every neighbour that already has one, spawns tiles wherever a neighbour is
 * missing, and plays a drop animation. Clicking a terrain tile with no building moves the shared
 * selection overlay onto it and hands the tile to the selection manager. Clicking a tile with a
 * building triggers that building's action. Neighbours are found by raycasts at four diagonal
 * offsets and cached in the direction fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Node : MonoBehaviour
{
    /// <summary>
    /// Copy of the terrain colour, set in setTerrain.
    /// </summary>
    public Color nodeColor;
    public SpriteRenderer nodeSprite;
    public SpriteRenderer nodeArt;
    /// <summary>
    /// Null until generateTerrain runs; a null terrain marks a tile that has not been revealed yet.
    /// </summary>
    public Terrain terrain;

    /// <summary>
    /// Neighbour tiles filled in by the detect methods. Once a field is set, that direction is
    /// never raycast again.
    /// </summary>
    public GameObject northNode;
    public GameObject eastNode;
    public GameObject southNode;
    public GameObject westNode;

    /// <summary>
    /// Instantiated copy of the chosen building prefab; null while the tile is empty.
    /// </summary>
    public GameObject building;

    private GridManager gridManager;
    private TurnManager turnManager;
    private SelectionManager selectionManager;
    private BuildMenuManager buildMenu;
    /// <summary>
    /// Set while moveNode is animating, so a second movement started meanwhile ends at once instead
    /// of fighting over the position.
    /// </summary>
    bool isMoving;

    // Start is called before the first frame update
    void Start()
    {
        nodeSprite = this.GetComponent<SpriteRenderer>();
        gridManager = GameObject.FindWithTag("GridManager").GetComponent<GridManager>();
        turnManager = GameObject.FindWithTag("TurnManager").GetComponent<TurnManager>();
        selectionManager = GameObject.FindWithTag("SelectionManager").GetComponent<SelectionManager>();
        // The build menu is reached through the selection manager rather than looked up by tag.
        buildMenu = selectionManager.buildMenu;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown()
    {
        if(EventSystem.current.IsPointerOverGameObject() && EventSystem.current.currentSelectedGameObject != null)
        {
            EventSystem.current.currentSelectedGameObject.CompareTag("UINoClick");
        }

        // Clicks over any UI element are ignored, so pressing a menu button does not also select
        // the tile behind it.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            // turnManager is looked up again here in case Start has not filled it yet.
            if (turnManager == null)
            {
                turnManager = GameObject.FindWithTag("TurnManager").GetComponent<TurnManager>();
            }

            if (terrain == null)
            {
                // Revealing a tile needs at least one action; with none left, the click does
                // nothing.
                if (turnManager.getActionsRemaining() > 0)
                {
                    // Any open selection and build menu are cleared before the tile changes.
                    selectionManager.SetSelectImage(false);
                    selectionManager.SetBuildButton(false, terrain);
                    buildMenu.setActive(false);
                    turnManager.removeAction();

                    // The order matters. Terrain is chosen from the neighbours that exist now, and
                    // only then are missing neighbours spawned. New blank tiles therefore have no
                    // influence on this choice.
                    generateTerrain();
                    detectNodesAdditive();
                    dropNodeDown(0.05f, 0.1f);

                }
            }
            else
            {
                if (building == null)
                {
                    //Setting SelectionManager Overlay
                    selectionManager.gameObject.transform.position = this.gameObject.transform.position;
                    selectionManager.SetSelectImage(true);
                    selectionManager.SetBuildButton(true, terrain);
                    selectionManager.SendNode(this);
                    buildMenu.setActive(false);

                    selectDrop(0.05f, 0.1f);
                }
                else
                {
                    //building already exists on Node here- ie causes event
                    building.GetComponent<Building>().performAction();
                }
            }
           
            
        }

        else
        {
            Debug.Log("Its hitting a UI");
        }
    }

    /// <summary>
    /// The selection overlay animates with the full height while the tile dips by half of it and
    /// returns. With the 0.05 used on click, the tile dips 0.025 below its position, each leg
    /// taking liftTime.
    /// </summary>
    private void selectDrop(float dropHeight, float liftTime)
    {
        Vector3 finalPos = this.transform.position;
        finalPos.y += dropHeight;

        float diff = dropHeight / 2;

        selectionManager.SelectAnim(dropHeight, liftTime);
        dipNodeDown(diff, liftTime);
    }

    /// <summary>
    /// Lifts the tile by liftDistance and brings it back to its start, each leg taking liftTime.
    /// </summary>
    private void bounceNodeUp(float liftDistance, float liftTime)
    {
        Vector3 startPos = this.transform.position;
        Vector3 finalPos = startPos;
        finalPos.y += liftDistance;
        StartCoroutine(bounceUp(startPos, finalPos, liftTime));
    }

    /// <summary>
    /// Makes the tile appear to fall into place. It starts dropHeight above its resting spot,
    /// overshoots below by half that height, then settles. With 0.05 and a resting y of 1, it moves
    /// from 1.05 to 0.975 and then to 1, each leg taking liftTime.
    /// </summary>
    private void dropNodeDown(float dropHeight, float liftTime)
    {
        Vector3 finalPos = this.transform.position;
        Vector3 startPos = finalPos;
        startPos.y += dropHeight;

        StartCoroutine(dropDown(startPos, finalPos, liftTime, dropHeight/2));
    }

    /// <summary>
    /// Start and end are both the current position, so the only motion is a dip of dropHeight below
    /// it and back.
    /// </summary>
    private void dipNodeDown(float dropHeight, float liftTime)
    {
        Vector3 startPos = this.transform.position;
        Vector3 finalPos = this.transform.position;

        StartCoroutine(dropDown(startPos, finalPos, liftTime, dropHeight));

    }

    /// <summary>
    /// Runs the two moveNode legs in sequence, waiting for each to finish; the dip point keeps
    /// finalPos's x and z.
    /// </summary>
    IEnumerator dropDown(Vector3 startPos, Vector3 finalPos, float duration, float dipHeight)
    {
        Vector3 dipPosition = finalPos;
        dipPosition.y = finalPos.y - dipHeight;

        yield return moveNode(startPos, dipPosition, duration);
        yield return moveNode(dipPosition, finalPos, duration);
    }

    IEnumerator bounceUp(Vector3 prev, Vector3 newPos, float duration)
    {
        yield return moveNode(prev, newPos, duration);

        yield return moveNode(newPos, prev, duration);

    }

    /// <summary>
    /// Interpolates the position from prev to newPos over duration seconds, one step per frame.
    /// Vector3.Lerp clamps its factor at 1, so the last frame lands exactly on newPos even when
    /// counter overshoots duration. With a duration of zero or less, the loop never runs and the
    /// tile does not move.
    /// </summary>
    IEnumerator moveNode(Vector3 prev, Vector3 newPos, float duration)
    {
        if (isMoving)
        {
            // Another leg is already moving the tile, so this one is dropped rather than queued.
            yield break;
        }
        isMoving = true;

        float counter = 0;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            this.transform.position = Vector3.Lerp(prev, newPos, counter / duration);
            yield return null;
        }

        isMoving = false;
    }

    public void generateTerrain()
    {
        // Neighbour links are refreshed first, so tiles spawned since the last check are taken
        // into account.
        this.detectNodes();

        List<Constant.TERRAIN_TYPES> nortTerrains = new List<Constant.TERRAIN_TYPES>();
        if(northNode != null && northNode.GetComponent<Node>().terrain != null)
        {
            // This is the neighbour Terrain asset's own list. That is why it is copied into
            // combinedList before cleanList removes anything.
            nortTerrains = northNode.GetComponent<Node>().terrain.compatibleTerrains;
        }

        List<Constant.TERRAIN_TYPES> eastTerrains = new List<Constant.TERRAIN_TYPES>();
        if (eastNode != null && eastNode.GetComponent<Node>().terrain != null)
        {
            eastTerrains = eastNode.GetComponent<Node>().terrain.compatibleTerrains;
        }

        List<Constant.TERRAIN_TYPES> soutTerrains = new List<Constant.TERRAIN_TYPES>();
        if (southNode !=null && southNode.GetComponent<Node>().terrain != null)
        {
            soutTerrains = southNode.GetComponent<Node>().terrain.compatibleTerrains;
        }

        List<Constant.TERRAIN_TYPES> westTerrains = new List<Constant.TERRAIN_TYPES>();
        if (westNode != null && westNode.GetComponent<Node>().terrain != null)
        {
            westTerrains = westNode.GetComponent<Node>().terrain.compatibleTerrains;
        }

        // Only non-empty lists take part, so a neighbour without terrain adds no restriction.
        List<Constant.TERRAIN_TYPES> combinedList = new List<Constant.TERRAIN_TYPES>();

        // The first non-empty neighbour list seeds the set, and each later list narrows it. For
        // example, N {Plains, Forest} and E {Forest, Water} leave {Forest}.
        if (nortTerrains.Count != 0)
        {
            combinedList = createClonedList(combinedList, nortTerrains);

        

            if (eastTerrains.Count != 0)
            {
                combinedList = cleanList(combinedList, eastTerrains);
            }

            if (soutTerrains.Count != 0)
            {
                combinedList = cleanList(combinedList, soutTerrains);
            }

            if (westTerrains.Count != 0)
            {
                combinedList = cleanList(combinedList, westTerrains);
            }
        }
        
        else if (eastTerrains.Count != 0)
        {
            combinedList = createClonedList(combinedList, eastTerrains);

            if (soutTerrains.Count != 0)
            {
                combinedList = cleanList(combinedList, soutTerrains);
            }

            if (westTerrains.Count != 0)
            {
                combinedList = cleanList(combinedList, westTerrains);
            }
        }

        else if (soutTerrains.Count != 0)
        {
            combinedList = createClonedList(combinedList, soutTerrains);

            if (westTerrains.Count != 0)
            {
                combinedList = cleanList(combinedList, westTerrains);
            }
        }

        else if (westTerrains.Count != 0)
        {
            combinedList = createClonedList(combinedList, westTerrains);
        }

        else
        {
            //There are no nodes adjacent to this node. Something has gone wrong
            Debug.Log("Node has no neighbors??? Should never get here in generateTerrain()");
        }
        

        // chooseTerrain receives the intersection of the neighbours' lists. When no neighbour has
        // terrain, it receives an empty list.
        terrain = gridManager.chooseTerrain(combinedList);
        
        setTerrain();
    }

    /// <summary>
    /// Appends every item to output and returns that same list. Callers thus hold their own copy of
    /// the entries rather than a reference to originalList.
    /// </summary>
    public List<Constant.TERRAIN_TYPES> createClonedList(List<Constant.TERRAIN_TYPES> output, List<Constant.TERRAIN_TYPES> originalList)
    {
        foreach (Constant.TERRAIN_TYPES item in originalList)
        {
            output.Add(item);
        }

        return output;
    }

    /// <summary>
    /// Keeps only the entries of output that also appear in modifierList, removing them in place
    /// and returning output. For example, {Plains, Forest, Water} narrowed by {Forest, Water}
    /// becomes {Forest, Water}.
    /// </summary>
    public List<Constant.TERRAIN_TYPES> cleanList(List<Constant.TERRAIN_TYPES> output, List<Constant.TERRAIN_TYPES> modifierList)
    {
        List<Constant.TERRAIN_TYPES> cloneList = new List<Constant.TERRAIN_TYPES>();
        // The loop runs over a copy because removing from the list being enumerated would throw
        // InvalidOperationException.
        cloneList = createClonedList(cloneList, output);

        foreach(Constant.TERRAIN_TYPES item in cloneList)
        {
            if(!modifierList.Contains(item))
            {
                output.Remove(item);
            }
        }

        return output;
    }

    /// <summary>
    /// Fills any still-empty direction field. The results are discarded, so a direction with no
    /// tile simply stays null.
    /// </summary>
    public void detectNodes()
    {
        this.detectNorth();
        this.detectEast();
        this.detectSouth();
        this.detectWest();
    }

    /// <summary>
    /// Each direction without a neighbour gets a new tile from gridManager, at the same diagonal
    /// offset the detect method probes. Detecting again stores the new tile in this node's field.
    /// The new tile then links itself to the tiles around it, including this one.
    /// </summary>
    public void detectNodesAdditive()
    {
        if (!detectNorth())
        {
            //generate a node in this direction
            GameObject dynamicNode = gridManager.createNode((this.transform.position.x) - gridManager.gridSpaceX, (this.transform.position.y) + gridManager.gridSpaceY);
            this.detectNorth();
            dynamicNode.GetComponent<Node>().detectNodes();
            
        }
        if (!detectEast())
        {
            GameObject dynamicNode = gridManager.createNode((this.transform.position.x) + gridManager.gridSpaceX, (this.transform.position.y) + gridManager.gridSpaceY);
            this.detectEast();
            dynamicNode.GetComponent<Node>().detectNodes();
        }
        if (!detectSouth())
        {
            GameObject dynamicNode = gridManager.createNode((this.transform.position.x) + gridManager.gridSpaceX, (this.transform.position.y) - gridManager.gridSpaceY);
            this.detectSouth();
            dynamicNode.GetComponent<Node>().detectNodes();
        }
        if (!detectWest())
        {
            GameObject dynamicNode = gridManager.createNode((this.transform.position.x) - gridManager.gridSpaceX, (this.transform.position.y) - gridManager.gridSpaceY);
            this.detectWest();
            dynamicNode.GetComponent<Node>().detectNodes();
            
        }
    }

    public void setTerrain()
    {
        if (terrain != null)
        {
            nodeColor = terrain.terrainColor;
            nodeSprite.color = terrain.terrainColor;
            nodeArt.sprite = terrain.terrainArt;
            // Opaque white leaves the terrain art in its own colours instead of tinting it.
            nodeArt.color = new Color(1f, 1f, 1f, 1f);
        }

        else
        {
            Debug.Log("Terrain is null on Node tile");
        }
    }

    public void setBuilding(GameObject newBuilding)
    {
        // A copy of the prefab is created, parented to this tile and moved onto its centre; the
        // prefab itself is left untouched.
        building = Instantiate(newBuilding, new Vector3(0,0,0), Quaternion.identity);
        building.transform.SetParent(this.transform);
        building.transform.position = this.transform.position; //ensures that square is centered

        if(nodeArt != null)
        {
            // The terrain art is hidden so only the building shows on the tile.
            nodeArt.enabled = false;
        }

        if(selectionManager != null)
        {
            // Once something is built, the selection overlay and build button are cleared.
            selectionManager.SetSelectImage(false);
            selectionManager.SetBuildButton(false, terrain);
        }

    }

    /// <summary>
    /// Returns true at once when northNode is already cached, without checking that the tile is
    /// still there. Otherwise it raycasts on the Node layer from a point one grid step up and to
    /// the left, at z = -10, for up to 10 units, and caches the tile it hits.
    /// </summary>
    private bool detectNorth()
    {
        if (gridManager == null)
        {
            gridManager = GameObject.FindWithTag("GridManager").GetComponent<GridManager>();
        }
        if (northNode == null)
        {
            //Detect if Node exists above this one
            int layerMask = LayerMask.GetMask("Node");
            RaycastHit hit;

            // Only the direction matters here: Physics.Raycast normalises it, and the range comes
            // from the maxDistance of 10 below.
            Vector3 fwd = transform.TransformDirection(Vector3.forward) * 10;
            Vector3 myPos = this.transform.position;
            myPos.z = -10;


            // North is the diagonal (-gridSpaceX, +gridSpaceY). The other directions are east (+X,
            // +Y), south (+X, -Y) and west (-X, -Y), matching where detectNodesAdditive spawns
            // tiles.
            myPos.y = myPos.y + gridManager.gridSpaceY;
            myPos.x = myPos.x + (-gridManager.gridSpaceX);

            if (Physics.Raycast(myPos, fwd, out hit, 10, layerMask))
            {
                // A collider on the Node layer without a Node component counts as no neighbour.
                if (hit.collider.gameObject.GetComponent<Node>() != null)
                {
                    northNode = hit.collider.gameObject;
                    return true;
                } 
                else
                {
                    return false;
                }
                
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Works like detectNorth, but probes one grid step right and up.
    /// </summary>
    private bool detectEast()
    {
        if (gridManager == null)
        {
            gridManager = GameObject.FindWithTag("GridManager").GetComponent<GridManager>();
        }
        if (eastNode == null)
        {
            //Detect if Node exists to the right this one
            int layerMask = LayerMask.GetMask("Node");
            RaycastHit hit;

            Vector3 fwd = transform.TransformDirection(Vector3.forward) * 10;
            Vector3 myPos = this.transform.position;
            myPos.z = -10;
            myPos.x = myPos.x + gridManager.gridSpaceX;
            myPos.y = myPos.y + gridManager.gridSpaceY;

            if (Physics.Raycast(myPos, fwd, out hit, 10, layerMask))
            {
                if (hit.collider.gameObject.GetComponent<Node>() != null)
                {
                    eastNode = hit.collider.gameObject;
                    return true;
                } 
                else
                {
                    return false;
                }
                
            }

            else
            {
                return false;
            }
        }

        else
        {
            return true;
        }
    }

    /// <summary>
    /// Works like detectNorth, but probes one grid step right and down.
    /// </summary>
    private bool detectSouth()
    {
        if (gridManager == null)
        {
            gridManager = GameObject.FindWithTag("GridManager").GetComponent<GridManager>();
        }
        if (southNode == null)
        {
            //Detect if Node exists below this one
            int layerMask = LayerMask.GetMask("Node");
            RaycastHit hit;

            Vector3 fwd = transform.TransformDirection(Vector3.forward) * 10;
            Vector3 myPos = this.transform.position;
            myPos.z = -10;
            myPos.x = myPos.x + gridManager.gridSpaceX;
            myPos.y = myPos.y + (-gridManager.gridSpaceY);

            if (Physics.Raycast(myPos, fwd, out hit, 10, layerMask))
            {
                if (hit.collider.gameObject.GetComponent<Node>() != null)
                {
                    southNode = hit.collider.gameObject;
                    return true;
                } 
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Works like detectNorth, but probes one grid step left and down.
    /// </summary>
    private bool detectWest()
    {
        if (gridManager == null)
        {
            gridManager = GameObject.FindWithTag("GridManager").GetComponent<GridManager>();
        }
        if (westNode == null)
        {
            //Detect if Node exists to the left of this one
            int layerMask = LayerMask.GetMask("Node");
            RaycastHit hit;

            Vector3 fwd = transform.TransformDirection(Vector3.forward) * 10;
            Vector3 myPos = this.transform.position;
            myPos.z = -10;
            myPos.x = myPos.x + (-gridManager.gridSpaceX);
            myPos.y = myPos.y + (-gridManager.gridSpaceY);

            if (Physics.Raycast(myPos, fwd, out hit, 10, layerMask))
            {
                if (hit.collider.gameObject.GetComponent<Node>() != null)
                {
                    westNode = hit.collider.gameObject;
                    return true;
                } else
                {
                    return false;
                }
            }

            else
            {
                return false;
            }
        }

        else
        {
            return true;
        }
    }

}
