/*
 * Brothel screen buttons: spending the night costs coins, and leaving returns the camera to the
 * city and closes the screen through the UI Manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Brothel : MonoBehaviour
{
    [SerializeField] private Button brothel;

    /// <summary>
    /// Takes 100 coins; refused without them.
    /// </summary>
    public void SpendTheNight()
    {
        if (Player.coins < 100)
        {
            return;
        }
        Debug.Log("Has spend the night"); 
        Player.coins-=100;
    }


    public void Exit()
    {
        CameraMovement.ChangeStateCity();
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().CloseBrothel();
    }
    
}
