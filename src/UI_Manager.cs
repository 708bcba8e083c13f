/*
 * Holds references to every UI panel, wired in the Inspector, and other panels reach it by finding
 * the object named "UI Manager". Most Open and Close methods only toggle a panel's active state.
 * Guild and Market also pass in the Player object's inventory. Update opens the escape panel when
 * the Escape key is released.
 */
using UnityEngine;

public class UI_Manager : MonoBehaviour
{
    [SerializeField]
    private UI_Escape ui_escape;
    [SerializeField]
    private UI_Invetory ui_invetory;
    [SerializeField]
    private UI_Dice ui_dice;
    [SerializeField]
    private UI_Combat ui_combat;
    [SerializeField]
    private UI_Brothel ui_brothel;
    [SerializeField]
    private UI_Inn ui_inn;
    [SerializeField]
    private UI_Guild ui_guild;
    [SerializeField]
    private UI_Market ui_market;
    [SerializeField]
    private UI_Options ui_options;
    [SerializeField]
    private UI_Coins ui_coins;
    [SerializeField]
    private UI_Mission ui_mission;
    [SerializeField]
    private UI_Menu ui_menu;
    [SerializeField]
    private UI_Instructions ui_instructions;

    void Awake()
    {
        // Sets the mixer's exposed volume to 20 * log10(0.01) = -40 dB at startup. UI_Options
        // applies the same value in its own Awake.
        ui_options.mixer.SetFloat("volume", Mathf.Log10(0.01f) * 20);
    }

    void Update()
    {
        // GetKeyUp fires once, on release. Nothing here closes the escape panel.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OpenEscape();
        }
    }

    public void OpenInvetory()
    {
        ui_invetory.gameObject.SetActive(true);
    }
    
    public void OpenDice()
    {
        ui_dice.gameObject.SetActive(true);
    }

    public void OpenCombat()
    {
        ui_combat.gameObject.SetActive(true);
    }

    public void CloseCombat()
    {
        ui_combat.gameObject.SetActive(false);
    }

    public void OpenBrothel()
    {
        ui_brothel.gameObject.SetActive(true);
    }

    public void CloseBrothel()
    {
        ui_brothel.gameObject.SetActive(false);
    }

    public void OpenInn()
    {
        ui_inn.gameObject.SetActive(true);
    }

    public void CloseInn()
    {
        ui_inn.gameObject.SetActive(false);
    }

    public void OpenGuild()
    {
        // Activating first lets a panel's Awake run before its inventory is set. UI_Market fills
        // its store in Awake, so its first refresh already shows those items.
        ui_guild.gameObject.SetActive(true);
        ui_guild.SetInvetory(GameObject.Find("Player").GetComponent<Player>().GetPlayerInventory());
    }

    public void CloseGuild()
    {
        ui_guild.gameObject.SetActive(false);
    }

    public void OpenEscape()
    {
        ui_escape.gameObject.SetActive(true);
    }

    public void OpenMarket()
    {
        ui_market.gameObject.SetActive(true);
        // The Player object is looked up by name every time the market opens.
        ui_market.SetInvetory(GameObject.Find("Player").GetComponent<Player>().GetPlayerInventory());
    }

    public void CloseMarket()
    {
        ui_market.gameObject.SetActive(false);
    }

    public void OpenOptions()
    {
        ui_options.gameObject.SetActive(true);
    }

    public void OpenCoins()
    {
        ui_coins.gameObject.SetActive(true);
    }

    public void CloseCoins()
    {
        ui_coins.gameObject.SetActive(false);
    }

    public void OpenMission()
    {
        ui_mission.gameObject.SetActive(true);
    }

    public void OpenIntro()
    {
        ui_menu.gameObject.SetActive(true);
    }

    public void OpenInstructions()
    {
        ui_instructions.gameObject.SetActive(true);
    }
}
