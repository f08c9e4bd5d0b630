/*
 * Caches an integer ID for each animator trigger or flag, each computed once by
 * Animator.StringToHash from its own name. Code can then set triggers and compare state hashes
 * without hashing strings again. The scene's state-machine behaviours compare
 * stateInfo.shortNameHash against these fields, so a state must carry the same name as the field's
 * string to be recognised.
 */
using UnityEngine;

/// <summary>
/// Animator parameter IDs, each hashed from its own name.
/// </summary>
public static class AnimationHashID {
    /// <summary>
    /// The fields are static readonly, so each is set once when the class is first used. A name
    /// that differs by one letter gives a different hash, which then matches no state.
    /// </summary>
    public static readonly int ScoreTrigger = Animator.StringToHash ("ScoreTrigger");
    public static readonly int TriggerGameScreenPrompt = Animator.StringToHash ("TriggerGameScreenPrompt");
    public static readonly int TriggerGameSetting = Animator.StringToHash ("TriggerGameSetting");
    public static readonly int TriggerBestScore = Animator.StringToHash ("TriggerBestScore");
    public static readonly int TriggerExitSubMenu = Animator.StringToHash ("TriggerExitSubMenu");
    public static readonly int TriggerStrategyMode = Animator.StringToHash ("TriggerStrategyMode");
    public static readonly int TriggerClassicMode = Animator.StringToHash ("TriggerClassicMode");
    public static readonly int TriggerGameExit = Animator.StringToHash ("TriggerGameExit");
    public static readonly int TriggerGameRestart = Animator.StringToHash ("TriggerGameRestart");
    public static readonly int TriggerGameTutorial = Animator.StringToHash ("TriggerGameTutorial");
    public static readonly int DrawnCardSelected = Animator.StringToHash ("DrawnCardSelected");
    public static readonly int HasSaveData = Animator.StringToHash ("HasSaveData");
    public static readonly int TriggerScaleOut = Animator.StringToHash ("TriggerScaleOut");
    public static readonly int TriggerScaleIn = Animator.StringToHash ("TriggerScaleIn");
}
