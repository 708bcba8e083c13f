/*
 * Holds combat stats for one fighter and scales them to the player's level when it wakes. The
 * serialized name picks the health source: MC and Bob share Player.hp, and anyone else gets a
 * fresh 100/100 health. GetRandomStats and GetItemStats let the same type serve as an item's
 * single rolled bonus.
 */
using UnityEngine;

public class Stats : MonoBehaviour
{
    [SerializeField] private string name;
    [SerializeField] private int attack;
    [SerializeField] private int defense;
    private HealthSystem healthSystem = new HealthSystem();
    private HealthSystem healthSystemRatio = new HealthSystem();
    [SerializeField] private int armor;
    [SerializeField] private int speed;
    private int level;

    [SerializeField] private int attackRatio;
    [SerializeField] private int defenseRatio;
    [SerializeField] private int armorRatio;
    [SerializeField] private int speedRatio;

    void Awake()
    {
        switch (name)
        {
            case "MC":
                healthSystem = Player.hp;
                healthSystemRatio = new HealthSystem(0, 8);
                break;
            case "Bob":
                healthSystem = Player.hp;
                healthSystemRatio = new HealthSystem(0, 12);
                break;
            default:
                healthSystem = new HealthSystem(100, 100);
                healthSystemRatio = new HealthSystem(0, 5);
                break;
        }
        this.LevelUP();
    }

    public void LevelUP()
    {
        this.level = Player.GetLevel();
        // Each stat grows by its ratio times the level on every call: attack 10 with ratio 2 at
        // level 5 becomes 20, and a second call adds 10 more.
        this.attack += (attackRatio * level);
        this.defense += (defenseRatio * level);
        this.healthSystem = healthSystem.AddRatio(healthSystemRatio);
        // Only the heroes' health follows the player's current health; enemies keep their own.
        if (this.healthSystem == Player.hp)
        {
            this.healthSystem.SetHealth(Player.hp.GetHealth());
        }
        this.armor += (armorRatio * level);
        this.speed += (speedRatio * level);
    }

    public int GetAttack()
    {
        return this.attack;
    }
    public int GetDefense()
    {
        return this.defense;
    }
    public HealthSystem GetHP()
    {
        return this.healthSystem;
    }
    public int GetArmor()
    {
        return this.armor;
    }
    public int GetSpeed()
    {
        return this.speed;
    }
    public string GetName()
    {
        return name;
    }
    public void GetRandomStats(int i)
    {
        if (i == 1)
        {
            // At level 5, attack rolls from 5 to 10 because the int overload excludes the upper
            // bound; defense rolls from 3 to 8 (500/130 = 3) and armor from 3 to 8 (500/150 = 3);
            // any other value of i changes nothing.
            attack = Random.Range((Player.GetLevel() * 1), (Player.GetLevel() * 2)+1);
        }
        else if (i == 2)
        {
            defense = Random.Range(Player.GetLevel()*100/130, (Player.GetLevel() * 100 / 130) + (Player.GetLevel()*1)+1);
        }
        else if(i == 3)
        {
            armor = Random.Range(Player.GetLevel() * 100 / 150, (Player.GetLevel() * 100 / 150) + (Player.GetLevel()*1)+1);
        }
    }

    public int GetItemStats()
    {
        // Returns the first nonzero value among attack, defense and armor, or 0 when all are zero.
        if (this.attack != 0)
        {
            return this.attack;
        }
        else if (this.defense != 0)
        {
            return this.defense;
        }
        else if (this.armor != 0)
        {
            return this.armor;
        }
        else
        {
            return 0;
        }
    }
}
