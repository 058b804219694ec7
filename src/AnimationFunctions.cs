/*
 * Two pieces of UI glue. EndBoxPanelInfos groups the text and image references of one end-of-stage
 * result box and writes stage and gold numbers into them. AnimationFunctions gives each of four
 * UnityEvents a method with no parameters that fires it, so callers such as animation events reach
 * the listeners wired in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

[System.Serializable]
public struct EndBoxPanelInfos {
    public Text StageText;
    public Text GoldText;
    public Text BonusGoldText;
    public Image ADButtonImage;
    public Image ADIconImage;
    public Text PlusText;
    public Image CoinIconImage;
    public Image X5Image;
    public Text X5Text;
    public DG.Tweening.DOTweenAnimation x5Tween;

    public void SetStageText(int value) {
        StageText.text = "STAGE " + value;
    }
    public void SetGoldText(int value) {
        // "N0" adds digit grouping and no decimals, so 12345 becomes " 12,345" under the current
        // culture's separator.
        GoldText.text = " " + value.ToString("N0");
    }
    public void SetBonusGoldText(int value) {
        BonusGoldText.text = " " + value.ToString("N0");

    }
}
public class AnimationFunctions : MonoBehaviour {
    public UnityEvent attackTargetEvent;
    public UnityEvent attackTargetEvent2;
    public UnityEvent afterDestroyEvent;
    public UnityEvent AttackWait;

    public void AttackTarget() {
        attackTargetEvent.Invoke();
    }

    public void AttackTarget2() {
        attackTargetEvent2.Invoke();
    }

    public void AfterDestroy() {
        afterDestroyEvent.Invoke();
    }
    public void DoAttackWait() {
        AttackWait.Invoke();
    }
    
}
