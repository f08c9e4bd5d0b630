/// <summary>
/// The screens of the game. HOME_OVERLAY is the in-game menu, where card input is off.
/// </summary>
public enum UIState {
    LOADING,
    HOME,
    HOME_OVERLAY,
    SHOW_AD_BEFORE_GAME_SCREEN,
    GAME,
    GAME_WIN,
    GAME_LOSE,
    GAME_TUTORIAL,
    GAME_WIN_TUTORIAL,
    CLASSIC_END_TUTORIAL
}
