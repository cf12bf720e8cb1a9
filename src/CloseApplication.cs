/*
 * Quits the running player through Application.Quit, which does nothing inside the Unity editor.
 */
using UnityEngine;

public class CloseApplication : MonoBehaviour
{
    public void CloseApp()
    {
        Application.Quit();
    }
}
