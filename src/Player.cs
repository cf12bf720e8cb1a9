/*
 * Keys 1 to 4 choose the active tentacle, and releasing the left mouse button fires it.
 * ToggleTentacles gives every tentacle its index and tells each one whether it is selected.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private Tentacle[] tentacles;

    private int activeTentacle;

    // Start is called before the first frame update
    void Start()
    {
        activeTentacle = 0;
        ToggleTentacles();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // A disabled tentacle is firing or cooling down. Returning here also skips the rest of
            // this frame's input, firing included.
            if (!tentacles[0].enabled)
            {
                return;
            }

            activeTentacle = 0;
            ToggleTentacles();
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (!tentacles[1].enabled)
            {
                return;
            }

            activeTentacle = 1;
            ToggleTentacles();
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (!tentacles[2].enabled)
            {
                return;
            }

            activeTentacle = 2;
            ToggleTentacles();
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            if (!tentacles[3].enabled)
            {
                return;
            }

            activeTentacle = 3;
            ToggleTentacles();
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Fire itself ignores the call when that tentacle is disabled.
            tentacles[activeTentacle].Fire();
        }
    }

    private void ToggleTentacles()
    {
        for (int i = 0; i < tentacles.Length; i++)
        {
            // Index is assigned here, so IsTentacleSelected depends on Start having already run.
            tentacles[i].Index = i;
            tentacles[i].Select(i == activeTentacle);
        }
    }

    public bool IsTentacleSelected(Tentacle t)
    {
        return activeTentacle == t.Index;
    }
}
