/*
 * Shows a spell's description in the combat information text while the pointer is over its button
 * and clears it when the pointer leaves. The text depends on the object's name, copied in Awake,
 * and on BattleHandler.playerid, where 0 selects the first character's set and any other value
 * selects the second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Spell : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private string name;

    /// <summary>
    /// Static, so all spells share one target.
    /// </summary>
    private static Spell target;

    void Awake()
    {
        this.name = gameObject.name;
    }

    public void SetTarget(Spell spell)
    {
        target = spell;
    }

    public void OnPointerEnter(PointerEventData data)
    {
        string text = "";

        // Names other than Spell 1 to Spell 4 clear the text.
        switch (name)
        {
            case "Spell 1":
                if (BattleHandler.playerid == 0)
                {
                    text = "AOE attack";
                }
                else
                {
                    text = "Normal accurate attack";
                }
                break;
            case "Spell 2":
                if (BattleHandler.playerid == 0)
                {
                    text = "Normal accurate attack";
                }
                else
                {
                    text = "Strong Damage attack with lower acc";
                }
                break;
            case "Spell 3":
                if (BattleHandler.playerid == 0)
                {
                    text = "Very damagey attack with lower accuaracy";
                }
                else
                {
                    text = "Super accurate attack with lower damage";
                }
                break;
            case "Spell 4":
                if (BattleHandler.playerid == 0)
                {
                    text = "Ignores armor";
                }
                else
                {
                    text = "Ignores armor";
                }
                break;

            default:
                text = "";
                break;
        }

        // playerid is read on every hover, so a character change alters the next description
        // shown.
        UI_Combat.SetInformation(text);
    }

    public void OnPointerExit(PointerEventData data)
    {
        Debug.Log("UnHovered "+this.name);
        UI_Combat.SetInformation("");
    }

}
