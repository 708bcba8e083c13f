/*
 * Pause menu buttons: Resume hides the whole menu, Instructions shows the instructions image with
 * its back button, Back hides both again, and Quit closes the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Escape : MonoBehaviour
{
    [SerializeField] private Button resume;
    [SerializeField] private Button quit;
    [SerializeField] private Button instructions;
    [SerializeField] private Button back;
    [SerializeField] private Image image;

    public void Resume()
    {
        gameObject.SetActive(false);
    }

    public void Back()
    {
        image.gameObject.SetActive(false);
        back.gameObject.SetActive(false);
    }

    public void Instructions()
    {
        image.gameObject.SetActive(true);
        back.gameObject.SetActive(true);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
