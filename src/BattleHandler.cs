/*
 * Runs a turn-based fight between two player characters and two enemies. Start spawns all four,
 * sorts them by speed into a fixed turn order and opens the combat UI. ChooseNextActiveCharacter
 * walks that order: enemies attack at once, and player turns wait in WaitingForPlayer. The UI arms
 * a spell through Spell1 to Spell8, and Update resolves it on the next left click that finds a
 * target. Each attack's completion callback calls ChooseNextActiveCharacter again, so turns chain
 * until one side is all dead; the battle then removes itself and updates the shared GameManager
 * and Player state.
 */
using UnityEngine;
using System;

public class BattleHandler : MonoBehaviour{
    /// <summary>
    /// Spell1 to Spell4 make the first player character attack and Spell5 to Spell8 the second,
    /// once Update sees a click that finds a target.
    /// </summary>
    private enum State{
        WaitingForPlayer,   // Wait for player to do something
        Busy,               // Is doing something
        Spell1, 
        Spell2,
        Spell3, 
        Spell4,
        Spell5, 
        Spell6, 
        Spell7, 
        Spell8
    }

    /// <summary>
    /// Player prefabs are indexed by slot, so at least two are needed; SpawnCharacter indexes enemy
    /// prefabs 0 to 2, so at least three are needed there.
    /// </summary>
    [SerializeField] private Transform[] pfCharacterBattle;
    [SerializeField] private Transform[] enCharacterBattle;

    /// <summary>
    /// Spawn points by slot, matching the position argument of SpawnCharacter; the two-argument
    /// Vector3 gets a z of 0.
    /// </summary>
    private Vector3[] playerPosition = new Vector3[]{new Vector3(-49f, -0.4f), new Vector3(-52.53f, -0.39f, 0.0f)};
    private Vector3[] enemyPosition = new Vector3[]{new Vector3(-40f, -0.2f), new Vector3(-36f, -0.2f)};

    private CharacterBattle playerCharacterBattle1;
    private CharacterBattle playerCharacterBattle2;
    private CharacterBattle enemyCharacterBattle1;
    private CharacterBattle enemyCharacterBattle2;

    private CharacterBattle activeCharacterBattle;
    /// <summary>
    /// Turn order, fastest first; index points at the next entry to select and wraps from 3 back to
    /// 0.
    /// </summary>
    private CharacterBattle[] sortedCharacterBattle = new CharacterBattle[4];
    private int index;
    private bool gameover;
    /// <summary>
    /// Static, so other classes can read it; set to 0 or 1 when a player character's turn is
    /// handled.
    /// </summary>
    public static int playerid;

    private State state;
    /// <summary>
    /// Read from GameManager before the enemies spawn, then overwritten by SpawnCharacter after
    /// each enemy, so only the first enemy follows the GameManager value.
    /// </summary>
    private int enemyID;

    /// <summary>
    /// Compares c2 to c1, which reverses the usual order so higher speed sorts first: with speeds 5
    /// and 8, 8.CompareTo(5) is positive and the speed-8 character comes first. Array.Sort is not
    /// stable, so tied speeds may land in either order.
    /// </summary>
    private static int SortBySpeed(CharacterBattle c1, CharacterBattle c2){
         return c2.stats.GetSpeed().CompareTo(c1.stats.GetSpeed());
     }

    public void Start(){

        playerCharacterBattle1 = SpawnCharacter(true, 0);
        sortedCharacterBattle[0] = playerCharacterBattle1;
        playerCharacterBattle2 = SpawnCharacter(true, 1);
        sortedCharacterBattle[1] = playerCharacterBattle2;

        // Must run before the enemies spawn, since SpawnCharacter reads enemyID to choose their
        // prefab.
        enemyID = GameManager.instance.ReturnEnemyID();

        enemyCharacterBattle1 = SpawnCharacter(false, 0);
        sortedCharacterBattle[2] = enemyCharacterBattle1;
        enemyCharacterBattle2 = SpawnCharacter(false, 1);
        sortedCharacterBattle[3] = enemyCharacterBattle2;

        Array.Sort<CharacterBattle>(sortedCharacterBattle, SortBySpeed);

        Debug.Log(sortedCharacterBattle[0].stats.GetName());

        GameObject.Find("UI Manager").GetComponent<UI_Manager>().OpenCombat();

        // index is still 0 here, so the fastest character is selected and
        // ChooseNextActiveCharacter then handles its turn.
        SetActiveCharacterBattle(sortedCharacterBattle[index]); 
        ChooseNextActiveCharacter();   
    }

    

    /// <summary>
    /// Acts only while a spell is armed, and only on a left click, when it asks
    /// CharacterBattle.GetTarget for a character. With a target, the caster attacks and the state
    /// becomes Busy until the attack's callback runs ChooseNextActiveCharacter. The UI_Combat
    /// DiSpell method for the slot is called whether or not a target was found. Without a target
    /// the state stays armed, so the next click tries again.
    /// </summary>
    void Update(){
        if(state == State.Spell1) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    // This spell passes both enemies to Attack and uses the clicked target only as
                    // the condition for casting; the last argument is the spell number.
                    playerCharacterBattle1.Attack(enemyCharacterBattle1, enemyCharacterBattle2, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 1);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell1();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell1();
                }
            }
        } else if(state == State.Spell2) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    playerCharacterBattle1.Attack(target, null, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 2);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell2();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell2();
                }
            }
        } if(state == State.Spell3) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    playerCharacterBattle1.Attack(target, null, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 3);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell3();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell3();
                }
            }
        } else if(state == State.Spell4) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    playerCharacterBattle1.Attack(target, null, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 4);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell4();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell4();
                }
            }
        } else if(state == State.Spell5) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    // Spells 5 to 8 are cast by the second player character but call DiSpell1 to
                    // DiSpell4, one slot per spell in the same order.
                    playerCharacterBattle2.Attack(target, null, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 5);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell1();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell1();
                }
            }
        } else if(state == State.Spell6) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    playerCharacterBattle2.Attack(target, null, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 6);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell2();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell2();
                }
            }
        } else if(state == State.Spell7) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    playerCharacterBattle2.Attack(target, null, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 7);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell3();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell3();
                }
            }
        } else if(state == State.Spell8) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log("Mouse 0");
                CharacterBattle target = CharacterBattle.GetTarget();
                if(target != null) {
                    Debug.Log(target.name);
                    playerCharacterBattle2.Attack(target, null, true, () => { 
                        ChooseNextActiveCharacter();
                    }, 8);
                    state = State.Busy;
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell4();
                } else {
                    GameObject.Find ("UI_Combat").GetComponent<UI_Combat>().DiSpell4();
                }
            }
        }
    }

    /// <summary>
    /// Players use the prefab and spawn point at the same slot. For enemies, enemyID 1, 2 or 3
    /// picks prefab 0, 1 or 2, and any other value picks one of the three at random. The new
    /// object's CharacterBattle is set up with its team and returned.
    /// </summary>
    private CharacterBattle SpawnCharacter(bool isPlayerTeam, int position){

        Transform characterTransform;
        Vector3 characterPosition;
        
        if(isPlayerTeam){
            characterPosition = playerPosition[position];
            characterTransform = Instantiate(pfCharacterBattle[position], characterPosition, Quaternion.identity);
        } else{
            characterPosition = enemyPosition[position];
            switch(enemyID){
                case 1:
                    characterTransform = Instantiate(enCharacterBattle[0], characterPosition, Quaternion.identity);
                    break;
                case 2:
                    characterTransform = Instantiate(enCharacterBattle[1], characterPosition, Quaternion.identity);
                    break;
                case 3:
                    characterTransform = Instantiate(enCharacterBattle[2], characterPosition, Quaternion.identity);
                    break;
                default:
                    // Integer Random.Range excludes its upper bound, so rand is 0, 1 or 2.
                    int rand = UnityEngine.Random.Range(0, 3);
                    characterTransform = Instantiate(enCharacterBattle[rand], characterPosition, Quaternion.identity);
                    break;
            }
            // Rerolled to 0, 1 or 2 for the next enemy: 1 and 2 map to prefabs 0 and 1, while 0
            // falls through to the random default.
            enemyID = UnityEngine.Random.Range(0, 3);
        }

        CharacterBattle characterBattle = characterTransform.GetComponent<CharacterBattle>();
        characterBattle.Setup(isPlayerTeam);
        return characterBattle;
    }

    /// <summary>
    /// Hides the selection circle on the previous active character, if there is one, before showing
    /// it on the new one.
    /// </summary>
    private void SetActiveCharacterBattle(CharacterBattle characterBattle){
        if(activeCharacterBattle != null){
            activeCharacterBattle.HideSelectionCircle();
        }
        activeCharacterBattle = characterBattle;
        activeCharacterBattle.ShowSelectionCircle();
    }

    /// <summary>
    /// Handles the turn of whichever character is active on entry, but first advances index and
    /// selects the next entry, so the circle marks who acts afterwards. Example: with order P1, E1,
    /// P2, E2 and index 0, P1's turn moves index to 1 and selects E1. E1's turn runs when P1's
    /// attack callback re-enters this method. A dead character is skipped by calling its Dead() and
    /// recursing at once.
    /// </summary>
    private void ChooseNextActiveCharacter() {
        // Ends the battle when either side is wiped out, which also stops the dead-character
        // recursion before all four could be skipped. This branch runs in the same way whichever
        // side fell.
        if(TestBattleOver()){
            GameManager.battlesFought++;
            // The first player character's health system is stored in both Player.hp and
            // GameManager.playerHP before the battle objects are destroyed.
            Player.hp = playerCharacterBattle1.GetHealthSystem();
            GameObject.Find("UI Manager").GetComponent<UI_Manager>().CloseCombat();
            GameManager.playerHP = playerCharacterBattle1.GetHealthSystem();
            playerCharacterBattle1.GetHealthSystem().Destroy();
            playerCharacterBattle1.Destroy();
            playerCharacterBattle2.GetHealthSystem().Destroy();
            playerCharacterBattle2.Destroy();
            enemyCharacterBattle1.GetHealthSystem().Destroy();
            enemyCharacterBattle1.Destroy();
            enemyCharacterBattle2.GetHealthSystem().Destroy();
            enemyCharacterBattle2.Destroy();
            // Unity defers Destroy to the end of the frame, so the rest of this method still runs.
            Destroy(gameObject);

            // Which path runs depends on GameManager's mission check, not on which side fell.
            if (!GameManager.instance.VerifyMissionStatus()){
                CameraMovement.ChangeStateMap();
            } else{
                CameraMovement.ChangeStateCity();
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayCity();
                 // Reward path: 500 coins, a new Item and one experience point. When experience
                 // reaches 3 it resets to 0 and the player levels up, so every third reward gives
                 // a level.
                 Player.coins += 500;
                 GameObject.Find ("Player").GetComponent<Player>().AddItem(new Item());
                GameManager.instance.experience++;
                if(GameManager.instance.experience == 3){
                    GameManager.instance.experience = 0;
                    Player.LevelUp();
                }

            }
            GameManager.instance.SetLimbo(false);
            Debug.Log(GameManager.playerHP);
            return;
        }
        if(activeCharacterBattle == enemyCharacterBattle1){
            index++;
            // From 3 the index reaches 4 and wraps to 0, cycling through the four slots.
            if(index > 3) index = 0;
            if(!activeCharacterBattle.IsDead()){
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                // Busy before the attack, so spell calls and clicks are ignored until its callback
                // hands over the next turn.
                state = State.Busy;
                // Enemies always attack the first player character, with spell number 0 and false
                // where player attacks pass true.
                enemyCharacterBattle1.Attack(playerCharacterBattle1, null, false, () => { 
                ChooseNextActiveCharacter();
                }, 0);
            } else {
                // A dead character loses its turn, and the next one is handled immediately through
                // recursion.
                enemyCharacterBattle1.Dead();
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                ChooseNextActiveCharacter();
            }
            
        } else if(activeCharacterBattle == enemyCharacterBattle2){
            index++;
            if(index > 3) index = 0;
            if(!activeCharacterBattle.IsDead()){
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                state = State.Busy;
                enemyCharacterBattle2.Attack(playerCharacterBattle1, null, false, () => { 
                ChooseNextActiveCharacter();
                }, 0);
            } else {
                enemyCharacterBattle2.Dead();
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                ChooseNextActiveCharacter();
            }
        } else if(activeCharacterBattle == playerCharacterBattle1){
            playerid = 0;
            index++;
            if(index > 3) index = 0;
            if(!activeCharacterBattle.IsDead()){
                // Sets UI_Combat's static state to this player and leaves the turn open. It
                // continues only when a Spell method arms a state and Update sees a click that
                // finds a target.
                UI_Combat.state = UI_Combat.State.player1;
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                state = State.WaitingForPlayer;
            } else {
                playerCharacterBattle1.Dead();
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                ChooseNextActiveCharacter();
            }
        } else if(activeCharacterBattle == playerCharacterBattle2){
            playerid = 1;
            index++;
            if(index > 3) index = 0;
            if(!activeCharacterBattle.IsDead()){
                UI_Combat.state = UI_Combat.State.player2;
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                state = State.WaitingForPlayer;
            } else {
                playerCharacterBattle2.Dead();
                SetActiveCharacterBattle(sortedCharacterBattle[index]);
                ChooseNextActiveCharacter();
            }
        } 
    }

    /// <summary>
    /// True only when both player characters or both enemies are dead; any survivor on each side
    /// keeps the battle going.
    /// </summary>
    private bool TestBattleOver(){
        if(playerCharacterBattle1.IsDead() && playerCharacterBattle2.IsDead()){
            //Player Dead
            return true;
        }
        if(enemyCharacterBattle1.IsDead() && enemyCharacterBattle2.IsDead()){
            //Enemy Dead
            return true;
        }
        return false;
    }
    /// <summary>
    /// Each Spell method changes state only while WaitingForPlayer, so calls made while Busy or
    /// with another spell armed are ignored.
    /// </summary>
    public void Spell1() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell1;
        }
    }
    public void Spell2() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell2;
        }
    }
    public void Spell3() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell3;
        }
    }
    public void Spell4() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell4;
        }
    }
    public void Spell5() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell5;
        }
    }
    public void Spell6() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell6;
        }
    }
    public void Spell7() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell7;
        }
    }
    public void Spell8() {
        if (state == State.WaitingForPlayer) {
            state = State.Spell8;
        }
    }
}
