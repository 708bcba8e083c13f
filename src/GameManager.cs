using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the run together: the mission state, the hero's health between battles, and the turns of
/// the enemies on the map.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    public enum State
    {
        tutorial,
        type1,
        type2
    }

    public static State state = State.tutorial;
    public static int exitsReached;
    public static int battlesFought;
    public static HealthSystem playerHP;

    public float turnDelay = 0.1f;
    public int experience;
    [HideInInspector] public bool playersTurn = true;
    [SerializeField] private GameObject battleHandler;

    private BoardManager boardScript;
    private List<Enemy> enemies = new List<Enemy>();
    private bool enemiesMoving;
    private bool limbo;
    private int enemyID;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        boardScript = GetComponent<BoardManager>();
    }

    public void Spawn()
    {
        enemies.Clear();
        boardScript.SetupScene(Player.GetLevel());
    }

    void Update()
    {
        if (playersTurn || enemiesMoving || limbo)
        {
            return;
        }
        StartCoroutine(MoveEnemies());
    }

    public void AddEnemyToList(Enemy script)
    {
        enemies.Add(script);
    }

    public void RemoveEnemyFromList(Enemy script)
    {
        enemies.Remove(script);
    }

    IEnumerator MoveEnemies()
    {
        enemiesMoving = true;
        yield return new WaitForSeconds(turnDelay);

        // A battle started by one enemy stops the rest of the turn.
        for (int i = 0; i < enemies.Count && !limbo; i++)
        {
            enemies[i].MoveEnemy();
            yield return new WaitForSeconds(turnDelay);
        }

        playersTurn = true;
        enemiesMoving = false;
    }

    public void BattleSetup(int id)
    {
        enemyID = id;
        Instantiate(battleHandler);
    }

    public int ReturnEnemyID()
    {
        return enemyID;
    }

    public void SetLimbo(bool limbo)
    {
        this.limbo = limbo;
    }

    /// <summary>
    /// Type 1 needs three exits and type 2 three battles; a finished mission starts its counter again.
    /// </summary>
    public bool VerifyMissionStatus()
    {
        if (state == State.type1 && exitsReached >= 3)
        {
            exitsReached = 0;
            return true;
        }
        if (state == State.type2 && battlesFought >= 3)
        {
            battlesFought = 0;
            return true;
        }
        return false;
    }
}
