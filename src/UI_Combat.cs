/*
 * Runs the four spell buttons of the combat screen and its shared information text. The static
 * state picks whose spells are shown and cast: player1 uses sprites 0 to 3 and BattleHandler
 * spells 1 to 4, while player2 uses sprites 4 to 7 and spells 5 to 8. Clicks play a press
 * animation and forward to the BattleHandler clone found by name, and the matching DiSpell methods
 * play the release animation. Hover text from Spell goes through the static SetInformation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Combat : MonoBehaviour
{
    /// <summary>
    /// Static so Spell can write to it; it is found by the object name Information in Awake, so
    /// SetInformation needs a UI_Combat that has already woken.
    /// </summary>
    private static Text information;
    [SerializeField] private Button spell1;
    [SerializeField] private Button spell2;
    [SerializeField] private Button spell3;
    [SerializeField] private Button spell4;
    public Image image1;
    public Image image2;
    public Image image3;
    public Image image4;
    /// <summary>
    /// Static and starts at player1; nothing in this class assigns it, so whoever sets it decides
    /// which character's spells the next frame shows.
    /// </summary>
    public static State state = State.player1;

    void Awake()
    {
        information = GameObject.Find("Information").GetComponent<Text>();
        information.text = null;
    }

    void Update()
    {

        // Sprites are reassigned every frame, so a state change shows up on the next frame;
        // playerSprites needs at least eight entries.
        if (state == State.player1)
        {
            image1.sprite = SpellAssets.Instance.playerSprites[0];
            image1.color = Color.white;
            image2.sprite = SpellAssets.Instance.playerSprites[1];
            image2.color = Color.white;
            image3.sprite = SpellAssets.Instance.playerSprites[2];
            image3.color = Color.white;
            image4.sprite = SpellAssets.Instance.playerSprites[3];
            image4.color = Color.white;

        }
        else if (state == State.player2)
        {
            image1.sprite = SpellAssets.Instance.playerSprites[4];
            image1.color = Color.white;
            image2.sprite = SpellAssets.Instance.playerSprites[5];
            image2.color = Color.white;
            image3.sprite = SpellAssets.Instance.playerSprites[6];
            image3.color = Color.white;
            image4.sprite = SpellAssets.Instance.playerSprites[7];
            image4.color = Color.white;
        }

    }

    public void Spell1()
    {
        Debug.Log("spell1");
        spell1.GetComponent<Animator>().Play("SpellClick");

        if (state == State.player1)
        {
            // Only the instantiated BattleHandler clone is searched for, so a battle must be set
            // up before a spell is clicked.
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell1();
        }
        else
        {
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell5();
        }

    }

    public void DiSpell1()
    {
        Debug.Log("Dispell1");
        spell1.GetComponent<Animator>().Play("SpellUnclick");
    }
    public void DiSpell2()
    {
        Debug.Log("Dispell2");
        spell2.GetComponent<Animator>().Play("SpellUnclick");
    }
    public void DiSpell3()
    {
        Debug.Log("Dispell3");
        spell3.GetComponent<Animator>().Play("SpellUnclick");
    }
    public void DiSpell4()
    {
        Debug.Log("Dispell4");
        spell4.GetComponent<Animator>().Play("SpellUnclick");
    }

    public void Spell2()
    {
        Debug.Log("spell2");
        spell2.GetComponent<Animator>().Play("SpellClick");
        if (state == State.player1)
        {
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell2();
        }
        else
        {
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell6();
        }
    }

    public void Spell3()
    {
        Debug.Log("spell3");
        spell3.GetComponent<Animator>().Play("SpellClick");
        if (state == State.player1)
        {
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell3();
        }
        else
        {
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell7();
        }
    }

    public void Spell4()
    {
        Debug.Log("spell4");
        spell4.GetComponent<Animator>().Play("SpellClick");
        if (state == State.player1)
        {
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell4();
        }
        else
        {
            GameObject.Find("BattleHandler(Clone)").GetComponent<BattleHandler>().Spell8();
        }
    }

    public static void SetInformation(string text)
    {
        information.text = text;
    }

    public enum State
    {
        player1,
        player2,
    }
}
