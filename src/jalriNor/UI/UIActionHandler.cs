using UnityEngine;

namespace jalriNor.UI
{
    /// <summary>
    /// Receives the presses of every NGUIClick button; no screen of the game acts on them.
    /// </summary>
    public class UIActionHandler : MonoBehaviour
    {
        public void HandlePressed(GameObject button, bool pressed)
        {
        }
    }
}
