/*
 * Drives the player on the tile grid: during the player's turn, arrow input becomes one step
 * through MovingObject, bumping an Enemy starts a battle and bumping a Wall damages it. Coins,
 * level and health live in static fields so other scripts and later scenes share them, and health
 * is parked in GameManager when the object is disabled and picked up again in Start. Reaching an
 * Exit either returns to the city with rewards or spawns again, and food heals. Save and load copy
 * these values and the inventory to and from GameData.
 */
using UnityEngine;

public class Player : MovingObject, IDataPersistence
{
    private Animator animator;
    public int wallDamage = 4;
    public int pointsPerFood = 10;
    public int pointsPerSoda = 20;
    public float restartLevelDelay = 1f;
    //Sound
    public AudioClip moveSound1;
    public AudioClip moveSound2;
    public AudioClip eatSound1;
    public AudioClip eatSound2;
    public AudioClip attack1;
    public AudioClip attack2;


    [SerializeField] private UI_Invetory uiInvetory;
    private Inventory inventory;




    /// <summary>
    /// Static balance shared with the shop screens and the coin display; the tutorial exit resets
    /// it to 800.
    /// </summary>
    public static int coins = 800;
    private static int level = 5;
    /// <summary>
    /// Shared health object; Stats for the heroes use this same instance.
    /// </summary>
    public static HealthSystem hp;

    public void LoadData(GameData data)
    {
        hp = new HealthSystem(100, 100);
        Player.coins = data.coins;
        Player.level = data.level;

        hp.AddRatio(new HealthSystem(0, 8));

        // SetHealth runs after AddRatio, so the saved current value is applied last.
        hp.SetHealth(data.currentHP[0]);


        GameManager.instance.experience = data.experience;
        // Rebuilds the inventory from parallel arrays indexed 0 to inventorySize minus 1.
        inventory = new Inventory();
        for (int i = 0; i < data.inventorySize; i++)
        {
            Item item = new Item("s");
            item.price = data.price[i];
            item.category = item.GetCategory(data.category[i]);
            item.Type = item.GetType(data.type[i]);

            inventory.AddItem(item);
        }
        Debug.Log("Player level is " + level);
    }



    public void SaveData(ref GameData data)
    {
        data.coins = Player.coins;
        data.level = Player.level;
        data.currentHP[0] = hp.GetHealth();
        data.experience = GameManager.instance.experience;


        //Inventory
        data.inventorySize = 0;
        // inventorySize doubles as the write index, so the save's price, category and type arrays
        // must already have a slot for every item; three items fill slots 0 to 2 and leave the
        // count at 3.
        foreach (Item item in inventory.GetItemList())
        {
            data.price[data.inventorySize] = item.price;
            data.category[data.inventorySize] = item.category.ToString();
            data.type[data.inventorySize] = item.Type.ToString();
            data.inventorySize = data.inventorySize + 1;
        }

    }



    protected override void Start()
    {
        animator = GetComponent<Animator>();
        // Takes the health object that OnDisable stored in GameManager, if there is one.
        if (GameManager.playerHP != null)
        {
            hp = GameManager.playerHP;
        }
        base.Start();
        // A save loaded before this Start keeps its bag.
        if (inventory == null)
        {
            inventory = new Inventory();
        }
    }

    public Inventory GetPlayerInventory()
    {
        return inventory;
    }

    private void OnDisable() {
        GameManager.playerHP = hp;
        
    }



    private void Update()
    {
        if (!GameManager.instance.playersTurn)
        {
            return;
        }

        int horizontal = 0;
        int vertical = 0;

        horizontal = (int)Input.GetAxisRaw("Horizontal");
        vertical = (int)Input.GetAxisRaw("Vertical");

        // Horizontal wins when both axes are held: right plus up gives (1, 0), so moves are never
        // diagonal.
        if (horizontal != 0)
        {
            vertical = 0;
        }

        if (vertical != 0)
        {
            horizontal = 0;
        }

        if (horizontal != 0 || vertical != 0)
        {
            // Steps are taken only while the camera is in its Map state.
            if (CameraMovement.GetState() == "Map")
            {
                AttemptMove<Enemy, Wall>(horizontal, vertical);
            }
        }
        // The O key adds a default item and refreshes the bag when it is open.
        if (Input.GetKeyDown(KeyCode.O))
        {
            inventory.AddItem(new Item());
            if (uiInvetory.ReturnState() == UI_Invetory.State.Open)
            {
                uiInvetory.SetInvetory(inventory);
            }
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            if (uiInvetory.ReturnState() == UI_Invetory.State.Closed)
            {
                uiInvetory.gameObject.SetActive(true);
                uiInvetory.SetInvetory(inventory);
                uiInvetory.ChangeStateOpen();
            }
            else
            {
                uiInvetory.gameObject.SetActive(false);
                uiInvetory.ChangeStateClosed();
            }
        }

    }

    public void AddItem(Item item)
    {
        inventory.AddItem(item);
    }

    protected override void AttemptMove<T>(int xDir, int yDir)
    {
        base.AttemptMove<T>(xDir, yDir);
        // Clears playersTurn, so Update ignores input until it is set again elsewhere.
        GameManager.instance.playersTurn = false;
    }

    protected void AttemptMove<T, U>(int xDir, int yDir)
        where T : Component
        where U : Component
    {
        base.AttemptMove<T, U>(xDir, yDir);
        // The move sound and the end of the turn happen whether or not the step was blocked.
        SoundManager.instance.RandomizeSfx(moveSound1, moveSound2);
        GameManager.instance.playersTurn = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Exit")
        {
            GameManager.exitsReached++;
            Debug.Log(GameManager.exitsReached);
            Player player = GameObject.Find("Player").GetComponent<Player>();
            // Reaching an exit moves the player back to the origin before the outcome is chosen.
            player.transform.position = Vector3.zero;
            if (GameManager.state == GameManager.State.tutorial)
            {
                CameraMovement.ChangeStateCity();
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayCity();
                // Finishing the tutorial resets coins to 800.
                Player.coins = 800;
            }
            else
            {
                if (GameManager.instance.VerifyMissionStatus())
                {
                    CameraMovement.ChangeStateCity();
                    Player.coins += 1000;
                    GameObject.Find("Player").GetComponent<Player>().AddItem(new Item());
                    // Every third finished mission raises the level: experience 2 becomes 3, is
                    // reset to 0, and LevelUp adds one.
                    GameManager.instance.experience++;
                    if (GameManager.instance.experience == 3)
                    {
                        GameManager.instance.experience = 0;
                        LevelUp();
                    }
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayCity();
                }
                else
                {
                    // An unfinished mission keeps the player on the map and calls Spawn.
                    GameManager.instance.Spawn();
                }
            }

        }
        else if (other.tag == "Food")
        {
            // Food heals by pointsPerFood and its object is deactivated, so it stops triggering.
            hp.Heal(pointsPerFood);
            other.gameObject.SetActive(false);
            SoundManager.instance.RandomizeSfx(eatSound1, eatSound2);
        }
    }

    protected override void OnCantMove<T>(T component)
    {
        /*when calling attempt move look here forst for objects like walls*/
        System.Type type = typeof(T);
        if (type == typeof(Enemy))
        {
            // Bumping an enemy sets limbo, plays the attack, and starts a battle keyed by that
            // enemy's ID with the camera switched to battle.
            Debug.Log("hitenemy");

            GameManager.instance.SetLimbo(true);
            Enemy hitTemp = component as Enemy;
            animator.SetTrigger("playerAttack");
            hitTemp.EnemyHit();
            SoundManager.instance.RandomizeSfx(attack1, attack2);
            GameManager.instance.BattleSetup(hitTemp.ReturnID());
            CameraMovement.ChangeStateBattle();
        }
        else if (type == typeof(Wall))
        {
            Debug.Log("hitwall");

            Wall hitTemp = component as Wall;

            animator.SetTrigger("playerAttack");
            // A wall takes wallDamage per bump, which is 4 by default.
            hitTemp.DamageWall(wallDamage);
            SoundManager.instance.RandomizeSfx(attack1, attack2);
        }
    }

    private void Restart()
    {
        // Reloads the scene that is currently loaded.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void LoseHP(int loss)
    {
        animator.SetTrigger("playerHit");
        hp.Damage(loss);
    }

    #region GettersAndSetters
    /// <summary>
    /// Level is static, so Stats can read it without a Player reference.
    /// </summary>
    public static int GetLevel()
    {
        return Player.level;
    }
    public static void SetLevel(int i)
    {
        Player.level = i;
    }
    public static void LevelUp()
    {
        Player.level += 1;
    }
    #endregion
}
