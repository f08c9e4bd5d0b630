/*
 * Drives the hint buttons and hint counters. On enable it decides whether hints are unlimited,
 * fills the count labels and wires button clicks and game events. A click checks that the cards
 * are dealt and not moving, plays a sound, runs the hint coroutine and raises OnHintButtonPress.
 * The coroutine either spends one hint on the game logic's own hint sequence or, with none left,
 * raises OnOutOfHintPress or plays an offline prompt.
 */
using CardGameFramework;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
public class HintController : MonoBehaviour
{
    public Button[] HintButtons;
    public GameObject DisabledHintButton;
    [HideInInspector]
    public CardGamelogic gamelogic;
    public TextMeshProUGUI[] hintCountText;
	public Animator animation;
	public bool unlimitHint;
	public static OutOfMovePanelBehaviour outOfMovePanel;
	public static event System.Action OnHintButtonPress;
	public static event System.Action OnOutOfHintPress;
	#region Private Methods
	/// <summary>
	/// Shows the DisabledHintButton object; DisableHintButton hides it.
	/// </summary>
	public void EnableHintButton()
	{
		DisabledHintButton.SetActive(true);
	}

	public void DisableHintButton()
	{
        DisabledHintButton.SetActive(false);
	}

    void OnEnable()
    {
		// With ads off, hints become unlimited and each counter's parent object is hidden; the
		// flag is copied to CardGamelogic.UnLimitHint in every case.
		if( !AdController.ShowAd )
		{
			unlimitHint = true;

			for( int i = 0; i < hintCountText.Length; i++ )
			{
				hintCountText[ i ].transform.parent.gameObject.SetActive( false );
			}
		}

		CardGamelogic.UnLimitHint = unlimitHint;

		// A saved game restores its remaining hint count; otherwise the labels show the starting
		// HINT_COUNT.
		if( PlayerStateController.HasSavedData )
		{
			for( int i = 0; i < hintCountText.Length; i++ )
				hintCountText[ i ].text = PlayerStateController.m_CardGameData.HintCount.ToString();
		}
		else
		{
        	for( int i = 0; i < hintCountText.Length; i++ )
            	hintCountText[ i ].text = CardGamelogic.HINT_COUNT.ToString();
		}
        for( int i = 0; i < HintButtons.Length; i++ )
            HintButtons[ i ].onClick.AddListener( ShowHint );

        CardGamelogic.IncreasementHintCounterEvent += CardGamelogic_IncreasementHintCounterEvent;
		IAPController.OnFinishPurchasedRemoveAd += IAPController_OnFinishPurchasedRemoveAd;
    }

	void OnDisable()
	{
		CardGamelogic.IncreasementHintCounterEvent -= CardGamelogic_IncreasementHintCounterEvent;
         IAPController.OnFinishPurchasedRemoveAd -= IAPController_OnFinishPurchasedRemoveAd;
        for( int i = 0; i < HintButtons.Length; i++ )
            HintButtons[ i ].onClick.RemoveListener( ShowHint );

	}

	/// <summary>
	/// Has the same effect as enabling with ads off, applied at once when ad removal is bought.
	/// </summary>
	void IAPController_OnFinishPurchasedRemoveAd()
	{
		unlimitHint = true;
		CardGamelogic.UnLimitHint = unlimitHint;
		for( int i = 0; i < hintCountText.Length; i++ )
		{
			hintCountText[ i ].transform.parent.gameObject.SetActive( false );
		}
	}

	void CardGamelogic_IncreasementHintCounterEvent( int count)
	{
		// A refill to the full HINT_COUNT is animated by counting up; any other count is written
		// straight to the labels.
		if( count == CardGamelogic.HINT_COUNT )
		{
			StartCoroutine( IncreaseHintAnimation(count));	
		}
		else
		{
			for( int i = 0; i < hintCountText.Length; i++ )
            	hintCountText[ i ].text = count.ToString();			
		}
	}

	/// <summary>
	/// Callback on HintButton On Press, Plays the HintSequence
	/// </summary>
	void ShowHint()
    {
		// Looked up on demand because the field is hidden in the inspector and may be unset, or
		// hold a controller that the game mode has switched off since.
		if( gamelogic == null || !gamelogic.gameObject.activeInHierarchy )
		{
			gamelogic = FindObjectOfType<CardGamelogic>();
		}
	
		if (gamelogic == null)
			return;

        if( !gamelogic.isFinishDealCard ) // Check if the cards have been dealt
            return;
		
        if( gamelogic.isCardMoving ) // Check if the card is playing animation or not
        { 
			SoundController.Instance.PlaySound(SoundController.Instance.outOfMoveButtonPressSound);
		    return;
		}
		
        if( CardGamelogic.HintCount > 0 )
        {
			SoundController.Instance.PlaySound(SoundController.Instance.hintSound);
        }
		else
		{
			SoundController.Instance.PlaySound(SoundController.Instance.outOfMoveButtonPressSound);
		}

		// OnHintButtonPress is raised even when no hints remain, so GameServicesManager's press
		// count includes out-of-hint presses.
		StartCoroutine( ShowHintSequence() );
		if( OnHintButtonPress != null )
		{
			OnHintButtonPress();
		}
	}

	/// <summary>
	/// Counts the labels up from 1 to hintCount, one step every 0.1 s: a target of 3 shows 1, 2, 3
	/// over about 0.3 s.
	/// </summary>
	IEnumerator IncreaseHintAnimation(int hintCount)
	{
        int currentHint = 0;
		while( currentHint < hintCount )
		{
			currentHint ++;
			for( int i = 0; i < hintCountText.Length; i++ )
            	hintCountText[ i ].text = currentHint.ToString();
			yield return new WaitForSeconds(0.1f);
		}
	}
    
    IEnumerator ShowHintSequence()
    {
        // The buttons stay non-interactable until the sequence ends, so a second press cannot
        // start an overlapping sequence.
        for( int i = 0; i < HintButtons.Length; i++ )
            HintButtons[ i ].interactable = false;
		
        if( this.gamelogic == null )
            this.gamelogic = FindObjectOfType< CardGamelogic >();

		if (CardGamelogic.HintCount == 0)
		{
			// When online, the out-of-hint event lets RewardedVideoPanel offer a video; when
			// offline, the animator shows the game-screen prompt instead.
			if(AdController.hasInternet)
			{
				Utilities.DebugLog("has internet");
				if( OnOutOfHintPress != null)
				{
					OnOutOfHintPress();
				}

			}
			else
			{
				Utilities.DebugLog("doesn't have internet");
				animation.SetTrigger( AnimationHashID.TriggerGameScreenPrompt );
			}
			
            for (int i = 0; i < HintButtons.Length; i++)
                HintButtons[i].interactable = true;
            yield break;			
		}

        CardGamelogic.HintCount--;


		// The top drawn card is appended to CardsOnTable while the logic searches for hints, so it
		// counts as a candidate. Afterwards it is removed by taking the last table card, which
		// assumes the sequence left the end of the list unchanged.
		bool addDrawnCard = false;
		if( gamelogic.DrawnCards.Count > 0 )
		{
			addDrawnCard = true;
			this.gamelogic.CardsOnTable.Add( this.gamelogic.DrawnCards.Last() );
		}
        yield return StartCoroutine( this.gamelogic.ShowHintSequence() );
		if( addDrawnCard )
		{
			this.gamelogic.CardsOnTable.Remove( this.gamelogic.CardsOnTable.Last() );			
		}

        for (int i = 0; i < HintButtons.Length; i++)
            HintButtons[i].interactable = true;
    }
    #endregion
}
