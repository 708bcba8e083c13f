/*
 * Scales the child named "Bar" along x to a HealthSystem's fraction of health, redraws on each
 * change, and destroys itself when that health is destroyed.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    private HealthSystem healthSystem;

    public void Setup(HealthSystem healthSystem)
    {
        this.healthSystem = healthSystem;
        healthSystem.OnHealthChanged += SetSize;
        healthSystem.OnDestroyed += DestroyBar;
        SetSize();
    }

    private void SetSize()
    {
        transform.Find("Bar").localScale = new Vector3(healthSystem.GetHealthPercent(), 1);
    }

    private void DestroyBar()
    {
        Destroy(gameObject);
    }
}
