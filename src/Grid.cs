using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Grid : MonoBehaviour {

	public static Grid Current;
	[Range(4, 50)] public int w;
	[Range(4, 50)] public int h;
	public GameObject placeholderBlockPrefab;
	public Transform[,] placeholderGrid;
	public Transform[,] grid;

	AnimationController anim;

	/// <summary>
	/// Only the first Grid sets Current and builds its arrays. A later copy leaves Current
	/// unchanged and gets no grid or placeholders.
	/// </summary>
	void Awake()
	{
		if (Current == null) {
			grid = new Transform[w, h];
			CreatePlaceholderGrid();
			Current = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	void Start()
	{
		anim = AnimationController.Current;
	}

    /// <summary>
    /// Placeholders are recoloured but keep their current scale. The grid array is replaced, so any
    /// references to the old array no longer see changes.
    /// </summary>
    public void Reset()
    {
        grid = new Transform[w, h];

        // destroy blocks
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Group");
        foreach (GameObject block in blocks)
        {
            Destroy(block);
        }

        for (int x = 0; x < w; x++)
        {
            for(int y = 0; y < h; y++)
            {
                Transform blockPlace = placeholderGrid[x, y];
                blockPlace.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.LightGray, 1f); // update colors
            }
        }
    }

	/// <summary>
	/// Placeholders start at zero scale and become visible only through the appear wave.
	/// </summary>
	void CreatePlaceholderGrid()
	{
		// kill old grid and make a new one of the correct size
		foreach( Transform child in transform )
		{
			Destroy( child.gameObject );
		}
			
		placeholderGrid = new Transform[w, h];
		for (int x = 0; x < w; x++)
		{
			for (int y = 0; y < h; y++)
			{
				GameObject placeholderBlock = Instantiate(placeholderBlockPrefab, new Vector3(x, y, 0), Quaternion.identity, transform); // create a black square
				placeholderBlock.transform.localScale = Vector3.zero; // set is size to 0 so it dosn't show yet
				placeholderGrid[x, y] = placeholderBlock.transform; // set this in the grid
			}
		}	
	}

	public Vector2 roundVec2(Vector2 v)
	{
        return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)); // round the value of the Vector2
	}

	public bool insideBorder (Vector2 pos)
	{
        // The int casts truncate toward zero, so values just below 0, such as -0.5, still count as
        // inside. getFromGrid compares the float values instead.
        return ((int)pos.x >= 0 && (int)pos.x < w && (int)pos.y >= 0 && (int)pos.y < h); // check that it is inside the grid
	}

    public bool hasFullLayers()
    {
        return getNextFullLayers().Any();
    }

    public Transform getFromGrid (Vector2 pos)
	{
		if (pos.x < 0 || pos.x >= w || pos.y < 0 || pos.y >= h) return null;  // check that it is inside the grid
		return grid[(int) pos.x, (int) pos.y]; // return the grid coordinate
	}

    /// <summary>
    /// Seeds the shared processed list with the start tile so the wave never comes back to it. The
    /// caller gets control back after one frame while the wave keeps spreading on its own
    /// coroutines.
    /// </summary>
    public IEnumerator startAppear(Vector2 startPos)
    {
        List<PlaceholderBlock> processed = new List<PlaceholderBlock>();

        Transform cur = placeholderGrid[(int)startPos.x, (int)startPos.y];
        processed.Add(cur.GetComponent<PlaceholderBlock>());
        StartCoroutine(continueAppear(startPos, processed));

        yield return null;
    }

    public IEnumerator startBombRipple(Vector2 startPos)
    {
        List<PlaceholderBlock> processed = new List<PlaceholderBlock>();

        Transform cur = placeholderGrid[(int)startPos.x, (int)startPos.y];
        processed.Add(cur.GetComponent<PlaceholderBlock>());
        StartCoroutine(continueBombRipple(startPos, processed));

        yield return null;
    }

    public IEnumerator startDestroy(Vector2 startPos)
    {
        List<PlaceholderBlock> processed = new List<PlaceholderBlock>();

        Transform cur = placeholderGrid[(int)startPos.x, (int)startPos.y];
        processed.Add(cur.GetComponent<PlaceholderBlock>());
        StartCoroutine(continueDestroy(startPos, processed));

        yield return null;
    }

    PlaceholderBlock getPlaceholderBlock(Vector2 pos)
    {
        if (pos.x < 0 || pos.x >= w || pos.y < 0 || pos.y >= h) return null;  // check that it is inside the grid
        return placeholderGrid[(int)pos.x, (int)pos.y].GetComponent<PlaceholderBlock>(); // return the grid coordinate
    }

    /// <summary>
    /// Flood-fill wave: each tile starts its own animation, waits one delay, then spreads to its
    /// four neighbours. Tiles therefore appear in rings ordered by Manhattan distance from the
    /// start. The positions read back from transform.position equal grid indices only because each
    /// placeholder was created at world (x, y).
    /// </summary>
    IEnumerator continueAppear(Vector2 pos, List<PlaceholderBlock> processed)
    {
        Transform cur = placeholderGrid[(int)pos.x, (int)pos.y];
        StartCoroutine(cur.GetComponent<PlaceholderBlock>().StartAppear());
        yield return new WaitForSeconds(AnimationController.Current.placeholderBlockAppearTimeDelaySeconds);

        PlaceholderBlock nextUp = getPlaceholderBlock(pos + Vector2.up); // get the next grid item
        PlaceholderBlock nextDown = getPlaceholderBlock(pos + Vector2.down); // get the next grid item
        PlaceholderBlock nextRight = getPlaceholderBlock(pos + Vector2.right); // get the next grid item
        PlaceholderBlock nextLeft = getPlaceholderBlock(pos + Vector2.left); // get the next grid item

        // The processed list is shared by every coroutine in this wave. A neighbour is claimed
        // before its coroutine starts, so two tiles reaching it in the same frame cannot both
        // animate it.
        bool doU = nextUp != null && !processed.Contains(nextUp);
        bool doD = nextDown != null && !processed.Contains(nextDown);
        bool doR = nextRight != null && !processed.Contains(nextRight);
        bool doL = nextLeft != null && !processed.Contains(nextLeft);

        // All four neighbours are claimed before any recursion, so a sibling started on the next
        // line already sees them as taken.
        if (doU) processed.Add(nextUp);
        if (doD) processed.Add(nextDown);
        if (doR) processed.Add(nextRight);
        if (doL) processed.Add(nextLeft);

        if (doU) StartCoroutine(continueAppear(nextUp.transform.position, processed)); // if it exists start this function on it
        if (doD) StartCoroutine(continueAppear(nextDown.transform.position, processed)); // if it exists start this function on it
        if (doR) StartCoroutine(continueAppear(nextRight.transform.position, processed)); // if it exists start this function on it
        if (doL) StartCoroutine(continueAppear(nextLeft.transform.position, processed)); // if it exists start this function on it
    }

    /// <summary>
    /// Same wave as continueAppear. The placeholder colour depends on the game state: red while a
    /// bomb is being chosen, a fade back to light gray while bombing, otherwise an instant reset.
    /// </summary>
    IEnumerator continueBombRipple(Vector2 pos, List<PlaceholderBlock> processed)
    {
        Transform cur = placeholderGrid[(int)pos.x, (int)pos.y];
        StartCoroutine(cur.GetComponent<PlaceholderBlock>().StartRipple(0f));
        if(GameManager.Current.runningState == RunningState.ChoosingBomb)
        {
            StartCoroutine(cur.GetComponent<UseThemeColor>().ChangeColor(ThemeColor.Red, 0.1f));
        }
        else if(GameManager.Current.runningState == RunningState.Bombing)
        {
            StartCoroutine(cur.GetComponent<UseThemeColor>().ChangeColor(ThemeColor.LightGray, 1f));
        }
        else
        {
            cur.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.LightGray, 1f);
        }

        Transform blockTransform = grid[(int)pos.x, (int)pos.y];
        // Blocks that are already being destroyed are skipped so the ripple does not restart an
        // animation on an object about to go away.
        if (blockTransform != null && blockTransform.GetComponent<Block>() != null && !blockTransform.GetComponent<Block>().isDestroying)
        {
            StartCoroutine(blockTransform.GetComponent<Block>().StartRipple(0f));
            if (GameManager.Current.runningState == RunningState.ChoosingBomb)
            {
                StartCoroutine(blockTransform.GetComponent<UseThemeColor>().ChangeColor(ThemeColor.DarkGray, -1f));
            }
            else if(blockTransform.parent.tag == "Group")
            {
                StartCoroutine(blockTransform.GetComponent<UseThemeColor>().ChangeColor(ThemeColor.DarkGray, -1f));
            }
            else
            {
                var color = blockTransform.GetComponent<Block>().GetLayerColor();
                StartCoroutine(blockTransform.GetComponent<UseThemeColor>().ChangeColor(color, -1));
            } 
		}
        yield return new WaitForSeconds(AnimationController.Current.placeholderBlockAppearTimeDelaySeconds);

        PlaceholderBlock nextUp = getPlaceholderBlock(pos + Vector2.up); // get the next grid item
        PlaceholderBlock nextDown = getPlaceholderBlock(pos + Vector2.down); // get the next grid item
        PlaceholderBlock nextRight = getPlaceholderBlock(pos + Vector2.right); // get the next grid item
        PlaceholderBlock nextLeft = getPlaceholderBlock(pos + Vector2.left); // get the next grid item

        bool doU = nextUp != null && !processed.Contains(nextUp);
        bool doD = nextDown != null && !processed.Contains(nextDown);
        bool doR = nextRight != null && !processed.Contains(nextRight);
        bool doL = nextLeft != null && !processed.Contains(nextLeft);

        if (doU) processed.Add(nextUp);
        if (doD) processed.Add(nextDown);
        if (doR) processed.Add(nextRight);
        if (doL) processed.Add(nextLeft);

        if (doU) StartCoroutine(continueBombRipple(nextUp.transform.position, processed)); // if it exists start this function on it
        if (doD) StartCoroutine(continueBombRipple(nextDown.transform.position, processed)); // if it exists start this function on it
        if (doR) StartCoroutine(continueBombRipple(nextRight.transform.position, processed)); // if it exists start this function on it
        if (doL) StartCoroutine(continueBombRipple(nextLeft.transform.position, processed)); // if it exists start this function on it
    }

    /// <summary>
    /// Same wave shape as continueAppear, but it plays the hide animation and uses the hide delay.
    /// </summary>
    IEnumerator continueDestroy(Vector2 pos, List<PlaceholderBlock> processed)
    {
        Transform cur = placeholderGrid[(int)pos.x, (int)pos.y];
        StartCoroutine(cur.GetComponent<PlaceholderBlock>().StartHide());
        yield return new WaitForSeconds(AnimationController.Current.placeholderBlockHideTimeDelaySeconds);

        PlaceholderBlock nextUp = getPlaceholderBlock(pos + Vector2.up); // get the next grid item
        PlaceholderBlock nextDown = getPlaceholderBlock(pos + Vector2.down); // get the next grid item
        PlaceholderBlock nextRight = getPlaceholderBlock(pos + Vector2.right); // get the next grid item
        PlaceholderBlock nextLeft = getPlaceholderBlock(pos + Vector2.left); // get the next grid item

        bool doU = nextUp != null && !processed.Contains(nextUp);
        bool doD = nextDown != null && !processed.Contains(nextDown);
        bool doR = nextRight != null && !processed.Contains(nextRight);
        bool doL = nextLeft != null && !processed.Contains(nextLeft);

        if (doU) processed.Add(nextUp);
        if (doD) processed.Add(nextDown);
        if (doR) processed.Add(nextRight);
        if (doL) processed.Add(nextLeft);

        if (doU) StartCoroutine(continueDestroy(nextUp.transform.position, processed)); // if it exists start this function on it
        if (doD) StartCoroutine(continueDestroy(nextDown.transform.position, processed)); // if it exists start this function on it
        if (doR) StartCoroutine(continueDestroy(nextRight.transform.position, processed)); // if it exists start this function on it
        if (doL) StartCoroutine(continueDestroy(nextLeft.transform.position, processed)); // if it exists start this function on it
    }

    public IEnumerator deleteFullLayers(float initialDelay)
    {
        yield return new WaitForSeconds(initialDelay);
        Debug.Log("deleteFullLayers - started " + GameManager.time);
        // remove layer from grid and decrease any others from above. start from outer layer working in
        var layersToProcess = getNextFullLayers();
        if(layersToProcess.Any())
        {
            GameManager.Current.StartDeletingLayers();
        }
        yield return StartCoroutine(continueDeleteFullLayers(layersToProcess));
    }

    /// <summary>
    /// Repeats until a scan finds no full layers, so rings that fill because earlier rings
    /// collapsed inward are cleared in the same pass. EndDeletingLayers runs only on the final,
    /// empty scan. That keeps the game in its deleting state for the whole chain.
    /// </summary>
    public IEnumerator continueDeleteFullLayers(List<Layer> startWithLayers = null)
    {
        var layersToProcess = startWithLayers;
        if (layersToProcess == null)
        {
            layersToProcess = getNextFullLayers(); // sync function which gets the next full layers to delete
        }
        if (!layersToProcess.Any()) // if no more full layers end the function
        {
            GameManager.Current.EndDeletingLayers(); // set the game state back to other wise will do nothing!
            yield return null;
        }
        else
        {
            yield return StartCoroutine(deleteFullLayers(layersToProcess)); // actually delete the layer / move blocks
            yield return StartCoroutine(continueDeleteFullLayers()); // if more full layers try to delete them too
        }
    }

    /// <summary>
    /// All pushes use the outermost cleared ring, layers.First(), because getNextFullLayers adds
    /// rings from the outside in. Everything outside that ring moves inward by layers.Count cells,
    /// one cell per removed ring. For example, two adjacent full rings shift every outside block by
    /// 2.
    /// </summary>
    public IEnumerator deleteFullLayers(List<Layer> layers)
    {
        var SUBSEQUENT_DELAY_CONST = this.anim.blockMoveSubsequentDelayTimeSeconds; // delay between processing each individual block, so they go in order. Small = is move altogether. Larger = they all move once after another. 
        var subsequentDelay = 0f;
        var moveTime = this.anim.blockMoveTimeSeconds; // time the move should take

        var firstLayer = layers.First();

        // Edges and outside blocks are captured before any deletion or move, since the moves below
        // change block positions and grid contents.
        var edge = getLayerEdge(firstLayer, Vector2.up);
        var blocksAbove = getBlocksRelativeToEdge(edge, Vector2.up);
        Debug.Log("edge above = " + edge.Length + "  blocks above = " + blocksAbove.Length);

        edge = getLayerEdge(firstLayer, Vector2.right);
        var blocksToRight = getBlocksRelativeToEdge(edge, Vector2.right);
        Debug.Log("edge right = " + edge.Length + "  blocks right = " + blocksToRight.Length);

        edge = getLayerEdge(firstLayer, Vector2.down);
        var blocksBelow = getBlocksRelativeToEdge(edge, Vector2.down);
        Debug.Log("edge below = " + edge.Length + "  blocks below = " + blocksBelow.Length);

        edge = getLayerEdge(firstLayer, Vector2.left);
        var blocksToLeft = getBlocksRelativeToEdge(edge, Vector2.left);
        Debug.Log("edge left = " + edge.Length + "  blocks left = " + blocksToLeft.Length);

        EventManager.Current.RaiseLayersCompleted(layers);

        foreach (Layer layer in layers)
        {
            foreach (Block block in layer.Blocks) // for each of the blocks in the layer
            {
                StartCoroutine(block.StartDelete(true)); // start the delete animation
            }
        }

        yield return new WaitForSeconds(anim.layerBlockDeleteTimeSeconds); // wait for the blocks to be deleted

        yield return new WaitForSeconds(anim.blockMoveInitialDelayTimeSeconds); // make a delay between move

        // The four sides move one after another, each waiting for its last staggered move to
        // finish. The side lists were taken from the pre-move board, so the order is fixed: up,
        // right, down, left.
        subsequentDelay = 0;
        foreach (Block block in blocksAbove)
        {
            StartCoroutine(block.MoveBy(Vector2.down * layers.Count(), subsequentDelay)); // move blocks above to take their place after increasing delay
            subsequentDelay += SUBSEQUENT_DELAY_CONST; // increment the delay
        }

        // With n blocks the last move starts at (n-1) * delay and ends by n * delay + moveTime.
        // This wait covers that with one delay to spare.
        yield return new WaitForSeconds(subsequentDelay + moveTime); // wait for all the moves to finish

        subsequentDelay = 0;
        foreach (Block block in blocksToRight)
        {
            StartCoroutine(block.MoveBy(Vector2.left * layers.Count(), subsequentDelay));
            subsequentDelay += SUBSEQUENT_DELAY_CONST;
        }

        yield return new WaitForSeconds(subsequentDelay + moveTime);

        subsequentDelay = 0;
        foreach (Block block in blocksBelow)
        {
            StartCoroutine(block.MoveBy(Vector2.up * layers.Count(), subsequentDelay));
            subsequentDelay += SUBSEQUENT_DELAY_CONST;
        }

        yield return new WaitForSeconds(subsequentDelay + moveTime);

        subsequentDelay = 0;
        foreach (Block block in blocksToLeft)
        {
            StartCoroutine(block.MoveBy(Vector2.right * layers.Count(), subsequentDelay));
            subsequentDelay += SUBSEQUENT_DELAY_CONST;
        }

        yield return new WaitForSeconds(subsequentDelay + moveTime);

        // The grid is refreshed before the cut-off search so the flood fill sees the blocks at
        // their moved positions.
        GameManager.Current.player.updateGrid();

        var toDelete = getCutOffBlocks(GameManager.Current.player.transform.position);
        var debugText = "cut off blocks = ";
        foreach(Transform t in toDelete)
        {
            debugText += " " + t.position;
        }
        Debug.Log(debugText);
        EventManager.Current.RaiseBlocksCutOff(toDelete.Select(x => x.GetComponent<Block>()).ToList());
        foreach (Transform b in toDelete)
        {
            Block block = b.GetComponent<Block>();
            StartCoroutine(block.StartDeleteCutOff());
        }

        // Refreshed again after the cut-off deletes start.
        GameManager.Current.player.updateGrid();

        // The shifted blocks take their new ring numbers now, before the next scan builds its
        // layers from them.
        StartCoroutine(GameManager.Current.player.updateBlockLayerNumbers());
    }

    /// <summary>
    /// Scans rings from w / 2 down to 1 around the player and keeps only one unbroken run of full
    /// rings. Rings before the first full one are skipped. The first non-full ring after that ends
    /// the run. Rings that reach outside the board come back null and are ignored without breaking
    /// the run. The result is ordered outermost first and is empty when no ring is full.
    /// </summary>
    public List<Layer> getNextFullLayers()
    {
        Vector3 fromCenter = GameManager.Current.player.transform.position; // work relative to the center of the player
        // Only w sets the largest ring. h limits rings only through the bounds check in getLayer.
        int maxLevel = w / 2;
        var layers= new List<Layer>();
        for (int i = maxLevel; i > 0; i--)
        {
            var layer = getLayer(fromCenter, i);
            if(layer != null)
            {
                var isFull = isLayerFull(layer);
                if (isFull)
                {
                    Layer newLayer = new Layer(layer);
                    layers.Add(newLayer);
                }
                else if(layers.Any()) // if we have any layer we know we broke because this one isn't full
                {
                    return layers;
                }
            }
        }

        return layers;
    }

    /// <summary>
    /// The position is rounded before indexing. A position off the board throws instead of logging
    /// the warning.
    /// </summary>
    public void removeBlockAt(Vector2 blockPos)
    {
        Vector2 removePos = roundVec2(blockPos); // round it
        Transform block = grid[(int)removePos.x, (int)removePos.y]; // get the block

        if (block != null)
        {
            // remove it
            grid[(int)removePos.x, (int)removePos.y] = null;
        }
        else
        {
            Debug.LogWarning(String.Format("No block found! ({0}, {1})", removePos.x, removePos.y));
        }
    }

    /// <summary>
    /// An empty array counts as full.
    /// </summary>
    public bool isLayerFull (Transform[] layer)
    {
        return !layer.Any(x => x == null);
    }

    public int getLayerSize(int layerNum)
    {
        return (layerNum * 2) + 1; // each layer is increased by 1 on each edge. e.g. level 0 = 1, 1 = 3, 2= 5, 3 = 7
    }

    /// <summary>
    /// Walks one square ring clockwise starting at its top-left corner: top left to right, right
    /// side downward, bottom right to left, left side upward. Each corner appears once, so a ring
    /// of side s holds 4 * (s - 1) cells. For example, layerNum 2 gives s = 5 and 16 cells. If any
    /// cell is off the board it returns null, or it adds null for that cell when ignoreBoundsCheck
    /// is set.
    /// </summary>
    public Transform[] getLayer(Vector2 fromCenter, int layerNum, bool ignoreBoundsCheck = false)
    {
        var layer = new List<Transform>();

        int layerSize = getLayerSize(layerNum);
        // layerSize / 2 is integer division and always equals layerNum. The start point is
        // layerNum left and layerNum up from the centre, which is the top-left corner.
        Vector2 currentBlock = fromCenter + (layerSize / 2) * Vector2.left; // go to edge to the left and half size above
        currentBlock += roundVec2((layerSize / 2) * Vector2.up); // + half size up .. bottom left of the side

        // top
        for (int x = 0; x < layerSize; ++x)
        {
            int toCheckX = (int)currentBlock.x + x;
            int toCheckY = (int)currentBlock.y;
            if (toCheckX < 0 || toCheckY < 0 || toCheckX >= w || toCheckY >= h)
            {
                if(ignoreBoundsCheck)
                {
                    layer.Add(null);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                layer.Add(grid[(int)currentBlock.x + x, (int)currentBlock.y]);
            }
            
        }

        // right
        for (int x = 1; x < layerSize; ++x)
        {
            int toCheckX = (int)currentBlock.x + layerSize - 1;
            int toCheckY = (int)currentBlock.y - x;
            if (toCheckX < 0 || toCheckY < 0 || toCheckX >= w || toCheckY >= h)
            {
                if (ignoreBoundsCheck)
                {
                    layer.Add(null);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                layer.Add(grid[(int)currentBlock.x + layerSize - 1, (int)currentBlock.y - x]);
            }
            
        }

        // down
        for (int x = layerSize - 2; x >= 0; --x)
        {
            int toCheckX = (int)currentBlock.x + x;
            int toCheckY = (int)currentBlock.y - (layerSize - 1);
            if (toCheckX < 0 || toCheckY < 0 || toCheckX >= w || toCheckY >= h)
            {
                if (ignoreBoundsCheck)
                {
                    layer.Add(null);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                layer.Add(grid[(int)currentBlock.x + x, (int)currentBlock.y - (layerSize - 1)]);
            }
            
        }

        // left
        for (int y = layerSize - 2; y > 0; --y)
        {
            int toCheckX = (int)currentBlock.x;
            int toCheckY = (int)currentBlock.y - y;
            if (toCheckX < 0 || toCheckY < 0 || toCheckX >= w || toCheckY >= h)
            {
                if (ignoreBoundsCheck)
                {
                    layer.Add(null);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                layer.Add(grid[(int)currentBlock.x, (int)currentBlock.y - y]);
            }
        }

        if (layer.Count == 0) return null;
        return layer.ToArray();
    }

    /// <summary>
    /// Relies on the clockwise order from getLayer. A ring of count cells has side count / 4 + 1;
    /// for example, 8 cells gives a side of 3. The top starts at index 0, the right at s - 1, the
    /// bottom at 2s - 2 and the left at 3s - 3. Each side shares its corners with its neighbours.
    /// </summary>
    public Block[] getLayerEdge(Layer layer, Vector2 edge)
    {
        // Top is up .. right is right... 
        var blocksPerEdge = (layer.Blocks.Count() / 4) + 1; // each edge is layer / 4 + 1 blocks (e.g. outerlayer is 9 blocks the blocks on the top are 0, 1, 2)
        var blocks = new List<Block>();

        var offsetStart = 0;
        if (edge == Vector2.up) offsetStart = 0; // for top the blocks go primarily from left -> right so its the start
        else if (edge == Vector2.right) offsetStart = blocksPerEdge - 1; // for the tright side it goes from top -> down so its more like the middle block is at start
        else if (edge == Vector2.down) offsetStart = (2 * blocksPerEdge) - 2; // bottom side goes from right -> left so its like the middle block is at start pt2
        else offsetStart = (3 * blocksPerEdge) - 3; // last bit goes from bottom -> top so similar to start

        for (int i = offsetStart; i < offsetStart + blocksPerEdge; i++)
        {
            // The left side runs bottom to top and ends on the top-left corner. Its last index
            // equals count, so it wraps to 0.
            var actualItem = (i == layer.Blocks.Count()) ? 0 : i;
            blocks.Add(layer.Blocks[actualItem]);
        }

        return blocks.ToArray();
    }

    /// <summary>
    /// edge[0] is the first block of the side in ring order: top-left for up, top-right for right,
    /// bottom-right for down, bottom-left for left. The scan covers the band of edge.Length cells
    /// in line with that side, from the cell past the ring out to the board border. Blocks come
    /// back nearest row or column first.
    /// </summary>
    public Block[] getBlocksRelativeToEdge(Block[] edge, Vector2 direction)
    {
        var blocks = new List<Block>();

        Action<Transform> addBlock = (Transform t) =>
        {
            if (t != null)
            {
                blocks.Add(t.GetComponent<Block>());
            }
        };

        if (direction == Vector2.up)
        {
            if (edge[0].transform.position.y < h - 1)
            {
                for (float newY = Mathf.Round(edge[0].transform.position.y) + 1; newY < h; newY++)
                {
                    for (float newX = edge[0].transform.position.x; newX < edge[0].transform.position.x + edge.Length; newX++) // each block is 1 unit apart
                    {
                        var blockPos = roundVec2(new Vector2(newX, newY));
                        addBlock(this.grid[(int)blockPos.x, (int)blockPos.y]);
                    }
                }
            }
        }
        else if (direction == Vector2.right)
        {
            if (edge[0].transform.position.x < w - 1)
            {
                for (float newX = Mathf.Round(edge[0].transform.position.x) + 1; newX < w; newX++)
                {
                    for (float newY = edge[0].transform.position.y; newY >= edge[0].transform.position.y - edge.Length + 1; newY--) // each block is 1 unit apart
                    {
                        var blockPos = roundVec2(new Vector2(newX, newY));
                        addBlock(this.grid[(int)blockPos.x, (int)blockPos.y]);
                    }
                }
            }
        }
        else if (direction == Vector2.down)
        {
            if (edge[0].transform.position.y > 0)
            {
                for (float newY = Mathf.Round(edge[0].transform.position.y) - 1; newY >= 0; newY--)
                {
                    for (float newX = edge[0].transform.position.x; newX >= edge[0].transform.position.x - edge.Length + 1; newX--) // each block is 1 unit apart
                    {
                        var blockPos = roundVec2(new Vector2(newX, newY));
                        addBlock(this.grid[(int)blockPos.x, (int)blockPos.y]);
                    }
                }
            }
        }
        else
        {
            // No early guard is needed here: when edge[0] sits at x = 0 the loop starts at -1 and
            // does not run.
            for (float newX = Mathf.Round(edge[0].transform.position.x) - 1; newX >= 0; newX--)
            {
                for (float newY = edge[0].transform.position.y; newY <= edge[0].transform.position.y + edge.Length - 1; newY++) // each block is 1 unit apart
                {
                    var blockPos = roundVec2(new Vector2(newX, newY));
                    addBlock(this.grid[(int)blockPos.x, (int)blockPos.y]);
                }
            }
        }

        return blocks.ToArray();
    }

    /// <summary>
    /// Returns every block, except the one in the player's cell, that is not reached by an
    /// 8-connected flood from fromCenter. When no block touches the player, the flood is empty and
    /// every block counts as cut off.
    /// </summary>
    public Transform[] getCutOffBlocks(Vector2 fromCenter)
    {
        // all blocks - set o player - set of away from player

        var playerPos = roundVec2(GameManager.Current.player.transform.position);

        var allBlocks = new List<Transform>();

        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                Transform block = this.grid[i, j];
                if (block == null) continue;
                // The player's own cell is left out so the player's piece is never reported as cut
                // off.
                if (i == playerPos.x && j == playerPos.y) continue;
                allBlocks.Add(this.grid[i, j]);
            }
        }
        Debug.Log("blocks = " + allBlocks.Count());

        var noneCutOffBlocks = new List<Transform>();
        var allNoneCutOffBlocks = getNoneCutOffBlocks(fromCenter, noneCutOffBlocks);
        Debug.Log("all none cut off = " + allNoneCutOffBlocks.Count());

        if (allNoneCutOffBlocks.Count() > 0)
        {
            allBlocks = allBlocks.Where(b => !allNoneCutOffBlocks.Contains(b)).ToList();
        }

        Debug.Log("blocks after = " + allBlocks.Count());

        return allBlocks.ToArray();
    }

    /// <summary>
    /// 8-way flood fill over occupied cells. Each neighbour is added to the shared list before
    /// recursing, which stops revisits and endless recursion. Recursion depth can grow with the
    /// size of the connected area.
    /// </summary>
    private List<Transform> getNoneCutOffBlocks(Vector2 center, List<Transform> latestNoneCutOffBlocks)
    {
        // getFromGrid returns null off the board, so edge cells need no extra checks.
        var blockTopLeft = getFromGrid(center + Vector2.up + Vector2.left);
        var blockT = getFromGrid(center + Vector2.up);
        var blockTopRight = getFromGrid(center + Vector2.up + Vector2.right);
        var blockR = getFromGrid(center + Vector2.right);
        var blockDR = getFromGrid(center + Vector2.down + Vector2.right);
        var blockD = getFromGrid(center + Vector2.down);
        var blockDL = getFromGrid(center + Vector2.down + Vector2.left);
        var blockL = getFromGrid(center + Vector2.left);

        var checkTL = blockTopLeft != null && !latestNoneCutOffBlocks.Contains(blockTopLeft);
        var checkT = blockT != null && !latestNoneCutOffBlocks.Contains(blockT);
        var checkTR = blockTopRight != null && !latestNoneCutOffBlocks.Contains(blockTopRight);
        var checkR = blockR != null && !latestNoneCutOffBlocks.Contains(blockR);
        var checkDR = blockDR != null && !latestNoneCutOffBlocks.Contains(blockDR);
        var checkD = blockD != null && !latestNoneCutOffBlocks.Contains(blockD);
        var checkDL = blockDL != null && !latestNoneCutOffBlocks.Contains(blockDL);
        var checkL = blockL != null && !latestNoneCutOffBlocks.Contains(blockL);

        if (checkTL) latestNoneCutOffBlocks.Add(blockTopLeft);
        if (checkT) latestNoneCutOffBlocks.Add(blockT);
        if (checkTR) latestNoneCutOffBlocks.Add(blockTopRight);
        if (checkR) latestNoneCutOffBlocks.Add(blockR);
        if (checkDR) latestNoneCutOffBlocks.Add(blockDR);
        if (checkD) latestNoneCutOffBlocks.Add(blockD);
        if (checkDL) latestNoneCutOffBlocks.Add(blockDL);
        if (checkL) latestNoneCutOffBlocks.Add(blockL);

        var allNotCutOff = latestNoneCutOffBlocks;
        if (checkTL) allNotCutOff = getNoneCutOffBlocks(center + Vector2.up + Vector2.left, allNotCutOff);
        if (checkT) allNotCutOff = getNoneCutOffBlocks(center + Vector2.up, allNotCutOff);
        if (checkTR) allNotCutOff = getNoneCutOffBlocks(center + Vector2.up + Vector2.right, allNotCutOff);
        if (checkR) allNotCutOff = getNoneCutOffBlocks(center + Vector2.right, allNotCutOff);
        if (checkDR) allNotCutOff = getNoneCutOffBlocks(center + Vector2.down + Vector2.right, allNotCutOff);
        if (checkD) allNotCutOff = getNoneCutOffBlocks(center + Vector2.down, allNotCutOff);
        if (checkDL) allNotCutOff = getNoneCutOffBlocks(center + Vector2.down + Vector2.left, allNotCutOff);
        if (checkL) allNotCutOff = getNoneCutOffBlocks(center + Vector2.left, allNotCutOff);

        return allNotCutOff;
    }

}
