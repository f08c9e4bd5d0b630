/*
 * Shows the gameplay controller object that matches the UI state and the static game mode.
 * Entering GAME activates the controller for the current mode, and going to HOME resets and hides
 * it. GAME_TUTORIAL hides the current controller and switches to the tutorial one. Before a
 * controller is hidden, its CardGamelogic is told to start a new game, so it begins fresh the next
 * time it is shown.
 */
using CardGameFramework;
using UnityEngine;

public class GameModeManager : MonoBehaviour
{
    public enum GameMode { Strategy, Classic, Tutorial }
    public GameObject StrategyGameplayController;
    public GameObject ClassicGameplayController;
    public GameObject TutorialGameplayController;
    /// <summary>
    /// Static, so it starts as Strategy, the first enum value, and is shared by every instance.
    /// </summary>
    public static GameMode currentGameMode;

    private GameObject currentController = null;

    // Start is called before the first frame update
    void Start()
    {
        // Subscribed in Start and removed only in OnDestroy, so state changes are still handled
        // while this component is disabled.
        UIManager.OnChangeUIStateEvent += DetermineGameMode;
    }

    void OnDestroy()
    {
        UIManager.OnChangeUIStateEvent -= DetermineGameMode;
    }

    void DetermineGameMode(UIState _state)
    {
        if (_state == UIState.GAME)
        {
           
            if(currentGameMode == GameMode.Tutorial)
            {
                currentController.GetComponent<CardGamelogic>().NewGame();
                currentController.SetActive(false);
                // Entering GAME from the tutorial always moves on to Classic mode.
                currentGameMode = GameMode.Classic;
                currentController = ClassicGameplayController;
                currentController.SetActive(true);

            }
            else if (currentGameMode == GameMode.Classic)
            {
                currentController = ClassicGameplayController;
                currentController.SetActive(true);
            }

           else  if (currentGameMode == GameMode.Strategy)
            {

                currentController = StrategyGameplayController;

                currentController.SetActive(true);
            }
        }

        else if (_state == UIState.HOME)
        {

            // The controller reference is kept after hiding, so the next GAME state picks a
            // controller again by mode.
            if (currentController != null)
            {
                currentController.GetComponent<CardGamelogic>().NewGame();
                currentController.SetActive(false);
            }
        }
        else if (_state == UIState.GAME_TUTORIAL)
        {

            if (currentController != null)
            {
                currentController.GetComponent<CardGamelogic>().NewGame();
                currentController.SetActive(false);
            }
            currentGameMode = GameMode.Tutorial;
            currentController = TutorialGameplayController;
            currentController.SetActive(true);

        }
    }

    

}
