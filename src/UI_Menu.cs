/*
 * Handles the main menu. New game and load go through the persistence manager, set the camera
 * state and hide the menu, while Options opens its panel on top of the menu.
 */
using UnityEngine;

public class UI_Menu : MonoBehaviour
{
    [SerializeField]
    private DataPersistenceManager dataPersistenceManager;
    
    public void NewGame()
    {
        dataPersistenceManager.NewGame();
        CameraMovement.ChangeStateMap();
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().OpenInstructions();
        gameObject.SetActive(false);
    }

    public void OnLoadGame()
    {
        dataPersistenceManager.LoadGame();
        CameraMovement.ChangeStateCity();
        gameObject.SetActive(false);
    }

    public void Options()
    {
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().OpenOptions();
    }

    public void Quit()
    {
        Application.Quit();
    }
}
