/*
 * Generates a random tile level. SetupScene clears the previous board and picks its size: 5 by 5
 * in the tutorial state, otherwise 4 to 24 cells per side. BoardSetup then lays floor tiles inside
 * a ring of outer walls. InitialiseList fills gridPositions with the free interior cells, and
 * LayoutObjectAtRandom draws cells from that list without replacement for walls, food and enemies.
 * The exit goes into the top-right cell last. gridPositions is the state these steps share, so
 * InitialiseList must run before any layout call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class BoardManager : MonoBehaviour
{
    [Serializable]
    public class Count
    {
        public int minimum;
        public int maximum;

        public Count(int min, int max) {
            minimum = min;
            maximum = max;
        }
    }

    /// <summary>
    /// These are defaults only. SetupScene overwrites both on every call, and BoardSetup,
    /// InitialiseList and the exit position all read the overwritten values.
    /// </summary>
    private int columns = 8;
    private int rows = 8;

    /// <summary>
    /// SetupScene can halve foodCount.maximum, and the halved value stays in this field for later
    /// calls.
    /// </summary>
    private Count wallCount = new Count(5, 9);
    private Count foodCount = new Count(1, 5);


    public GameObject exit;
    public GameObject[] floorTiles;
    public GameObject[] wallTiles;
    public GameObject[] foodTiles;
    public GameObject[] enemyTiles;
    public GameObject[] outerWallTiles;

    private Transform boardHolder;
    /// <summary>
    /// Holds the free interior cells for the current level. InitialiseList refills it and
    /// RandomPosition shrinks it as cells are taken.
    /// </summary>
    private List <Vector3> gridPositions = new List <Vector3> ();

    /// <summary>
    /// Only cells with x &gt;= 1 and y &gt;= 1 are listed, so column 0 and row 0 never receive
    /// walls, food or enemies, and the exit's cell is left out. An 8x8 board gives 7*7 - 1 = 48
    /// cells.
    /// </summary>
    private void InitialiseList() {
        gridPositions.Clear();

        for(int x = 1; x<columns;x++) {
            for(int y = 1; y<rows;y++) {
                gridPositions.Add(new Vector3(x,y,0f));
            }
        }
        gridPositions.Remove(new Vector3(columns - 1, rows - 1, 0f));
    }

    private void BoardSetup() {
        boardHolder = new GameObject("Board").transform;

        // Runs from -1 to columns, and from -1 to rows, so a one-tile ring surrounds the playable
        // area. An 8x8 board places 10*10 = 100 tiles, 36 of them outer walls.
        for(int x=-1; x < columns+1; x++) {
            for(int y=-1; y<rows + 1; y++) {
                // A floor tile is picked for every cell and then swapped for an outer wall when
                // the cell lies on the ring.
                GameObject toInstantiate = floorTiles[Random.Range(0, floorTiles.Length)];

                if(x == -1 || x == columns || y == -1 || y == rows) {
                    toInstantiate = outerWallTiles[Random.Range(0,outerWallTiles.Length)];
                }

                GameObject instance = Instantiate(toInstantiate, new Vector3(x,y,0f), Quaternion.identity);
                instance.transform.SetParent(boardHolder);      
            }
        }
    }

    /// <summary>
    /// Removing the picked cell keeps objects from sharing a cell.
    /// </summary>
    private Vector3 RandomPosition() {
        int randomIndex = Random.Range(0, gridPositions.Count);
        Vector3 randomPosition = gridPositions[randomIndex];

        gridPositions.RemoveAt(randomIndex);

        return randomPosition;
    }


    private void LayoutObjectAtRandom(GameObject[] tileArray, int minimum, int maximum) {
        // Random.Range with ints excludes its upper bound, so maximum + 1 makes the maximum
        // reachable: (5, 9) gives 5 to 9 walls.
        int objectCount = Random.Range(minimum, maximum+1);

        // A small board takes only as many objects as it has free cells.
        for(int i = 0; i<objectCount && gridPositions.Count > 0;i++) {
            Vector3 randomPosition = RandomPosition();
            GameObject tileChoice = tileArray[Random.Range(0,tileArray.Length)];
            GameObject instance = Instantiate(tileChoice,randomPosition, Quaternion.identity);
            instance.transform.SetParent(boardHolder);
        }
    }

    public void SetupScene(int level) {
        // Everything from the previous level is parented under the holder, so destroying it clears
        // that level before a new board is built.
        if(boardHolder != null) {
            Destroy(boardHolder.gameObject);
        }

        if(GameManager.state == GameManager.State.tutorial) {
            rows = 5;
            columns = 5;

            // If the two maxima together could reach the board's cell count, food's maximum is
            // halved by integer division, so 5 becomes 2.
            if(wallCount.maximum + foodCount.maximum >= rows * columns) {
                foodCount.maximum = foodCount.maximum / 2;
            }
            BoardSetup();
            InitialiseList();

            LayoutObjectAtRandom(wallTiles, wallCount.minimum, wallCount.maximum);
            LayoutObjectAtRandom(foodTiles, foodCount.minimum, foodCount.maximum);

            // The enemy count is the base-2 log of the level, truncated: level 1 gives 0, level 4
            // gives 2, level 7 still gives 2, level 8 gives 3. The same value is passed as minimum
            // and maximum, so exactly that many are placed while free cells last.
            int enemyCount = (int)Mathf.Log(level, 2f);
            LayoutObjectAtRandom(enemyTiles, enemyCount, enemyCount);
        } else {
            // The int Random.Range excludes 25, so each side is 4 to 24 cells, and the two sides
            // are picked independently.
            rows = Random.Range(4,25);
            columns = Random.Range(4,25);

            if(wallCount.maximum + foodCount.maximum >= rows * columns) {
                foodCount.maximum = foodCount.maximum / 2;
            }
            BoardSetup();
            InitialiseList();

            LayoutObjectAtRandom(wallTiles, wallCount.minimum, wallCount.maximum);
            LayoutObjectAtRandom(foodTiles, foodCount.minimum, foodCount.maximum);

            int enemyCount = (int)Mathf.Log(level, 2f);
            LayoutObjectAtRandom(enemyTiles, enemyCount, enemyCount);
        }

        // The exit goes into the cell InitialiseList left out, so nothing placed earlier can
        // overlap it.
        Instantiate(exit, new Vector3(columns - 1, rows - 1, 0f), Quaternion.identity).transform.SetParent(boardHolder);
    }
}
