/*
 * Shows a notice when AdController reports a rewarded video not ready, and closes it on OK,
 * blocking raycasts while shown. The animator starts disabled, so the first notice just enables it
 * and later notices fire the scale-in trigger; OK fires scale-out.
 */
using UnityEngine.UI;
using UnityEngine;
public class RewardedVideoNotReadyPanel : MonoBehaviour {
	public Animator animator;
	public CanvasGroup blockRaycast;
	public Button OkButton;
	          
    void OnEnable()
	{
        animator.enabled = false;
		blockRaycast.blocksRaycasts = false;
        OkButton.onClick.AddListener( OnClickOkButton );
		AdController.RewardedVideoNotReadyEvent += AdController_RewardedVideoNotReadyEvent;
    }

	void OnClickOkButton()
	{
		blockRaycast.blocksRaycasts = false;
		animator.SetTrigger( AnimationHashID.TriggerScaleOut );
	}

	void AdController_RewardedVideoNotReadyEvent()
	{
		blockRaycast.blocksRaycasts = true;
		if( !animator.enabled )
		{
			animator.enabled = true;
		}
		else
		{
        	animator.SetTrigger( AnimationHashID.TriggerScaleIn );
		}
	}


	void OnDisable()
	{
		AdController.RewardedVideoNotReadyEvent -= AdController_RewardedVideoNotReadyEvent;
		OkButton.onClick.RemoveListener( OnClickOkButton );
	}
}
