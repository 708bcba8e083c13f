/*
 * Turns a click on a town building into entering it: only while CameraMovement reports the city
 * state, the object's name picks the camera state to switch to and the UI_Manager panel to open.
 */
using UnityEngine;

/// <summary>
/// A place in the town; clicked in the town view, it enters the place that its GameObject's name names.
/// </summary>
public class Building : MonoBehaviour
{
    void OnMouseDown()
    {
        if (!CameraMovement.VerifyCityState())
        {
            return;
        }

        UI_Manager ui_manager = GameObject.Find("UI Manager").GetComponent<UI_Manager>();
        switch (gameObject.name)
        {
            case "Inn":
                CameraMovement.ChangeStateInn();
                ui_manager.OpenInn();
                break;
            case "Brothel":
                CameraMovement.ChangeStateBrothel();
                ui_manager.OpenBrothel();
                break;
            case "Guild":
                CameraMovement.ChangeStateGuild();
                ui_manager.OpenGuild();
                break;
            case "Market":
                CameraMovement.ChangeStateMarket();
                ui_manager.OpenMarket();
                break;
            // Gambling starts Dice rather than opening a panel, Mission opens its panel but keeps
            // the camera state, and any other name does nothing.
            case "Gambling":
                CameraMovement.ChangeStateGambling();
                Dice.StartedPlaying();
                break;
            case "Mission":
                ui_manager.OpenMission();
                break;
        }
    }
}
