/*
 * Shows tutorial hints: a drag icon that slides over and over from a card's position toward a
 * world point converted into canvas coordinates, and an explanation panel that fades in and out.
 * SetTargetPosition starts the looping slide, and OffTween or a later SetTargetPosition call ends
 * it. ExplainPanelOn and ExplainPanelOff set isExplainPanelOn, switch raycast blocking and run
 * half-second fades. On the way out, the panel is deactivated only after the close button's fade
 * completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour
{
    public RectTransform myCanvas;
    #region DragIcon Variables
    public RectTransform DragIconTrf;
    public Image DragIconImg;
    Vector2 targetPosition;
    bool isDragModeOn;
    Tween dragTween;

    #endregion

    public Image ExplainPanel;
    public Image ExplainFrame;
    public Image ExplainPanelCloseButton;

    public bool isExplainPanelOn;

    public void TutorialCardDragOff()
    {
        isDragModeOn = false;
    }

    public void OffTween()
    {
        if (dragTween != null && dragTween.IsPlaying())
        {
            dragTween.Kill(false);
        }
        DragIconImg.gameObject.SetActive(false);
    }

    public void SetTargetPosition(Sprite TargteSprite,RectTransform StartTrf, Vector3 tp)
    {
        DragIconImg.sprite = TargteSprite;
        DragIconImg.gameObject.SetActive(true);

        this.isDragModeOn = true;
        
        // Viewport coordinates run from 0 to 1 across the visible screen, so a point in view
        // becomes a fraction of the canvas; the Vector2 conversion drops the depth component.
        Vector2 tmpPos = Camera.main.WorldToViewportPoint(tp);

       

        // Scales the fraction by the canvas size, e.g. viewport (0.5, 0.25) on a 1080 by 1920
        // canvas gives (540, 480); as an anchored position this lands on the point only when the
        // icon's anchor sits at the canvas's bottom-left corner.
        targetPosition = new Vector2(tmpPos.x * myCanvas.sizeDelta.x, tmpPos.y * myCanvas.sizeDelta.y);


        // The start is set here in world space, and each loop of the tween below restarts from it,
        // so the icon keeps sliding from the card.
        DragIconTrf.position = StartTrf.position;


        // Loops forever until OffTween kills it, or a new target replaces it.
        if (dragTween != null)
        {
            dragTween.Kill(false);
        }
        dragTween = DragIconTrf.DOAnchorPos(targetPosition, 1).SetLoops(-1);
    }
    #region ExplainPanel
    public void ExplainPanelOn()
    {
        isExplainPanelOn = true;
        ExplainPanel.gameObject.SetActive(true);
        ExplainPanel.raycastTarget = true;
        ExplainPanelCloseButton.raycastTarget = true;
        Color tmpColor = Color.white;
        tmpColor.a = 0;
        ExplainFrame.color = tmpColor;
        ExplainFrame.DOFade(1, 0.5f).SetEase(Ease.Linear);

        ExplainPanelCloseButton.color = tmpColor;
        ExplainPanelCloseButton.DOFade(1, 0.5f);
    }

    public void ExplainPanelOff()
    {
        isExplainPanelOn = false;
        ExplainPanel.raycastTarget = false;
        ExplainPanelCloseButton.raycastTarget = false;

        ExplainFrame.DOFade(0, 0.5f).SetEase(Ease.Linear);

        ExplainPanelCloseButton.DOFade(0, 0.5f).OnComplete(() =>
        {
            // ExplainPanelOn may run during the half-second fade-out; this check keeps the panel
            // active in that case.
            if (!isExplainPanelOn)
            {ExplainPanel.gameObject.SetActive(false);
            }
            }).SetEase(Ease.Linear);
    }
    #endregion


    }
