using System.Collections.Generic;

namespace CardGameFramework
{
    /// <summary>
    /// One move of the player (a pair, a king, a draw or a recycle): a ValidMoveInfo for each card
    /// it moved, in the order they moved, and the score and move count from before it.
    /// </summary>
    public class CardMove
    {
        public List<ValidMoveInfo> MovedCards = new List<ValidMoveInfo>();
        public int PlayerScore;
        public int PlayerMoves;

        public CardMove()
        {
            PlayerScore = StatTrackingManager.PlayerScore;
            PlayerMoves = StatTrackingManager.PlayerMoves;
        }
    }
}
