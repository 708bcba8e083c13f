using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dice betting panel; the bet moves in steps of one tenth of the coins.
/// </summary>
public class UI_Dice : MonoBehaviour
{
    /// <summary>
    /// Coins are read when a bet starts from zero, so the step stays the same while that bet is
    /// raised and lowered.
    /// </summary>
    private int coins = Player.coins;
    public State state = State.betting;
    private int bet;
    private int playerScore;
    private int houseScore;
    private int playerDice;
    private int houseDice;
    public Text score;
    public Text playerRoll;
    public Text houseRoll;
    public Text betText;

    public Button plus;
    public Button minus;
    public Button exit;

    void Update()
    {
        score.text = playerScore.ToString() + " - " + houseScore.ToString();
        playerRoll.text = "Your Roll :" + playerDice.ToString();
        houseRoll.text = "House Roll :" + houseDice.ToString();
        betText.text = this.bet.ToString();
    }

    public void UpdatePlayer(int playerDice)
    {
        this.playerDice = playerDice;
    }

    public void UpdateHouse(int houseDice)
    {
        this.houseDice = houseDice;
    }

    public void UpdateScore(int playerScore, int houseScore)
    {
        this.playerScore = playerScore;
        this.houseScore = houseScore;
    }

    public void IncreaseBet()
    {
        if (state == State.betting)
        {
            if (this.bet == 0)
            {
                coins = Player.coins;
            }
            // A step is added only while the bet stays within the coins: 800 coins gives steps of
            // 80, up to 800.
            if (this.bet + coins / 10 <= coins)
            {
                this.bet += coins / 10;
            }
            Debug.Log(coins);
        }
    }

    public void DecreaseBet()
    {
        // With fewer than 10 coins the step is 0 and the bet never changes.
        if (state == State.betting && this.bet > 0)
        {
            this.bet -= coins / 10;
        }
    }

    #region Getters&Setters
    public int GetBet()
    {
        return this.bet;
    }

    public void SetBet()
    {
        this.bet = 0;
    }

    #endregion

    /// <summary>
    /// Leaves only while a game is marked playing; otherwise the button does nothing.
    /// </summary>
    public void Exit()
    {
        if (Dice.IsPlaying())
        {
            Dice.StopedPlaying();
            CameraMovement.ChangeStateCity();
        }
    }

    public enum State
    {
        playing,
        betting,
    }
}
