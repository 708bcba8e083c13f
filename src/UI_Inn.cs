/*
 * Runs the inn's actions. Each one checks the static coin balance and then deducts a fixed price:
 * 100 for a meal that heals 50, or 150 for a room.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Inn : MonoBehaviour
{
    [SerializeField]
    private Button purchase;
    [SerializeField]
    private Button rent;
    
    public void Purchase()
    {
        // Refused without the coins to pay.
        if (Player.coins < 100)
        {
            return;
        }
        Debug.Log("Purchased meal");

        Player.coins -= 100;
        Player.hp.Heal(50);
    }

    public void Rent()
    {
        // Exactly 150 passes and leaves 0.
        if (Player.coins < 150)
        {
            return;
        }
        Debug.Log("Rented a room");

        Player.coins -= 150;
    }


    public void Exit()
    {
        CameraMovement.ChangeStateCity();
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().CloseInn();
    }
}
