/*
 * Offers two missions. Each accept sets the game manager's mission state, switches the camera to
 * the map, spawns, moves the player to the origin and hides the panel.
 */
using UnityEngine;
using CodeMonkey.Utils;
using UnityEngine.UI;

public class UI_Mission: MonoBehaviour
{
    public void acceptleft()
    {
        // The state is assigned before Spawn is called.
        GameManager.state = GameManager.State.type1;
        CameraMovement.ChangeStateMap();
        GameManager.instance.Spawn();
        GameObject.Find("Player").GetComponent<Player>().transform.position = Vector3.zero;
        gameObject.SetActive(false);
    }

    public void acceptright()
    {
        GameManager.state = GameManager.State.type2;
        CameraMovement.ChangeStateMap();
        GameManager.instance.Spawn();
        GameObject.Find("Player").GetComponent<Player>().transform.position = Vector3.zero;
        gameObject.SetActive(false);

    }

    public void Exit()
    {

        gameObject.SetActive(false);

    }

}
