/*
 * Thin wrapper over the Animator in which each method fires one trigger. Start caches the
 * Animator, so none of these methods may be called before Start has run.
 */
using UnityEngine;
using CodeMonkey.Utils;

public class CharacterBase : MonoBehaviour
{
    Animator animator;
    System.Action onSlideComplete;

    public void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayAnimMove()
    {
        animator.SetTrigger("playerWalk");
    }

    
    public void PlayAnimAttackMap()
    {
        animator.SetTrigger("playerAttack");
    }

    /// <summary>
    /// Spell numbers map to triggers through this fixed table. CharacterBattle.Attack calls
    /// PlayAnimSpellN for spell N, from 1 to 8.
    /// </summary>
    public void PlayAnimSpell1()
    {
        animator.SetTrigger("playerStab");
    }

    public void PlayAnimSpell2()
    {
        animator.SetTrigger("playerAttack1");
    }

    public void PlayAnimSpell3()
    {
        animator.SetTrigger("playerAttack2");
    }

    public void PlayAnimSpell4()
    {
        animator.SetTrigger("playerAttack3");
    }

    public void PlayAnimSpell5()
    {
        animator.SetTrigger("Attack1");
    }

    public void PlayAnimSpell6()
    {
        animator.SetTrigger("Attack2");
    }

    public void PlayAnimSpell7()
    {
        animator.SetTrigger("Attack3");
    }

    public void PlayAnimSpell8()
    {
        animator.SetTrigger("Block");
    }

    public void PlayAnimPlayerHit()
    {
        animator.SetTrigger("playerHit1");
    }

    public void PlayAnimEnemyHit()
    {
        animator.SetTrigger("enemyHit");
    }

    /// <summary>
    /// CharacterBattle plays this for every enemy attack, whatever spell number is passed.
    /// </summary>
    public void PlayAnimAttack1()
    {
        animator.SetTrigger("enemyAttack");
    }

    public void PlayAnimDead()
    {
        animator.SetTrigger("Death");
    }
     
}
