/*
 * Return hides the instructions panel by deactivating its own game object.
 */
using UnityEngine;

public class UI_Instructions : MonoBehaviour
{
    public void Return()
    {
        gameObject.SetActive(false);
    }
}
