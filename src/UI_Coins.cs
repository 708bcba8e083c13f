/*
 * Copies the shared coin balance into the text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Coins : MonoBehaviour
{
    [SerializeField] private Text text;

    void Update()
    {
        text.text = Player.coins.ToString();
    }
}
