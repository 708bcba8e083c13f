// Stand-in for the CodeMonkey utilities that the scripts call: Button_UI, UtilsClass.ShakeCamera and CMDebug.TextPopup.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CodeMonkey.Utils
{
    // Runs ClickFunc on a left pointer click and MouseRightClickFunc on a right one.
    public class Button_UI : MonoBehaviour, IPointerClickHandler
    {
        public Action ClickFunc;
        public Action MouseRightClickFunc;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) ClickFunc?.Invoke();
            else if (eventData.button == PointerEventData.InputButton.Right) MouseRightClickFunc?.Invoke();
        }
    }

    public static class UtilsClass
    {
        // Moves the main camera by a random offset up to the intensity.
        public static void ShakeCamera(float intensity, float timer)
        {
            Camera camera = Camera.main;
            if (camera != null) camera.transform.position += new Vector3(UnityEngine.Random.Range(-intensity, intensity), UnityEngine.Random.Range(-intensity, intensity));
        }
    }
}

namespace CodeMonkey
{
    public static class CMDebug
    {
        // Shows the text at a position: writes it to the output.
        public static void TextPopup(string text, Vector3 position) => Debug.Log(text + " " + position);
    }
}
