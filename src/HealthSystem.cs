using System;

/// <summary>
/// Health of one fighter, shown by the health bars that follow it.
/// </summary>
public class HealthSystem
{
    public event Action OnHealthChanged;
    public event Action OnDestroyed;

    private int health;
    private int healthMax;

    public HealthSystem() : this(100, 100)
    {
    }

    public HealthSystem(int health, int healthMax)
    {
        this.health = health;
        this.healthMax = healthMax;
    }

    public int GetHealth()
    {
        return health;
    }

    public float GetHealthPercent()
    {
        return (float)health / healthMax;
    }

    public void SetHealth(int health)
    {
        this.health = health;
        OnHealthChanged?.Invoke();
    }

    public void Damage(int damageAmount)
    {
        health -= damageAmount;
        if (health < 0)
        {
            health = 0;
        }
        OnHealthChanged?.Invoke();
    }

    public void Heal(int healAmount)
    {
        health += healAmount;
        if (health > healthMax)
        {
            health = healthMax;
        }
        OnHealthChanged?.Invoke();
    }

    public bool IsDead()
    {
        return health <= 0;
    }

    /// <summary>
    /// The maximum grows by the ratio's maximum for every level of the hero.
    /// </summary>
    public HealthSystem AddRatio(HealthSystem ratio)
    {
        healthMax += ratio.healthMax * Player.GetLevel();
        OnHealthChanged?.Invoke();
        return this;
    }

    /// <summary>
    /// Takes away the health bars that show this health; the health itself keeps its values.
    /// </summary>
    public void Destroy()
    {
        OnDestroyed?.Invoke();
        OnHealthChanged = null;
        OnDestroyed = null;
    }

    public override string ToString()
    {
        return health + "/" + healthMax;
    }
}
