/*
 * Drives one card's on-screen behaviour in a card game. It turns touch presses, drags and taps
 * into calls on the shared CardGamelogic, and it animates flips and moves with coroutines.
 * OnMouseDown records the press, and OnMouseDrag starts a drag once the finger moves far enough or
 * the press lasts past half a second; OnMouseUp then ends the drag. A tap goes instead through
 * OnMouseUpAsButton to OnTapCard. Cards link into stacks through parentCard and childCard, and
 * CardSlot and Interactable spread down that chain. A card whose blocker count is above zero fails
 * CanMove, and many virtual members return defaults here for subclasses to override.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


namespace CardGameFramework
{

    public class CardBehaviour : MonoBehaviour
    {
        public Vector3 positionOnPile;
        /// <summary>
        /// These events are static, so a subscriber hears them for every card. OnDragEvent is
        /// raised on each drag frame and OnMoveToPile from MoveToPile.
        /// </summary>
        public static event Action<CardBehaviour> OnValidMove;
        public static event Action<CardBehaviour> OnInValidMove;
        public static event Action<GameObject> OnDragEvent;
        public static event Action<CardBehaviour> OnEndDragEvent;
        public static event Action<CardBehaviour, bool> OnCardMoving;
        public static event Action OnMoveToPile;
        [HideInInspector]
        public List<CardBehaviour> BlockedCards = new List<CardBehaviour>();
        [HideInInspector]
        public int m_cardslot = -1;
        [HideInInspector]
        public List<ValidMoveInfo> validMoveInfo = new List<ValidMoveInfo>();
        public bool isDebugMode;
        protected Card m_card;
        [HideInInspector]
        public CardGamelogic gameLogic;
        [HideInInspector]
        public List<CardBehaviour> myCardList;

        public CardBehaviour m_parentCard;
        public CardBehaviour childCard;
        public int blockerCardsCount;//number of cards blocking this card
        public bool isInTransition;
        private int TapCardTrigger;
        private int DragCardTrigger;
        private Animator animator;

        public int indexOnTableCards; // for debug purpose
        /// <summary>
        /// Holds the world position captured when a drag begins, and is null otherwise. Its z is
        /// used to lift the card while dragging and to restore depth when it is moved back.
        /// </summary>
        private Vector3? initPosition;
        private bool m_drag;
        /// <summary>
        /// Holds the screen position of the last touch sample, and is null when there is no press.
        /// OnMouseDown sets it, each drag frame moves it forward, and OnMouseUp and
        /// OnMouseUpAsButton clear it. OnMouseDrag does nothing while it is null.
        /// </summary>
        private Vector2? mouseEnterPos;

        public float halfWidth;
        public float halfHeight;

        /// <summary>
        /// Gains one entry, the position where the drag began, each time a drag starts.
        /// </summary>
        public List<Vector3> positionHistory = new List<Vector3>();
        public Vector3 initScale;

        /// <summary>
        /// Shared by all cards: Start sets it only when it is still 0, and each OnMouseDown
        /// overwrites it.
        /// </summary>
        private static float initScaleMag = 0;
        /// <summary>
        /// Set on each press to 1.2 times the current scale; it caps the speed-based stretch while
        /// dragging.
        /// </summary>
        private Vector3 maxScale;
        public bool isDealt = false;

        public CardBehaviour parentCard
        {
            get
            {
                return m_parentCard;
            }
            // Changing the parent clears the old parent's childCard link so the old parent no
            // longer points here. The new parent's childCard is not set by this setter; callers
            // link it themselves.
            set
            {
                if (value != m_parentCard)
                {
                    if (m_parentCard != null)
                    {
                        m_parentCard.childCard = null;
                    }
                }
                m_parentCard = value;
            }
        }
        /// <summary>
        /// The number of cards covering this card, never below 0. A card covered by two stays
        /// blocked until both have gone: two AddBlockedCard calls need two RemoveBlockedCard calls.
        /// </summary>
        public int numberOfBlockerCards
        {
            get
            {
                return blockerCardsCount;
            }

            set
            {
                blockerCardsCount = value;
                if (blockerCardsCount < 0)
                {
                    blockerCardsCount = 0;
                }

            }
        }
        public int CardSlot
        {
            get
            {
                return m_cardslot;
            }
            // Assigning a slot goes down the whole child chain, and each card below gets the slot
            // above it plus NUM_CARD_COLUMNS. With N columns, slot s gives the child s+N and the
            // grandchild s+2N.
            set
            {
                m_cardslot = value;
                // update slot for chidren card
                if (childCard != null)
                {
                    childCard.CardSlot = value + Constants.NUM_CARD_COLUMNS;
                }
            }
        }


        public void AssignCard(Card assignedCard, CardGamelogic logic, List<CardBehaviour> mylist)
        {
            gameLogic = logic;
            m_card = assignedCard;
            myCardList = mylist;
        }



        public void AddCardToList(List<CardBehaviour> list)
        {
            // Records the list as this card's owner before adding, so GetCurrentIndexInMyCardList
            // and RemoveCardFromList can find it.
            myCardList = list;
            list.Add(this);
        }

        public void RemoveCardFromList(List<CardBehaviour> list)
        {
            // Refuses, with only a log, to remove the card from a list it does not belong to, so a
            // stale list reference leaves both lists unchanged.
            if (myCardList != list)
            {
                Utilities.DebugLogError("card has wrong list");
                return;
            }
            myCardList = list;
            list.Remove(this);
        }

        /// <summary>
        /// Checks the blocker count before asking the game logic, so a covered card is refused
        /// without consulting the rules.
        /// </summary>
        public virtual bool CanMove()
        {
            // can't move if some children are blocking it
            if (numberOfBlockerCards > 0)
                return false;
            return gameLogic.IsCardCanMove(this);
        }

        public virtual bool IsValidMove(Card moveToCard)
        {
            return true;
        }

        // return a position on table game to move card to, return null if none is found
        public virtual Vector3? FindValidPositionToMove()
        {
            return null;
        }

        public virtual Card GetCard()
        {
            return m_card;
        }

        public virtual void Selected()
        {

        }

        public virtual void UnSelected()
        {

        }

        public virtual Vector3 GetSlotPosition(int slot)
        {
            return Vector3.zero;
        }

        public virtual void OnFinishDealCard(List<CardBehaviour> _list)
        {
        }


        // return true if its valid move, this function has to be called before OnSelectCard
        protected virtual bool OnEndDrag(CardBehaviour collideCard)
        {
            return true;
        }

        protected virtual bool OnTap()
        {

            return true;
        }

        public virtual void SetCardInActive(bool scaleDown = true)
        {

        }

        public virtual void SetCardActive(bool scaleUp = true)
        {


        }

        /// <summary>
        /// Releases every card this one covers, going from the last to the first, before raising
        /// OnMoveToPile. Each released card whose blocker count reaches zero gets Unblock.
        /// </summary>
        public virtual void MoveToPile(float moveDuration)
        {
            if (BlockedCards != null && BlockedCards.Count > 0)
            {
                int count = BlockedCards.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    RemoveBlockedCard(BlockedCards[i]);
                }
            }
            if (OnMoveToPile != null)
            {
                OnMoveToPile();
            }
        }
        public virtual void MoveToCard(CardBehaviour cardPosition, float moveDuration)
        {
        }

        public bool Interactable
        {
            get
            {
                return m_interactable;
            }
            // Setting it to true also re-enables the collider, which a move coroutine may have
            // turned off. Setting it to false leaves the collider as it is, and the mouse handlers
            // check this flag instead.
            set
            {
                m_interactable = value;
                if (value)
                {
                    GetComponent<Collider>().enabled = m_interactable;
                }
            }
        }

        public bool m_interactable = true;
        private float startTimeMouseEnter = -1;
        private Vector3 previousMousePos = Vector3.zero;

        bool IsDrag
        {
            get
            {
                return m_drag;
            }
            // Acts only when the value changes, so the start-of-drag effects (sound,
            // OnBeginDragCard, Selected, position record, hidden cursor) run once per drag. Ending
            // the drag keeps initPosition if the card is already in transition, so a return
            // animation can still read its original z.
            set
            {
                if (value == m_drag)
                    return;
                m_drag = value;
                if (m_drag)
                {
                    SoundController.Instance.PlaySound(SoundController.Instance.tapCardSound, 0.4f);
                    gameLogic.OnBeginDragCard(this);
                    Selected();
                    positionHistory.Add(transform.position);
                    initPosition = transform.position;
                    Cursor.visible = false;
                }

                else
                {
                    Cursor.visible = true;
                    UnSelected();
                    if (!isInTransition)
                    {
                        initPosition = null;
                    }
                }
            }
        }


        /// <summary>
        /// Unity calls this when a press is released over the same collider, which makes it the tap
        /// path. The checks run in order: home overlay, dealing not finished, motion disabled, card
        /// not interactable (plays the blocked-card sound), and then in transition or mid-drag. A
        /// tap during a drag is accepted only in debug mode.
        /// </summary>
        void OnMouseUpAsButton()
        {
            if (UIManager.Instance.currentState == UIState.HOME_OVERLAY)
            {
                return;
            }
            if (!gameLogic.isFinishDealCard)
            {
                return;
            }
            if (gameLogic.disableCardMotion)
            {
                return;
            }
            if (!Interactable)
            {
                SoundController.Instance.PlaySound(SoundController.Instance.tapBlockCardSound, 0.4f);
                return;
            }
            if (isInTransition || (IsDrag && !isDebugMode))
            {
                return;
            }

            mouseEnterPos = null;
            gameLogic.OnTapCard(this);
        }

        public void OnMouseUp()
        {

            if (gameLogic.disableCardMotion)
                return;
            // Does nothing unless a drag is under way, so a plain tap is handled only by
            // OnMouseUpAsButton.
            if (!Interactable || isInTransition || !IsDrag)
                return;

            mouseEnterPos = null;

            transform.localScale = initScale;

            startTimeMouseEnter = -1;
            previousMousePos = Vector3.zero;
            gameLogic.isCardMoving = false;
            // OnEndDragCard runs while IsDrag is still true and initPosition still holds the
            // pre-drag position. Clearing the drag afterwards keeps initPosition only if the card
            // went into transition meanwhile.
            gameLogic.OnEndDragCard(this);
            IsDrag = false;

        }



        void OnMouseDown()
        {
            if (UIManager.Instance.currentState == UIState.HOME_OVERLAY)
            {
                return;
            }
            if (gameLogic.disableCardMotion)
            {
                return;
            }

            if (!Interactable || gameLogic.isCardMoving)
            {
                return;
            }
            // Only a press on a movable card records mouseEnterPos. Without it, OnMouseDrag
            // returns at once, so blocked cards can never be dragged.
            if (isInTransition || !CanMove())
            {
                return;
            }

            initScale = transform.localScale;
            maxScale = transform.localScale * 1.2f;
            initScaleMag = initScale.magnitude;
            mouseEnterPos = GetTouchInput();
            startTimeMouseEnter = Time.time;
        }


        /// <summary>
        /// Picks how far the touch must travel before a drag begins. The distance depends on
        /// whether the motion is mostly vertical (ties count as vertical) and on whether the screen
        /// is LandscapeLeft. At a pixel width of 1080, a non-LandscapeLeft screen needs about 51.4
        /// px vertically (1080/21) or 32.7 px horizontally (1080/33). Requires mouseEnterPos to
        /// have a value.
        /// </summary>
        private float GetMaxDragDistance(Vector2 inputPos)
        {
            var mousePos = mouseEnterPos.Value;
            if (Mathf.Abs(inputPos.x - mousePos.x) <= Mathf.Abs(inputPos.y - mousePos.y))
            {
                if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft)
                {
                    return Camera.main.pixelWidth / 33f;
                }
                else
                {
                    return Camera.main.pixelWidth / 21f;
                }
            }
            else
            {
                if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft)
                {
                    return Camera.main.pixelWidth / 66f;
                }
                else
                {
                    return Camera.main.pixelWidth / 33f;
                }
            }
        }

        public void OnMouseDrag()
        {
            if (!gameLogic.isFinishDealCard)
            {
                return;
            }
            if (gameLogic.disableCardMotion)
            {
                return;
            }
            if (!Interactable)
            {
                return;
            }
            if (isInTransition || mouseEnterPos == null)
            {
                return;
            }
            var inputPos = GetTouchInput();
            var maxDragDistance = GetMaxDragDistance(inputPos);
            // Once a press has lasted over 0.5 s, the drag starts even without movement, and the
            // timer restarts. Otherwise a drag that has not started yet waits until the touch has
            // moved at least maxDragDistance from the press point.
            if (!IsDrag && startTimeMouseEnter != -1f && Time.time - startTimeMouseEnter > 0.5f)
            {
                startTimeMouseEnter = Time.time;
            }
            else if (!IsDrag)
            {
                if (Vector3.Distance(inputPos, mouseEnterPos.Value) < maxDragDistance)
                {
                    return;
                }
            }
            gameLogic.isCardMoving = true;
            // Setting IsDrag here fills initPosition, which the first-frame branch below reads for
            // its z.
            IsDrag = true;
            // This screen-space step since the last frame drives the stretch effect. mouseEnterPos
            // then moves forward so that the next frame measures only new motion.
            Vector2 deltaPos = inputPos - mouseEnterPos.Value;
            mouseEnterPos = inputPos;

            Vector3 posScreenToWorld = Camera.main.ScreenToWorldPoint(new Vector3(inputPos.x, inputPos.y, Camera.main.farClipPlane));

            Vector3 movePos;
            // Vector3.zero marks the first drag frame. That frame only records the world point and
            // lifts the card 0.3 in front of its start depth, so the card does not jump; later
            // frames add the world-space x and y change.
            if (previousMousePos == Vector3.zero)
            {
                previousMousePos = posScreenToWorld;
                movePos = Vector3.zero;
                transform.position = new Vector3(transform.position.x, transform.position.y, initPosition.Value.z - 0.3f);// when drag card we have to move it's z value
            }
            else
            {
                movePos = posScreenToWorld - previousMousePos;
                previousMousePos = posScreenToWorld;
            }
            transform.position += new Vector3(movePos.x, movePos.y, 0);

            ScaleBaseOnMoveSpeed(deltaPos, gameLogic.GetGameLayout().TriggerScaleMag, gameLogic.GetGameLayout().ScaleCardOffset);
            if (OnDragEvent != null)
            {
                OnDragEvent(gameObject);
            }
        }
        /// <summary>
        /// Stretches the card while the finger moves fast and snaps it back when it slows. If the
        /// squared screen step exceeds checkMag, each axis grows by its absolute step times
        /// scaleOffset, clamped between initScale and maxScale. Example: a step of (10, 0) has
        /// squared size 100; with checkMag 50 and offset 0.001, the x scale grows by 0.01 up to the
        /// cap.
        /// </summary>
        private void ScaleBaseOnMoveSpeed(Vector2 v, float checkMag, float scaleOffset)
        {
            if (v.sqrMagnitude > checkMag)
            {
                var newScale = transform.localScale + new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), 0) * scaleOffset;
                newScale.x = Mathf.Clamp(newScale.x, initScale.x, maxScale.x);
                newScale.y = Mathf.Clamp(newScale.y, initScale.y, maxScale.y);
                transform.localScale = newScale;
            }
            else
            {
                transform.localScale = initScale;
            }
        }

        public void Start()
        {
            animator = GetComponent<Animator>();
            initScale = transform.localScale;
            // The static magnitude is taken from the first card to start and is not reset by later
            // cards.
            if (initScaleMag == 0)
            {
                initScaleMag = initScale.magnitude;
            }
            // Half extents come from the BoxCollider's local size, so the transform's scale is not
            // included; both IsCollide overloads rely on them.
            halfWidth = GetComponent<BoxCollider>().size.x / 2;
            halfHeight = GetComponent<BoxCollider>().size.y / 2;
        }

        /// <summary>
        /// Tests whether two axis-aligned rectangles overlap: this card's rectangle and one of the
        /// same size centred on slotPosition. Rotation is ignored. Because the tests use strict
        /// comparisons, rectangles that only touch at an edge still count as colliding. Example:
        /// with halfWidth 1, a card at x 0 and a slot at x 2 share the edge x 1 and collide.
        /// </summary>
        public bool IsCollide(Vector3 slotPosition)
        {
            Vector2 topLeftA = this.GetTopLeftCoord();
            Vector2 bottomRightA = this.GetBottomRightCoord();

            Vector2 topLeftB = new Vector2(slotPosition.x - halfWidth, slotPosition.y + halfHeight);
            Vector2 bottomRightB = new Vector2(slotPosition.x + halfWidth, slotPosition.y - halfHeight);

            //if one rectangle is on left side of the other
            if (topLeftA.x > bottomRightB.x || topLeftB.x > bottomRightA.x)
                return false;

            //if one rectangle is above the other 
            if (topLeftA.y < bottomRightB.y || topLeftB.y < bottomRightA.y)
                return false;
            return true;
        }

        // use for debug only, when we rotate the card does not work
        public bool IsCollide(CardBehaviour otherCard)
        {
            // Mismatched sizes are only logged; the overlap test still runs with each card's own
            // extents.
            if (halfWidth != otherCard.halfWidth || halfHeight != otherCard.halfHeight)
            {
                Utilities.DebugLogError("Width is different. Check collider setting");
            }
            Vector2 topLeftA = this.GetTopLeftCoord();
            Vector2 bottomRightA = this.GetBottomRightCoord();
            Vector2 topLeftB = otherCard.GetTopLeftCoord();
            Vector2 bottomRightB = otherCard.GetBottomRightCoord();
            //if one rectangle is on left side of the other
            if (topLeftA.x > bottomRightB.x || topLeftB.x > bottomRightA.x)
                return false;

            //if one rectangle is above the other 
            if (topLeftA.y < bottomRightB.y || topLeftB.y < bottomRightA.y)
                return false;
            return true;
        }

        Vector2 GetTopLeftCoord()
        {
            return new Vector2(transform.position.x - halfWidth, transform.position.y + halfHeight);
        }

        Vector2 GetBottomRightCoord()
        {
            return new Vector2(transform.position.x + halfWidth, transform.position.y - halfHeight);
        }

        public void PlayInvalidAnimation(int TapOrDragTrigger)
        {
            // Expects an Animator trigger id and relies on the animator that Start fetched, so it
            // must not be called before Start.
            animator.SetTrigger(TapOrDragTrigger);

        }

        /// <summary>
        /// Slides the card back to its slot over 0.15 s, keeping the z recorded when the drag
        /// began. Then, for slot -1 cards, it places drawn cards again. In three-card draw mode a
        /// covered drawn card that is second from the top gets offset (1,0), other covered ones get
        /// (0,0) and the rest get (2,0); each is set back by (index+1)*0.0025 in z. Example: index
        /// 4 of 6 drawn cards is second from the top, so it gets offset (1,0) and a z shift of
        /// 0.0125.
        /// </summary>
        public IEnumerator MoveBackToOriginalPosition()
        {
            Vector3 moveToPos = gameLogic.GetSlotPosition(CardSlot);
            if (initPosition.HasValue)
            {
                moveToPos.z = initPosition.Value.z;
            }

            yield return StartCoroutine(MoveCardCoroutine(moveToPos, 0.15f,
                callBack: () =>
                {
                    isInTransition = false;
                    initPosition = null;
                }));
            Interactable = true;
            transform.localScale = new Vector3(1, 1, 1);
            if (CardSlot == -1)
            {
                // Only the last drawn card stays interactable; every earlier one in DrawnCards is
                // disabled.
                if (gameLogic.DrawnCards.Contains(this) && gameLogic.DrawnCards.Last() != this)
                {
                    Interactable = false;
                    if (CardGamelogic.CardsPerDraw == 3)
                    {
                        int indexInDrawnCards = gameLogic.DrawnCards.IndexOf(this);
                        Vector3 offset;
                        if (indexInDrawnCards == gameLogic.DrawnCards.Count - 2)
                        {
                            offset = gameLogic.cardGameLayout.GetOffsetPositionFor3CardsDraw(1, 0);
                        }
                        else
                        {
                            offset = gameLogic.cardGameLayout.GetOffsetPositionFor3CardsDraw(0, 0);

                        }
                        transform.position = gameLogic.cardGameLayout.DrawnCardHolder.position - offset - new Vector3(0, 0, (indexInDrawnCards + 1) * 0.0025f);

                    }
                }
                else
                {
                    if (CardGamelogic.CardsPerDraw == 3)
                    {
                        int indexInDrawnCards = gameLogic.DrawnCards.IndexOf(this);
                        Vector3 offset = gameLogic.cardGameLayout.GetOffsetPositionFor3CardsDraw(2, 0);
                        transform.position = gameLogic.cardGameLayout.DrawnCardHolder.position - offset - new Vector3(0, 0, (indexInDrawnCards + 1) * 0.0025f);
                    }
                }
            }
            // Re-enables each card stacked below unless that card is still animating.
            CardBehaviour childScript = childCard;
            while (childScript != null)
            {
                if (!childScript.isInTransition)
                {
                    childScript.Interactable = true;
                }
                childScript = childScript.childCard;
            }
        }


        /// <summary>
        /// Counts this card as one more blocker of the given card. The count is not deduplicated,
        /// so adding the same card twice needs two removals to free it.
        /// </summary>
        public virtual void AddBlockedCard(CardBehaviour card)
        {
            if (BlockedCards == null)
                BlockedCards = new List<CardBehaviour>();
            card.numberOfBlockerCards++;
            BlockedCards.Add(card);

        }

        public virtual void RemoveBlockedCard(CardBehaviour card)
        {
            // Frees the card through Unblock only when its last blocker is gone. The clamp in
            // numberOfBlockerCards keeps extra removals at 0.
            card.numberOfBlockerCards--;
            if (card.numberOfBlockerCards == 0)
            {
                card.Unblock();
            }
        }

        public virtual void Unblock()
        {

        }
        public virtual void Block()
        {

        }

        private Vector2 GetTouchInput()
        {
            // Reads the first touch point; the drag and press logic use touch input only.
            return Input.GetTouch(0).position;
        }

        public event Action FinishAnimationEvent;
        public IEnumerator PlayDealingCardAnimation(Vector3 finalPosition, Vector3 positionWhenCompletedFlip, Quaternion finalRotation, float flipDuration, float moveDuration, AnimationCurve curve = null, Action callback = null)
        {
            //Flip
            yield return StartCoroutine(FlipCardCoroutine(positionWhenCompletedFlip, finalRotation, flipDuration, curve, null, false));
            // After the flip, the move lifts the card off the board during travel and runs no
            // callback of its own; the caller's callback runs once both steps end.
            yield return StartCoroutine(MoveCardCoroutine(finalPosition, moveDuration, curve, false, null, 0, 0, true));
            if (callback != null)
            {
                callback();

            }
        }


        /// <summary>
        /// Disables the Animator so it cannot overwrite the transform while the flip moves and
        /// rotates the card. t advances by frame time over duration, and the loop runs while t ≤ 1.
        /// Example: 0.14 s at 60 fps adds about 0.119 per frame, about 9 frames in all. Without a
        /// curve, SmoothStep clamps the last step to the target.
        /// </summary>
        public IEnumerator FlipCardCoroutine(Vector3 finalPosition, Quaternion finalRotation, float animationDuration, AnimationCurve curve = null, Action callBack = null, bool disableAnimatorAfterFinish = false)
        {
            GetComponent<Animator>().enabled = false;
            float t = 0;
            Vector3 initPosition = transform.position;
            Quaternion initRotation = transform.rotation;
            SoundController.Instance.PlayDrawOneCardSound(0.2f);
            while (t <= 1f)
            {
                t += Time.deltaTime / animationDuration;
                float ratio = curve != null ? curve.Evaluate(t) : Mathf.SmoothStep(0, 1, t);
                transform.position = Vector3.Lerp(initPosition, finalPosition, ratio);
                transform.rotation = Quaternion.Slerp(initRotation, finalRotation, ratio);
                yield return null;
            }
            if (callBack != null)
            {
                callBack();

            }
            if (!disableAnimatorAfterFinish)
            {
                GetComponent<Animator>().enabled = true;
            }
        }

        /// <summary>
        /// Turns the collider off during travel so the card cannot be pressed mid-flight. raiseUp
        /// starts the path 0.04 nearer in z than the current depth. If the screen orientation
        /// changes mid-move, the card snaps to its deck position or slot, scale resets to 1 and the
        /// loop ends, but the callback and collider restore still run. Particles, if requested, are
        /// shown each frame, and the regular kind takes precedence.
        /// </summary>
        public IEnumerator MoveCardCoroutine(Vector3 finalPosition, float animationDuration, AnimationCurve curve = null, bool disableColliderAfterMove = false, Action callBack = null, float showRegularParticle = 0, float showGoldenParticle = 0, bool raiseUp = true)
        {
            GetComponent<Collider>().enabled = false;
            float t = 0;
            Vector3 initPosition = transform.position;
            if (raiseUp)
            {
                initPosition.z -= 0.04f;// increase z axis during move to make it not conflict with the cards lying on board
            }
            ScreenOrientation curOrientation = OrientationController.CurrentScreenOrientation;
            while (t <= 1f)
            {
                if (OrientationController.CurrentScreenOrientation != curOrientation)
                {
                    if (myCardList == gameLogic.CardsOnDeck)
                    {
                        int indexInCardDeck = gameLogic.CardsOnDeck.IndexOf(this);
                        // Rebuilds the card's depth in the deck from its index: a card with n
                        // cards above it sits n × 0.0025 in front of the holder in z.
                        transform.position = gameLogic.cardGameLayout.DeckHolder.position - new Vector3(0, 0, (gameLogic.CardsOnDeck.Count - indexInCardDeck) * 0.0025f);
                    }
                    else
                    {
                        var adjustPos = gameLogic.GetSlotPosition(CardSlot);
                        adjustPos.z = finalPosition.z;
                        transform.position = adjustPos;
                    }
                    transform.localScale = new Vector3(1, 1, 1);
                    break;
                }
                t += Time.deltaTime / animationDuration;
                float ratio = curve != null ? curve.Evaluate(t) : Mathf.SmoothStep(0, 1, t);
                transform.position = Vector3.Lerp(initPosition, finalPosition, ratio);
                if (showRegularParticle > 0)
                {
                    CardGameParticles.Instance.ShowRegularSuitParticle(gameObject, showRegularParticle);
                }
                else if (showGoldenParticle > 0)
                {
                    CardGameParticles.Instance.ShowGoldParticle(gameObject, showGoldenParticle, transform.forward * 0.5f);
                }
                yield return null;
            }
            if (callBack != null)
            {
                callBack();
            }
            if (!disableColliderAfterMove)
            {
                GetComponent<Collider>().enabled = true;
            }
        }

        public IEnumerator RotateCardCoroutine(Quaternion finalRotation, float animationDuration, AnimationCurve curve = null, Action callBack = null, bool enableAnimator = true)
        {
            GetComponent<Animator>().enabled = false;
            float t = 0;
            Quaternion initRotation = transform.rotation;
            while (t <= 1f)
            {
                t += Time.deltaTime / animationDuration;
                float ratio = curve != null ? curve.Evaluate(t) : Mathf.SmoothStep(0, 1, t);
                transform.rotation = Quaternion.Slerp(initRotation, finalRotation, ratio);
                yield return null;
            }
            if (callBack != null)
            {
                callBack();

            }
            if (enableAnimator)
            {
                GetComponent<Animator>().enabled = true;
            }
        }

        /// <summary>
        /// Flips the card over 180° around its own up axis, halfway toward the holder at its
        /// current height, then moves it onto the holder, stacked count × 0.0025 in front. The
        /// collider stays off afterwards. adjustSpeed scales both phases: 2 gives a 0.28 s flip and
        /// a 0.7 s move. Reparenting comes last, and SetParent keeps the world position.
        /// </summary>
        public IEnumerator DrawnCardAnimation(Transform cardHolderTransform, int count, float adjustSpeed = 1, Vector3? offsetPos = null, Action callback = null)
        {
            Vector3 moveToPos = cardHolderTransform.position - new Vector3(0, 0, count * 0.0025f);
            if (offsetPos != null)
            {
                moveToPos -= offsetPos.Value;
            }
            Vector3 posWhenCompleteFlip = (cardHolderTransform.position + transform.position) * 0.5f;
            posWhenCompleteFlip.y = transform.position.y;
            posWhenCompleteFlip.z = transform.position.z - 0.1f;
            var angle = GameSettings.RightHandLayout ? -180 : 180;
            Quaternion finalRotation = Quaternion.AngleAxis(angle, transform.up) * transform.rotation;
            //Flip
            yield return StartCoroutine(FlipCardCoroutine(posWhenCompleteFlip, finalRotation, 0.14f * adjustSpeed));
            yield return StartCoroutine(MoveCardCoroutine(moveToPos, 0.35f * adjustSpeed, disableColliderAfterMove: true));
            transform.SetParent(cardHolderTransform);
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Does the reverse of a draw: it makes the card non-interactable, flips it back to an
        /// unrotated pose, leaves the Animator off and moves it onto the holder with the collider
        /// still off. It then asks the game logic to refresh the deck view, passing whether the
        /// deck is empty.
        /// </summary>
        public IEnumerator ReverseDrawnCardAnimation(Transform cardHolderTransform, int offsetIndex = 0, float adjustSpeed = 1, Vector3? offsetPos = null)
        {
            Interactable = false;
            Vector3 moveToPos = cardHolderTransform.position - new Vector3(0, 0, 0.0025f * offsetIndex);
            if (offsetPos != null)
            {
                moveToPos -= offsetPos.Value;
            }
            Vector3 posWhenCompleteFlip = (cardHolderTransform.position + transform.position) * 0.5f;
            posWhenCompleteFlip.y = transform.position.y;
            posWhenCompleteFlip.z = transform.position.z - 0.1f;
            var finalRotation = GameSettings.RightHandLayout ? Quaternion.identity : Quaternion.Euler(0, -360, 0);
            //Flip
            yield return StartCoroutine(FlipCardCoroutine(posWhenCompleteFlip, finalRotation, 0.14f * adjustSpeed, disableAnimatorAfterFinish: true));
            yield return StartCoroutine(MoveCardCoroutine(moveToPos, 0.35f * adjustSpeed, disableColliderAfterMove: true));
            transform.SetParent(cardHolderTransform);
            gameLogic.UpdateDeckView(gameLogic.CardsOnDeck.Count == 0); // enable deck collider
        }

        public virtual IEnumerator UndoPreviousMove()
        {
            yield return null;
        }

        public virtual void OnUndo()
        {
        }

        public virtual List<int> GetBlockers()
        {
            return null;
        }

        /// <summary>
        /// Returns -1 both when the card has no list and when the list does not contain it.
        /// </summary>
        public int GetCurrentIndexInMyCardList()
        {
            if (myCardList == null)
            {
                Utilities.DebugLogError($"{name} doesn't belong to any list");
                return -1;
            }
            return myCardList.FindIndex(c => c == this);
        }

        public virtual void Undo(List<ValidMoveInfo> info)
        {
            return;
        }

        /// <summary>
        /// Fires the event once and then drops every subscriber, so each listener must subscribe
        /// again for the next animation.
        /// </summary>
        public void OnFinishAnimation()
        {
            if (FinishAnimationEvent != null)
            {
                FinishAnimationEvent();
                FinishAnimationEvent = null;
            }
        }

        /// <summary>
        /// Follows the childCard chain to its end and returns that card's slot, or this card's own
        /// slot if it has no children.
        /// </summary>
        public int GetLastChildrenSlot()
        {
            if (childCard == null)
            {
                return CardSlot;
            }
            else
            {
                return childCard.GetLastChildrenSlot();
            }
        }
    }
}
