/*
 * Lets a card in the hand be dragged onto the 3D field to spawn units. OnBeginDrag builds a
 * temporary icon on the parent canvas, and while the pointer is over UI the icon follows it. Once
 * the pointer leaves UI the card switches to field mode, hides the icon and places
 * TargetPoolManager's ghost where a ray from the offset pointer hits. OnEndDrag spawns units only
 * if the drag ended in field mode, then asks the owning slot to check merges. Points past the gen
 * area's last z are clamped and resolved by a downward ray, and cards can also copy stats from a
 * template and slide horizontally.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class UnitCard :MonoBehaviour ,IBeginDragHandler, IDragHandler, IEndDragHandler
{
  

    #region Variable

    /// <summary>
    /// True from OnBeginDrag until OnEndDrag; isSameCard treats a card in this state as matching
    /// nothing.
    /// </summary>
    public bool isDragMode; 
    
    /// <summary>
    /// Units spawned per drop; genPositions needs at least this many entries, since spawn i uses
    /// genPositions[i].
    /// </summary>
    public int unitAmount = 1;

    public CardCategory myCardCategory;
    public float Cost
        = 5;

    /// <summary>
    /// Index into a color's SameColorCardSizeArray; UpGradeCard fetches the entry one above it.
    /// </summary>
    public int unitSizeLevel;

    /// <summary>
    /// Level handed to units spawned by a player drop, read from the slot's color data in
    /// CopyInformation.
    /// </summary>
    public int cardLevelValue;

    /// <summary>
    /// Index into the slot data's colorContentsInfos.
    /// </summary>
    public int unitSlotColorNumber;

    public Vector3[] genPositions;

    /// <summary>
    /// Pool that supplies spawned units and owns the ghost shown while the card is over the field.
    /// </summary>
    public UnitPoolManager TargetPoolManager;

    public Image myImage;
    public Text myText;

    public RectTransform myTrf;

    #region CardSlot Value
    /// <summary>
    /// Owning slot; CopyInformation, the drop code and OnEndDrag all dereference it, so it must be
    /// set before any of them run.
    /// </summary>
    [HideInInspector]
    public UnitCardSlot myCardSlot;
    [HideInInspector]
    public int cardSlotIndex;

    #endregion
    #region DRAGGING VALUES

    /// <summary>
    /// When true the icon takes the rotation of whatever RectTransform is under the pointer;
    /// otherwise it uses the card's or the canvas's plane.
    /// </summary>
    public bool dragOnSurfaces = true;

    Tween Bigger;
    /// <summary>
    /// Set while the pointer is off UI; only then does OnEndDrag spawn units.
    /// </summary>
    public bool onFields;
    /// <summary>
    /// Created for each drag in OnBeginDrag and destroyed in OnEndDrag or DragOff.
    /// </summary>
    private GameObject m_DraggingIcon;

    private RectTransform m_DraggingPlane;
    #endregion

    /// <summary>
    /// When set, OnBeginDrag returns early, so no icon or ghost appears for that drag.
    /// </summary>
    public bool isLock;
    #endregion

    public void CopyInformation(UnitCard willCopyCard)
    {
        // Template fields are assigned as they are; genPositions and TargetPoolManager end up as
        // the same array and pool object the template holds.
        this.unitSizeLevel = willCopyCard.unitSizeLevel;
        this.unitSlotColorNumber = willCopyCard.unitSlotColorNumber;
        this.myCardCategory = willCopyCard.myCardCategory;
        this.Cost = willCopyCard.Cost;
        this.unitAmount = willCopyCard.unitAmount;
        this.genPositions = willCopyCard.genPositions;
        this.TargetPoolManager = willCopyCard.TargetPoolManager;
        this.myImage.sprite = willCopyCard.myImage.sprite;
        // The level comes from this card's own slot data, indexed by the color number copied
        // above, so myCardSlot must be set and this line must follow that copy.
        this.cardLevelValue = myCardSlot.DB_DropCardDatas.colorContentsInfos[this.unitSlotColorNumber].Level;

    }

    public void UpGradeCard()
    {
        // Fetches the template one size level up in the same color from the slot for this card's
        // category; if unitSizeLevel is already the last index, the array lookup throws.
        CopyInformation(Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].DB_DropCardDatas.GetCardByIndexNumber(unitSlotColorNumber, unitSizeLevel + 1));
        MixPumping();
    }

    public void MixPumping()
    {
        // Killing the previous pump first keeps two scale tweens from running at once when merges
        // come quickly.
        if (Bigger != null)
        {
            Bigger.Kill(false);
        }
        // Grows to 1.2 times in 0.2 seconds, then settles back to 1 in 0.1 seconds.
        Bigger = myTrf.DOScale(Vector3.one * 1.2f, 0.2f).OnComplete(() =>
        { myTrf.DOScale(Vector3.one, 0.1f); });
    }

    //Drop Zone에서 비교하여 레벨 올리기를 판단할 때 쓰임
    public bool isSameCard(UnitCard compareCard)
    {
        // Compares size level and color number only, not category; a card being dragged on either
        // side makes the result false.
        if (this.unitSizeLevel == compareCard.unitSizeLevel
            && this.unitSlotColorNumber == compareCard.unitSlotColorNumber&&!isDragMode&&!compareCard.isDragMode)
        { return true; }
        else { return false; }
    }

    #region DRAG

    private void SetFieldsMode()
    {
        // Field mode: the canvas icon hides and the 3D ghost stands in for the card.
        m_DraggingIcon.SetActive(false);

        TargetPoolManager.GhostObject.SetActive(true);
        onFields = true;
    }

    private void SetUIMode()
    {
        m_DraggingIcon.SetActive(true);
        TargetPoolManager.GhostObject.SetActive(false);
        onFields = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isLock)
        {
            return;
        }
        if (Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming)
        {
            return;
        }

        // Without a canvas above the card there is nowhere to put the icon, so the drag starts
        // nothing.
        var canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
            return;

        // Must exist before SetUIMode on the next call, which activates it.
        m_DraggingIcon = new GameObject("icon");

        //최초는 무조건 UI를 드래그하는 상태에서 시작한다.
        SetUIMode();
        


        m_DraggingIcon.transform.SetParent(canvas.transform, false);
        // As the last sibling, the icon draws over the rest of the canvas.
        m_DraggingIcon.transform.SetAsLastSibling();
        var image = m_DraggingIcon.AddComponent<Image>();
        // The icon will be under the cursor.
        // We want it to be ignored by the event system.
        image.sprite = GetComponent<Image>().sprite;
        image.raycastTarget = false;
        // Sizes the icon to the sprite's pixel size rather than to the card's rect.
        image.SetNativeSize();


        if (dragOnSurfaces)
            m_DraggingPlane = transform as RectTransform;
        else
            m_DraggingPlane = canvas.transform as RectTransform;
        // Skill cards never show the gen area; OnEndDrag hides it under the same test.
        if (myCardCategory != CardCategory.Skill)
        {
            Singleton<FiledObjectManager>.GetInstance.myGenArea.OnArea();
        }
        isDragMode = true;
        // Places the icon at once; if the pointer is already off UI, this switches straight to
        // field mode.
        SetDraggedIconPosition(eventData);
    }

    void DragOff()
    {
        if (m_DraggingIcon != null)
        {
            Destroy(m_DraggingIcon);
        }
        // Hides area and ghost whatever the category, since play ended during the drag.
        Singleton<FiledObjectManager>.GetInstance.myGenArea.OffArea();
        TargetPoolManager.GhostObject.SetActive(false);
    }

    public void OnDrag(PointerEventData data)
    {
        // Runs on every drag event while the game is not in play, so DragOff has to cope with an
        // icon that was already destroyed.
        if (Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming)
        {
            DragOff();
            return;
        }
        // The mode picks the handler, and each handler hands over to the other when the pointer
        // crosses the UI boundary.
        if (onFields)
        {
            SetDraggedGhostPosition(data);
        }
        else if (m_DraggingIcon != null)
        {
            SetDraggedIconPosition(data);
        }
    }

    void SetDraggedGhostPosition(PointerEventData data)
    {

        //UI위로 마우스가 올라왔다.
        if (data.pointerCurrentRaycast.gameObject != null)
        {
            //드래그 아이콘을 보여준다.
            SetUIMode();
            // SetDraggedIconPosition calls back into this method only when the raycast object is
            // null, the opposite of this branch, so the two cannot loop.
            SetDraggedIconPosition(data);
            return;
        }

        // The pointer is shifted by dragUpPosition before casting, so the ghost sits away from the
        // pointer itself.
        Ray ray = Camera.main.ScreenPointToRay(data.position + Singleton<GameManager>.GetInstance.dragUpPosition);
        RaycastHit hit;

        #region OverCheck
        if (Physics.Raycast(ray.origin, ray.direction, out hit))
        {

            Vector3 thePoint = hit.point;
            if(!myCardSlot.isSkillSlot)
            { 
            // Past the gen area's last z, the point is clamped, e.g. a hit at z 12 with last z 8
            // becomes z 8, and a downward cast finds the surface there; skill slots skip this
            // clamp.
            if (hit.point.z > Singleton<FiledObjectManager>.GetInstance.myGenArea.GenAreaLastZposi())
            {
                thePoint.z = Singleton<FiledObjectManager>.GetInstance.myGenArea.GenAreaLastZposi();
                SetDraggedGhostPositionOver(thePoint);
                return;
            }
            }
        }
        #endregion

        #region NotOver
        

        // Same ray as above; reached when there was no hit, the hit was in range, or the slot is a
        // skill slot.
        if (Physics.Raycast(ray.origin, ray.direction, out hit))
        {
            // Skill cards accept hits on layer 10 or 13, other cards only layer 10, and a skill
            // slot accepts any hit; the ghost still moves to the hit point when hidden.
            if (myCardCategory == CardCategory.Skill)
            {
                if (hit.collider.gameObject.layer == 10 || hit.collider.gameObject.layer == 13 || myCardSlot.isSkillSlot)
                {
                    if (!TargetPoolManager.GhostObject.activeSelf)
                    {
                        TargetPoolManager.GhostObject.SetActive(true);
                    }
                }
                else
                {
                    TargetPoolManager.GhostObject.SetActive(false);
                }
            }
            else
            {

                if (hit.collider.gameObject.layer == 10 || myCardSlot.isSkillSlot)
                {
                    if (!TargetPoolManager.GhostObject.activeSelf)
                    {
                        TargetPoolManager.GhostObject.SetActive(true);
                    }
                }
                else
                {
                    TargetPoolManager.GhostObject.SetActive(false);
                }
            }
            //위치 변경
            TargetPoolManager.GhostObject.gameObject.transform.position = hit.point;
        }
        else
        {
            // No hit at all leaves nothing to drop on, so the ghost hides.
            TargetPoolManager.GhostObject.SetActive(false);
        }
        #endregion

    }

    void SetDraggedGhostPositionOver(Vector3 dragTarget)
    {
        // Casts down from height 64 at the clamped x and z to find the surface under that point.
        dragTarget.y = 64;
        {
            if (Physics.Raycast(dragTarget, Vector3.down, out RaycastHit hit))
            {
              

                Vector3 thePoint = hit.point;
                if (myCardCategory == CardCategory.Skill)
                {
                    // Same layer rules as the direct cast in SetDraggedGhostPosition.
                    if (hit.collider.gameObject.layer == 10 || hit.collider.gameObject.layer == 13 || myCardSlot.isSkillSlot)
                    {
                        if (!TargetPoolManager.GhostObject.activeSelf)
                        {
                            TargetPoolManager.GhostObject.SetActive(true);
                        }
                    }
                    else
                    {
                        TargetPoolManager.GhostObject.SetActive(false);
                    }
                }
                else
                {

                    if (hit.collider.gameObject.layer == 10 || myCardSlot.isSkillSlot)
                    {
                        if (!TargetPoolManager.GhostObject.activeSelf)
                        {
                            TargetPoolManager.GhostObject.SetActive(true);
                        }
                    }
                    else
                    {
                        TargetPoolManager.GhostObject.SetActive(false);
                    }
                }
                //위치 변경
                TargetPoolManager.GhostObject.gameObject.transform.position = thePoint;
            }
            else

            {
              
                TargetPoolManager.GhostObject.SetActive(false);
            }
        }
    }

    void SetDraggedIconPosition(PointerEventData data)
    {
        
        //UI 위로 마우스가 없을 때,
        if (data.pointerCurrentRaycast.gameObject == null)
        {
            // The pointer has left all UI, so this and later events use the ghost.
            SetFieldsMode();
            SetDraggedGhostPosition(data);
            return;
        }
        // With dragOnSurfaces, the plane follows the RectTransform under the pointer, so the icon
        // takes its rotation.
        if (dragOnSurfaces)
            if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
                m_DraggingPlane = data.pointerEnter.transform as RectTransform;

        var rt = m_DraggingIcon.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // Projects the screen point onto the plane; if the projection fails, the icon stays where
        // it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlane.rotation;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Cleared before CardMixCheck below, so isSameCard no longer rejects this card.
        isDragMode = false;
        if (Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming)
        {
            DragOff();
        }
        else
        {
            if (onFields)
            {
                // Spawns only when released over the field; a release over UI just removes the
                // icon.
                MakeUnit(eventData, unitAmount);
            }
            if (m_DraggingIcon != null)
                Destroy(m_DraggingIcon);
        }
        // A drag that OnBeginDrag refuses, such as on a locked card, must not drop as this one did.
        onFields = false;
        if (myCardCategory != CardCategory.Skill)
        {
            Singleton<FiledObjectManager>.GetInstance.myGenArea.OffArea();
        }
        // Runs after every drag end, including refused or cancelled drags.
        myCardSlot.CardMixCheck(0);
    }

    void MakeUnit(PointerEventData data, int n)
    {
        // Uses the same offset ray as the ghost, so units appear where the ghost was shown.
        Ray ray = Camera.main.ScreenPointToRay(data.position + Singleton<GameManager>.GetInstance.dragUpPosition);
        RaycastHit hit;

        #region Over
        if (Physics.Raycast(ray.origin, ray.direction, out hit))
        {
            if (!myCardSlot.isSkillSlot) {
                // Same clamp as the ghost: beyond the last z, the point is pulled back and
                // resolved by MakeUnitOver.
                if (hit.point.z > Singleton<FiledObjectManager>.GetInstance.myGenArea.GenAreaLastZposi())
                {
                    Vector3 thePoint = hit.point;
                    thePoint.z = Singleton<FiledObjectManager>.GetInstance.myGenArea.GenAreaLastZposi();
                    MakeUnitOver(thePoint, n);
                    return;
                }
            }
        }
        #endregion


        #region NotOver
        if (Physics.Raycast(ray.origin, ray.direction, out hit))
        {
            if (hit.collider.gameObject.layer == 10 || myCardSlot.isSkillSlot)
            {
                if (!myCardSlot.isSkillSlot)
                {
                    TargetPoolManager.GhostObject.SetActive(false);
                }
                // The card leaves its slot before spawning; a drop on any other layer leaves the
                // card in the slot.
                myCardSlot.RemoveUnitCard(this);
                // Spawns n units at the hit point plus their offsets, e.g. n 3 uses genPositions 0
                // to 2; each one plays the set sound, gets cardLevelValue and is activated with
                // true, where MakeEnemyUnit passes false.
                for (int i = 0; i < n; i++)
                {
                    Singleton<SoundManager>.GetInstance.setCardSound.Play();
                    UnitInfo currentUnit = TargetPoolManager.PopObject();
                    currentUnit.ActiveObject(hit.point + genPositions[i], true);
                    currentUnit.myAIUnit.SetLevel(cardLevelValue);
                }
            }
          
            else
            {

                TargetPoolManager.GhostObject.SetActive(false);
            }
        }
        else
        {
            TargetPoolManager.GhostObject.SetActive(false);
        }
        #endregion
    }

    void MakeUnitOver(Vector3 dragTarget, int n)
    {
        // Same downward cast from height 64 as SetDraggedGhostPositionOver, followed by the same
        // spawn rules as MakeUnit.
        dragTarget.y = 64;
        if (Physics.Raycast(dragTarget, Vector3.down, out RaycastHit hit))
        {
      

            Vector3 targetDot = hit.point;
            if (hit.collider.gameObject.layer == 10 || myCardSlot.isSkillSlot)
            {
                if (!myCardSlot.isSkillSlot)
                {
                    TargetPoolManager.GhostObject.SetActive(false);
                }
                myCardSlot.RemoveUnitCard(this);
                for (int i = 0; i < n; i++)
                {
                    Singleton<SoundManager>.GetInstance.setCardSound.Play();
                    UnitInfo currentUnit = TargetPoolManager.PopObject();
                    currentUnit.ActiveObject(targetDot + genPositions[i], true);
                    currentUnit.myAIUnit.SetLevel(cardLevelValue);
                }
            }
            else
            {
                TargetPoolManager.GhostObject.SetActive(false);
            }
        }
        else
        {
         
            TargetPoolManager.GhostObject.SetActive(false);
        }
    }

    public void MakeEnemyUnit(Vector3 targetPosition, int targetLevel)
    {
        // Does no raycast or slot removal: spawns unitAmount units at the given point with the
        // caller's level, activated with false.
        for(int i = 0; i < unitAmount; i++)
        {
            UnitInfo currentUnit = TargetPoolManager.PopObject();
            currentUnit.ActiveObject(targetPosition + genPositions[i], false);
            currentUnit.myAIUnit.SetLevel(targetLevel);
        }
    }
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        // Checks the object itself, then walks up the parents until one has T; returns null if
        // none does.
        if (go == null) return null;

        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        var t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }

        return comp;
    }
    #endregion

    public DG.Tweening.Tween moveXTween;

    public void MoveTweenStart(float TargetPoistion, float Speed)
    {
        // Only a tween that is still playing is killed before the new one replaces it.
        if (moveXTween != null && moveXTween.IsPlaying())
        {
            moveXTween.Kill();
        }
        // Speed-based, so Speed is in units per second: moving 300 units at 600 takes 0.5 seconds.
        moveXTween = myTrf.DOAnchorPosX(TargetPoistion, Speed).SetSpeedBased();
    }

    public void MoveTweenStart(float TargetPoistion, float Speed, TweenCallback callBack)
    {
        if (moveXTween != null && moveXTween.IsPlaying())
        {
            moveXTween.Kill();
        }
        // Same slide, with callBack run when it completes.
        moveXTween = myTrf.DOAnchorPosX(TargetPoistion, Speed).SetSpeedBased().OnComplete(callBack);
    }
}
