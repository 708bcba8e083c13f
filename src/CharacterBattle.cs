/*
 * One fighter in a battle, holding its Stats, a health bar and a selection circle. A small
 * Idle/Sliding/Busy state machine drives movement: Update eases the character toward
 * slideTargetPosition and fires a callback on arrival. Attack slides to the target, rolls a hit
 * (by spell for the player, one basic attack for enemies) and applies damage. It then waits half a
 * second, slides back, returns to Idle and calls onAttackComplete. A static target field records
 * the last character clicked, and GetTarget reads and clears it. stats must be assigned before
 * Setup or any damage call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeMonkey;
using CodeMonkey.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

public class CharacterBattle : MonoBehaviour
{
    /// <summary>
    /// Prefab spawned once per character by Setup, near the character's position at that moment.
    /// </summary>
    [SerializeField] private Transform pfHealthBar;

    public CharacterBase characterBase;
    State state;
    Vector3 slideTargetPosition;
    System.Action onSlideComplete;
    bool isPlayerTeam;
    private GameObject selectionCircle;
    private HealthBar healthBar;

    /// <summary>
    /// Shared by all instances. It is set by a mouse click or SetTarget and cleared when GetTarget
    /// reads it.
    /// </summary>
    private static CharacterBattle target;

    public Stats stats;

    enum State
    {
        Idle,
        Sliding,
        Busy
    }

    private void Awake()
    {
        characterBase = GetComponent<CharacterBase>();
        // Needs a child object named SelectionCircle. It starts hidden until ShowSelectionCircle
        // is called.
        selectionCircle = transform.Find("SelectionCircle").gameObject;
        HideSelectionCircle();

        state = State.Idle;
    }

    public void Setup(bool isPlayerTeam) {

        this.isPlayerTeam = isPlayerTeam;
        Vector3 barPosition;
        

        // The bar sits one unit above the character, offset half a unit right for enemies and half
        // a unit left for the player's team.
        if(!isPlayerTeam) {
            barPosition = new Vector3(.5f,1f) + transform.position;
            
        } else {
            barPosition = new Vector3(-.5f,1f) + transform.position;
        } 

        Transform healthBarTransform = Instantiate(pfHealthBar, barPosition, Quaternion.identity);
        healthBar = healthBarTransform.GetComponent<HealthBar>();
        // The bar is given the same HealthSystem the stats hold, so it can follow damage dealt
        // through Damage.
        healthBar.Setup(stats.GetHP());

    }

    private void Update()
    {
        switch (state)
        {
            case State.Idle:
                break;

            case State.Busy:
                break;

            case State.Sliding:
                float slideSpeed = 10f;
                // Each frame moves a fixed fraction of the remaining distance, 10 * deltaTime, so
                // the slide eases out. At 60 fps that is about a sixth: from 5 units away the
                // first frame covers about 0.83.
                transform.position += (slideTargetPosition - GetPosition()) * slideSpeed * Time.deltaTime;

                float reachedDistance = 1f;
                // Within 1 unit the position snaps to the target. The callback must move the state
                // out of Sliding, as both callbacks here do, or it would fire again on the next
                // frame.
                if (Vector3.Distance(GetPosition(), slideTargetPosition) < reachedDistance)
                {
                    transform.position = slideTargetPosition;
                    onSlideComplete();
                }
                break;
        }


    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void Damage(int dmg)
    {
        stats.GetHP().Damage(dmg);
        // The popup shows remaining health after the hit, not the damage dealt.
        CMDebug.TextPopup("Hit " + stats.GetHP().GetHealth().ToString(), GetPosition());
    }

    public bool IsDead() {
        return stats.GetHP().IsDead();
    }

    public void Attack(CharacterBattle target, CharacterBattle otherTarget, bool isPlayer, Action onAttackComplete, int spell) {
        // Both positions are read when the attack starts, so the slide back returns to where the
        // attacker stood, even if the target moves.
        Vector3 slideTargetPosition = target.GetPosition();
        Vector3 startingPosition = GetPosition();
        // Example: attack 30 against defense 25 gives 25 before any spell modifier. Each branch
        // clamps the value to 10..90 and hits when it is at least Random.Range(10,90), which
        // returns 10 to 89. A chance of 25 hits on 16 of 80 rolls, about 20%. A clamped 90 always
        // hits, and 10 hits 1 time in 80.
        int chanceToHit = stats.GetAttack() - target.stats.GetDefense() + 20;
        if(isPlayer) {
            SlideToPosition(slideTargetPosition, ()=>{
                state = State.Busy;
                switch(spell) {
                    // Spell 1 is the only one that also hits otherTarget, so otherTarget must not
                    // be null here. At level 2 the main target takes a flat 40 with no armor
                    // subtracted. With armor 10, the second target takes 40 + 0..14 - 10, that is
                    // 30 to 44. Either target takes just 1 once its armor reaches 40.
                    case 1:
                        characterBase.PlayAnimSpell1();
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            if(target.stats.GetArmor() >= 20 + Player.GetLevel() * 10) {
                                target.Damage(1);
                            } else {
                                target.Damage(20 + Player.GetLevel() * 10);
                            }

                            otherTarget.characterBase.PlayAnimEnemyHit();
                            if(otherTarget.stats.GetArmor() >= 20 + Player.GetLevel() * 10) {
                                otherTarget.Damage(1);
                            } else {
                                otherTarget.Damage(20 + Player.GetLevel() * 10 + UnityEngine.Random.Range(0,15) - otherTarget.stats.GetArmor());
                            }
                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                    // Spell 2 has +40 to hit. Damage is the threshold minus armor, so armor just
                    // under the threshold leaves 1: at level 2, armor 39 gives 40 - 39 = 1.
                    case 2:
                        characterBase.PlayAnimSpell2();
                        chanceToHit += 40;
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            if(target.stats.GetArmor() >= 20 + Player.GetLevel() * 10) {
                                target.Damage(1);
                            } else {
                                target.Damage(20 + Player.GetLevel() * 10 - target.stats.GetArmor());
                            }

                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                    case 3:
                        characterBase.PlayAnimSpell3();
                        chanceToHit -= 10;
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            // Spell 3 adds a random 0..24 to the armor threshold, so whether the
                            // 1-damage floor applies varies from hit to hit; below it a hit still
                            // deals at least 1.
                            if(target.stats.GetArmor() >= 45 + Player.GetLevel() * 10 + UnityEngine.Random.Range(0,25)) {
                                target.Damage(1);
                            } else {
                                target.Damage(Math.Max(1, 45 + Player.GetLevel() * 10 - target.stats.GetArmor()));
                            }
                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                    // Spell 4 has +5 to hit, and its damage, 20 + level*10, ignores armor
                    // entirely.
                    case 4:
                        characterBase.PlayAnimSpell4();
                        chanceToHit += 5;
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            target.Damage(20 + Player.GetLevel() * 10);
                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                    // Spell 5 has +20 to hit. Damage is the threshold plus 0..14 minus armor, so
                    // at level 1 with armor 20 it deals 10 to 24.
                    case 5:
                        characterBase.PlayAnimSpell5();
                        chanceToHit += 20;
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            if(target.stats.GetArmor() >= 20 + Player.GetLevel() * 10) {
                                target.Damage(1);
                            } else {
                                target.Damage(20 + Player.GetLevel() * 10 + UnityEngine.Random.Range(0,15) - target.stats.GetArmor());
                            }
                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                    // Spell 6 has -20 to hit. The armor check uses 20 + level*10, but damage
                    // starts from 50 + level*10. At level 1, armor 25 passes the check (below 30)
                    // and takes 60 - 25 = 35, while armor 30 takes only 1.
                    case 6:
                        characterBase.PlayAnimSpell6();
                        chanceToHit -= 20;
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            if(target.stats.GetArmor() >= 20 + Player.GetLevel() * 10) {
                                target.Damage(1);
                            } else {
                                target.Damage(50 + Player.GetLevel() * 10 - target.stats.GetArmor());
                            }
                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                    // Spell 7 has the largest bonus, +45, with a lower threshold of 10 + level*10.
                    // At level 1, armor 5 takes 15.
                    case 7:
                        characterBase.PlayAnimSpell7();
                        chanceToHit += 45;
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            if(target.stats.GetArmor() >= 10 + Player.GetLevel() * 10) {
                                target.Damage(1);
                            } else {
                                target.Damage(10 + Player.GetLevel() * 10 - target.stats.GetArmor());
                            }
                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                    // Spell 8 has -5 to hit, and its damage, 25 + level*10, ignores armor.
                    case 8:
                        characterBase.PlayAnimSpell8();
                        chanceToHit -= 5;
                        if(chanceToHit < 10){
                            chanceToHit = 10;
                        } else if(chanceToHit > 90) {
                            chanceToHit = 90;
                        }

                        if(chanceToHit >= Random.Range(10,90)) {
                            target.characterBase.PlayAnimEnemyHit();
                            target.Damage(25 + Player.GetLevel() * 10);
                            UtilsClass.ShakeCamera(.1f, .1f);
                        }
                        break;
                }
                // The slide back starts whether or not the attack hit, so onAttackComplete always
                // fires once the attacker is home.
                StartCoroutine(SlideBack(startingPosition, onAttackComplete));
            });
        } else {
            // Enemy attacks use no spell number and no modifier, only the clamped base chance.
            SlideToPosition(slideTargetPosition, ()=>{
                state = State.Busy;
                characterBase.PlayAnimAttack1();
                if(chanceToHit < 10){
                    chanceToHit = 10;
                } else if(chanceToHit > 90) {
                    chanceToHit = 90;
                }

                if(chanceToHit >= Random.Range(10,90)) { 
                    target.characterBase.PlayAnimPlayerHit();
                    // The enemy branch also scales with Player.GetLevel(). At level 3 the armor
                    // threshold is 40, and a hit below it deals 10 + 3 = 13.
                    if(target.stats.GetArmor() >= 10 + Player.GetLevel() * 10) {
                        target.Damage(1);
                    } else {
                        target.Damage(10 + Player.GetLevel());
                    }
                    UtilsClass.ShakeCamera(.1f, .1f);
                }
                StartCoroutine(SlideBack(startingPosition, onAttackComplete));
            });
        }
    }

    public void Dead() {
        characterBase.PlayAnimDead();
    }

    /// <summary>
    /// The half-second wait in Busy lets the attack animation play before the return slide. The
    /// state is set back to Idle before onAttackComplete runs, so the callback sees this character
    /// as free.
    /// </summary>
    IEnumerator SlideBack(Vector3 startingPosition, Action onAttackComplete) {
            yield return new WaitForSeconds(0.5f);
            SlideToPosition(startingPosition, ()=>{
                state = State.Idle;
                onAttackComplete();
            });
    }

    /// <summary>
    /// Storing a new callback replaces any slide still in progress, along with its pending
    /// callback.
    /// </summary>
    private void SlideToPosition(Vector3 slideTargetPosition, Action onSlideComplete) {
        this.slideTargetPosition = slideTargetPosition;
        this.onSlideComplete = onSlideComplete;
        state = State.Sliding;
    }

    public void HideSelectionCircle()
    {
        selectionCircle.SetActive(false);
    }

    public void ShowSelectionCircle()
    {
        selectionCircle.SetActive(true);
    }

    public void Destroy() {
            // With one argument this call resolves to Unity's Object.Destroy rather than this
            // parameterless method, so it removes the whole GameObject.
            Destroy(gameObject);
    }

    public int GetHP() {
        return stats.GetHP().GetHealth();
    }

    public HealthSystem GetHealthSystem() {
        return stats.GetHP();
    }

    public static void SetTarget(CharacterBattle characterBattle) {
        target = characterBattle;
    }

    /// <summary>
    /// Read-and-clear: each click is handed out once, and a second call returns null until another
    /// click or SetTarget.
    /// </summary>
    public static CharacterBattle GetTarget() {
        CharacterBattle cb = target;
        target = null;
        return cb;
    }

    void OnMouseDown() {
        Debug.Log("target has switched to" + name);
        // Unity calls this when the character's collider is clicked, and the last click wins.
        target = this;
    }

    public void OnMouseOver() {
        // Unity calls this on every frame the cursor stays over the collider, so the info panel is
        // rebuilt from current stats. OnMouseExit blanks it again.
        UI_Combat.SetInformation(stats.GetName() + Environment.NewLine + "HP: " + stats.GetHP().ToString() + Environment.NewLine + "ATT: " + stats.GetAttack() + Environment.NewLine + "DEF: " + stats.GetDefense() + Environment.NewLine + "ARM: " + stats.GetArmor());
    }

    public void OnMouseExit() {
        UI_Combat.SetInformation("");
    }
}
