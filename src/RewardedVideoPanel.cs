/*
 * Offers a rewarded video when the player runs out of hints or undos. Each out-of event opens the
 * panel only if that counter is zero and records which video OK should play. OK closes the panel
 * and runs that callback, while cancel and remove-ads only close it.
 */
using UnityEngine.UI;
using UnityEngine;

public class RewardedVideoPanel : MonoBehaviour {
	public Animator animator;
	public Button okButton;
	public Button cancelButton;
	public Button removeAdsButton;
	public CanvasGroup blockRaycast;
	System.Action OkButtonCallBack;

	void OnEnable()
	{
		// The animator stays disabled until the first prompt, which enables it instead of firing
		// the scale-in trigger; later prompts use the trigger.
		animator.enabled = false;
		blockRaycast.blocksRaycasts = false;
		HintController.OnOutOfHintPress += ShowHintPrompt;
		UndoController.OnOutOfUndoPress += ShowUndoPrompt;
		okButton.onClick.AddListener( OnClickOkButton );
		cancelButton.onClick.AddListener( OnClickCancelButton );
		removeAdsButton.onClick.AddListener( OnClickCancelButton );
	}

	void OnDisable()
	{
		HintController.OnOutOfHintPress -= ShowHintPrompt;
		UndoController.OnOutOfUndoPress -= ShowUndoPrompt;
		okButton.onClick.RemoveListener( OnClickOkButton );
		cancelButton.onClick.RemoveListener( OnClickCancelButton );
		removeAdsButton.onClick.RemoveListener( OnClickCancelButton );
	}

	void OnClickOkButton()
	{
		blockRaycast.blocksRaycasts = false;
		animator.SetTrigger( AnimationHashID.TriggerScaleOut);
		if( OkButtonCallBack != null)
		{
			OkButtonCallBack();
		}
	}
	void OnClickCancelButton()
	{
		blockRaycast.blocksRaycasts = false;
        animator.SetTrigger ( AnimationHashID.TriggerScaleOut );
	}
	

	void ShowHintPrompt()
	{
		ShowPrompt( CardGameFramework.CardGamelogic.HintCount );
		OkButtonCallBack = ShowHintRewardVideo;
	}

	void ShowUndoPrompt()
	{
		ShowPrompt( CardGameFramework.CardGamelogic.UndoCount );
		OkButtonCallBack = ShowUndoRewardVideo;
	}

	void ShowPrompt( int count )
	{
		blockRaycast.blocksRaycasts = true;
		if( count == 0 )
		{
			if( !animator.enabled)
			{
				animator.enabled = true;
			}
			else
			{
        		animator.SetTrigger( AnimationHashID.TriggerScaleIn );
			}
		}	
	}

	/// <summary>
	/// Hints pass false to ShowVideoReward, and undos pass true below.
	/// </summary>
	void ShowHintRewardVideo()
	{
		AdController.ShowVideoReward(false);
	}

	void ShowUndoRewardVideo()
	{
		AdController.ShowVideoReward(true);
	}
}
