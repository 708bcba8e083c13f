/*
 * Counts the trigger colliders currently overlapping and reports contact while the count is
 * positive. Disable suppresses that report for a set time.
 */
using UnityEngine;

public class Sensor_HeroKnight : MonoBehaviour{
    private int m_ColCount = 0;

    private float m_DisableTimer;

    private void OnEnable(){
        m_ColCount = 0;
    }

    public bool State(){
        // The timer counts down every frame in Update, so a positive value means Disable was
        // called less than its duration ago.
        if (m_DisableTimer > 0)
            return false;
        return m_ColCount > 0;
    }

    void OnTriggerEnter2D(Collider2D other){
            m_ColCount++;
    }

    void OnTriggerExit2D(Collider2D other){
            m_ColCount--;
    }

    void Update(){
        m_DisableTimer -= Time.deltaTime;
    }

    public void Disable(float duration){
        m_DisableTimer = duration;
    }
}
