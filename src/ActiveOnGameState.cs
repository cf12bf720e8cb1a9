/*
 * Shows its GameObject only while the game state passed in equals activeState, and hides it for
 * every other state.
 */
using UnityEngine;

public class ActiveOnGameState : MonoBehaviour
{
    [SerializeField] private GameState activeState;

    public void GameStateChanged(GameState newState)
    {
        if (activeState == newState)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
