/*
 * Dice game played with two linked Dice components, each pointing to the other. Clicking one
 * starts its player roll and the other's. After a wait the clicked die sums both player values and
 * rolls house dice, while the other die rolls its own house die. After another wait it sums both
 * house values, compares the totals, adjusts Player.coins by the bet and returns to Idle. state
 * and both scores are static, so both dice share them. While the state is NotPlaying, Update hides
 * the UI and resets the scores on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dice : MonoBehaviour
{
    [SerializeField]
    private Sprite[] diceSides;
    private SpriteRenderer rend;
    private int playerDice;
    [SerializeField]
    private Dice other;
    private int houseDice;
    /// <summary>
    /// Running totals of rounds won, shared by both dice and zeroed each frame while not playing.
    /// </summary>
    private static int playerScore = 0;
    private static int houseScore = 0;
    [SerializeField]
    private UI_Dice ui_dice;

    private static State state = State.NotPlaying;

    enum State {
        Rolling,
        Idle,
        NotPlaying
    }

    private void Update()
    {
        // Rolling and Idle both count as playing here, so the UI stays open during a roll.
        if(state != State.NotPlaying) {
            OpenUI();
        } else {
            CloseUI();
            playerScore = 0;
            houseScore = 0;
            ui_dice.UpdatePlayer(0);
            ui_dice.UpdateHouse(0);
            ui_dice.UpdateScore(0, 0);
        }
    }

    private void Start() {
        rend = GetComponent<SpriteRenderer>();
    }

    private void OnMouseDown() {
        // A click only counts in Idle. The state stays Rolling until Score sets it back, so a roll
        // in progress can't be restarted.
        if(state == State.Idle) {
            state = State.Rolling;
            ui_dice.state = UI_Dice.State.playing;
            // Coroutines are started by name, so these strings must match the method names
            // exactly.
            StartCoroutine("RollTheDice");
            // Started on the other component, so it animates the other die's sprite and stores its
            // result in that die's fields.
            other.StartCoroutine("RollTheOtherPlayerDice");
        }
        
    }

    IEnumerator RollTheDice()
    {
        int randomDiceSide = 0;

        // Shows 21 random faces 0.05 s apart, about 1.05 s in all. The last face shown is the
        // value kept.
        for(int i = 0; i <= 20; i++)
        {
            // The int overload gives 0..5, so each die reads 1 to 6 and a pair totals 2 to 12.
            randomDiceSide = Random.Range(0, 6);

            rend.sprite = diceSides[randomDiceSide];

            yield return new WaitForSeconds(0.05f);
        }

        playerDice = randomDiceSide + 1;

        yield return StartCoroutine("Wait");
        
    }

    IEnumerator RollTheOtherPlayerDice()
    {
        int randomDiceSide = 0;

        for(int i = 0; i <= 20; i++)
        {
            randomDiceSide = Random.Range(0, 6);

            rend.sprite = diceSides[randomDiceSide];

            yield return new WaitForSeconds(0.05f);
        }

        playerDice = randomDiceSide + 1;

        // The other die follows the same timing as the clicked one: about 1.05 s rolling, 2 s
        // waiting, then its house roll.
        yield return StartCoroutine("OtherWait");
        
    }

    IEnumerator RollTheOtherHouseDice() {
        int randomDiceSide = 0;

        for(int i = 0; i <= 20; i++)
        {
            randomDiceSide = Random.Range(0, 6);

            rend.sprite = diceSides[randomDiceSide];

            yield return new WaitForSeconds(0.05f);
        }

        houseDice = randomDiceSide + 1;

        
    }

    IEnumerator RollHouseDice()
    {
        int randomDiceSide = 0;

        for(int i = 0; i <= 20; i++)
        {
            randomDiceSide = Random.Range(0, 6);

            rend.sprite = diceSides[randomDiceSide];

            yield return new WaitForSeconds(0.05f);
        }

        houseDice = randomDiceSide + 1;

        yield return StartCoroutine("Score");

        
    }

    /// <summary>
    /// Both player rolls take the same time, so after the 2 s wait the other die's value is ready
    /// to be added. For example, 4 and 3 give 7.
    /// </summary>
    IEnumerator Wait() {
        yield return new WaitForSeconds(2);
        playerDice = playerDice + other.ReturnPlayerDice();
        ui_dice.UpdatePlayer(playerDice);
        yield return StartCoroutine("RollHouseDice");
    }

    IEnumerator OtherWait() {
        yield return new WaitForSeconds(2);
        yield return StartCoroutine("RollTheOtherHouseDice");
    }

    public int ReturnPlayerDice() {
        return playerDice;
    }

    public int ReturnHouseDice() {
        return houseDice;
    }

    

    

    /// <summary>
    /// The other die's house roll ends at about the same time as this one's, so after 2 s its
    /// houseDice can be added.
    /// </summary>
    IEnumerator Score() {
        yield return new WaitForSeconds(2);
        houseDice = houseDice + other.ReturnHouseDice();
        ui_dice.UpdateHouse(houseDice);
        Debug.Log(playerDice + "  " + houseDice);
        // Only a strictly higher total wins, so ties go to the house. A win pays half the bet by
        // integer division (a bet of 5 pays 2), and a loss costs the full bet.
        if(playerDice > houseDice) {
            playerScore += 1;
            Player.coins = Player.coins + (ui_dice.GetBet() / 2);
        } else {
            houseScore += 1;
            Player.coins = Player.coins - ui_dice.GetBet();
        }
        Debug.Log(playerScore + "  " + houseScore);
        ui_dice.UpdateScore(playerScore, houseScore);
        state = State.Idle;
        ui_dice.state = UI_Dice.State.betting;
        ui_dice.SetBet();
        
    }

    public static void StartedPlaying() {
        state = State.Idle;
    }

    public static void StopedPlaying() {
        state = State.NotPlaying;
    }

    public void OpenUI() {
        ui_dice.gameObject.SetActive(true);
    }

    public void CloseUI() {
        ui_dice.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only in Idle, so it is false while a roll is in progress.
    /// </summary>
    public static bool IsPlaying() {
        if(state == State.Idle) {
            return true;
        }
        return false;
    }
}
