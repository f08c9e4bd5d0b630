/*
 * Gives a pyramid card its look and its pairing rule. Active and blocked states swap the back and
 * face materials and toggle Interactable. When animated, they also ease the scale over half a
 * second toward initScale or 95 percent of it. Selection turns on a glow object, which StartBlink
 * makes flash until StopBlink or UnSelected. Undo is handed back to the card logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CardGameFramework;

public class PyramidCardBehaviour : CardBehaviour {

    int blockIndex;

    public bool fromDeck = false;
    private int m_index;
    public Vector3 originalPosition;
    public Vector3 originalScale;
    private Quaternion originalRotation;
    public GameObject GlowObject;

    public Material activeFaceMat;
    public Material inactiveFaceMat;
    public Material inactiveMat;
    public Material activeMat;
    public RectTransform scoreBoard;

    private Renderer backRenderer;
    private Renderer faceRenderer;

    public static Text floatingPoints;


    private void OnEnable()
    {
        originalPosition = Vector3.zero;
        // Relies on child 0 holding the back renderer and child 1 holding the face renderer.
        backRenderer = transform.GetChild(0).GetComponent<Renderer>();
        faceRenderer = transform.GetChild(1).GetComponent<Renderer>();
    }

    public override void Unblock()
    {
        StartCoroutine(EnableActiveCard());
    }

    public override void SetCardActive(bool scaleUp = true)
    {
        if(scaleUp)
        {
            Interactable = true;
            StartCoroutine(EnableActiveCard());

        } else
        {
            // Without scaling, only the materials change; Interactable and the scale stay as they
            // are.
            backRenderer.material = activeMat;
            faceRenderer.material = activeFaceMat;
        }
   }

    public override void SetCardInActive(bool scaleDown = true)
    {
        
        if (scaleDown)
        {
            Interactable = false;
            StartCoroutine(DisableInactiveCards());

        } else
        {
            backRenderer.material = inactiveMat;
            faceRenderer.material = inactiveFaceMat;
        }
    }

    public override void Block()
    {

        // Only the first blocker dims and shrinks the card; further blockers just raise the count.
        if(numberOfBlockerCards == 0)
        {
            StartCoroutine(DisableInactiveCards());
        }

        numberOfBlockerCards++;
        
    }

    private IEnumerator DisableInactiveCards()
    {

        
            backRenderer.material = inactiveMat;
            faceRenderer.material = inactiveFaceMat;
        
    
        Interactable = false;
 
        Vector3 inactiveScale = initScale * 0.95f;
        Vector3 startScale = this.transform.localScale;
        float t = 0.0f;
        // t grows by deltaTime / 0.5, so it reaches 1 after about half a second. SmoothStep clamps
        // t, so the last pass, with t just above 1, lands exactly on the target scale.
        while (t <= 1.0f)
        {
            t += Time.deltaTime / 0.5f;
            float ratio = Mathf.SmoothStep(0.0f,1.0f, t); 
            this.transform.localScale = Vector3.Lerp(startScale, inactiveScale, ratio);
            yield return null;
        }
       
    }

    private IEnumerator EnableActiveCard()
    {
        backRenderer.material = activeMat;
        faceRenderer.material = activeFaceMat;
        Interactable = true;

        
        Vector3 activeScale = initScale;
        Vector3 startScale = this.transform.localScale;
        float t = 0.0f;
        while (t <= 1.0f)
        {
            t += Time.deltaTime / 0.5f;
            float ratio = Mathf.SmoothStep(0.0f, 1.0f, t);
            this.transform.localScale = Vector3.Lerp(startScale, activeScale, ratio);
            yield return null;
        }
       
    }

    public override bool IsValidMove(Card moveToCard)
    {
        // Two cards pair when their values add up to 13: 6 and 7 match, while 6 and 6 give 12 and
        // do not.
        return GetCard().GetCardIntValue() + moveToCard.GetCardIntValue() == 13;
    }

    public override void Undo(List<ValidMoveInfo> info)
    {
        gameLogic.UndoValidMove(this, info);
    }

    public override void Selected()
    {
        base.Selected();
        GlowObject.SetActive(true);
    }
    bool blink = false;

    IEnumerator Blink()
    {
        blink = true;
        yield return new WaitForSeconds(0.5f);
        // After a 0.5 second pause, the glow flips every 0.25 seconds; StopBlink ends the loop at
        // its next check and leaves the glow on.
        while(blink)
        {
            GlowObject.SetActive(!GlowObject.activeSelf);
            yield return new WaitForSeconds(0.25f);
        }
        
    }

    public void StartBlink()
    {
        StartCoroutine(Blink());
    }

    public void StopBlink()
    {
        blink = false;
        GlowObject.SetActive(true);
    }

    public override void UnSelected()
    {
        base.UnSelected();
        StopBlink();
        // StopBlink leaves the glow shown, so it is switched off afterwards.
        GlowObject.SetActive(false);
    }

  
}
