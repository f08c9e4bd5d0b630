/*
 * Clicking plays a sound, then opens the native leaderboard whose ID is built from the chosen
 * type, the Mode field and a sub-mode taken from the draw-cards option.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class OnClickShowLeaderboardUI : MonoBehaviour, IPointerClickHandler
{
    public AudioClip soundOnClick;
    public GameServicesManager.LeaderboardType leaderboardType;
    public int Mode;
    public void OnPointerClick(PointerEventData eventData)
    {
        SoundController.Instance.PlaySound(soundOnClick);
        
        // DrawCardsOption 1 gives sub-mode 1, and any other value gives 2; with Mode 1 and the
        // default option 0, a lowest-moves button opens "LOWEST_MOVE_BOARD_MODE_1_2".
        int subMode = GameServicesManager.DrawCardsOption == 1 ? 1 : 2;

        if (leaderboardType == GameServicesManager.LeaderboardType.HIGHEST_SCORE)
        {
            GameServicesManager.ShowLeaderBoard(GameServicesManager.HIGHEST_SCORE_BOARD(Mode, subMode));
        }
        else if (leaderboardType == GameServicesManager.LeaderboardType.LOWEST_MOVES)
        {
            GameServicesManager.ShowLeaderBoard(GameServicesManager.LOWEST_MOVE_BOARD(Mode, subMode));
        }
        else if (leaderboardType == GameServicesManager.LeaderboardType.SHORTEST_TIME)
        {
            GameServicesManager.ShowLeaderBoard(GameServicesManager.SHORTEST_TIME_BOARD(Mode, subMode));
        }
        else
        {
            Debug.LogError("Invalid leaderboard type, something wrong");
        }
    }
}
