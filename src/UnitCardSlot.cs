/*
 * Holds one row of cards for a category. Update counts a cooldown down while the game is in the
 * Gaming state and generation is unlocked. At zero, RandomGen rolls dice through DB_DropCardDatas
 * and appends one small card per result. haveCardStack order is the row's left-to-right order: the
 * card at list position i slides to x = Gap*i. Neighbouring identical cards that are not big
 * merge, the left one upgrading and the right one removed, with rescans until no pair matches.
 * Removed cards go back to poolList for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UnitCardSlot : MonoBehaviour {//포지션 구해서 넣기.
    public CardCategory myCategory;

    public DropCardColors DB_DropCardDatas;
    public RectTransform CardSlotTrf;
    public List<UnitCard> haveCardStack;
    public bool isSkillSlot;

    public float DiceCost = 5;

    public Text OverCardText;

    /// <summary>
    /// The card in slot i sits at x = Gap*i.
    /// </summary>
    public float Gap = 230;
    /// <summary>
    /// Cards beyond this count show as "+n", so 6 cards with a maximum of 4 show "+2". New cards
    /// also start sliding from Gap*MaxCardCount.
    /// </summary>
    public int MaxCardCount = 4;
    public float Tween_Speed = 128;

    public List<UnitCard> poolList;
    public UnitCard poolObject;
    public Text CoolTimeText;
    public Image CoolTimeImage;

    /// <summary>
    /// Seconds left before the next generation. The fill image shows it against nowCoolTimeValue.
    /// </summary>
    private float CoolTimeValue;

    public float level0CoolTime = 5;
    private float coolTimeReduceRate = 0.1f;
    /// <summary>
    /// Full cooldown for the current level and the denominator of the fill.
    /// </summary>
    public float nowCoolTimeValue = 5;

    public IntSaver CoolTimeLevelValueSaver;
    public bool isGenUnlock;
    
    /// <summary>
    /// The card is given the slot equal to Count before it is added, so its slot matches its list
    /// position. For example, with 2 cards the new one goes to slot 2 at x = 2*Gap, sliding in from
    /// Gap*MaxCardCount.
    /// </summary>
    public void AddUnitCard(int cardColorIndex, int cardSize, bool checkMix = false) {
        UnitCard newUnitCard = PopObject();

        newUnitCard.isLock = false;

        newUnitCard.myCardSlot = this;
        newUnitCard.CopyInformation(DB_DropCardDatas.GetCardByIndexNumber(cardColorIndex, cardSize));

        newUnitCard.myTrf.SetParent(CardSlotTrf);
        newUnitCard.myTrf.localScale = Vector3.one;
        newUnitCard.gameObject.SetActive(true);
        newUnitCard.cardSlotIndex = -1;
        SetCardPosition(newUnitCard, haveCardStack.Count, checkMix);
        haveCardStack.Add(newUnitCard);
        if (haveCardStack.Count > MaxCardCount)
        {
            SetOverCardText(haveCardStack.Count - MaxCardCount);
        }
        else
        {
            OverCardText.text = null;
        }
    }
    public void AddUnitCard(ColorEnum cardColorIndex, SizeEnum cardSize, bool checkMix = false) {
        AddUnitCard((int)cardColorIndex, (int)cardSize, checkMix);
    }
    /// <summary>
    /// Only hides, unlists and pools the card. The other cards keep their positions until
    /// RemoveUnitCard re-slides them.
    /// </summary>
    public void PushCard(UnitCard willDisableCard) {
        willDisableCard.gameObject.SetActive(false);
        haveCardStack.Remove(willDisableCard);
        PushObject(willDisableCard);
    }
    /// <summary>
    /// Each remaining card slides from its stored slot to its new list index. Only the last card
    /// asks for a merge check. If that card does not move, SetCardPosition returns early and no
    /// check is scheduled from here.
    /// </summary>
    public void RemoveUnitCard(UnitCard willDisableCard) {
        PushCard(willDisableCard);
        for (int i = 0; i < haveCardStack.Count; i++) {
            if (i == haveCardStack.Count - 1) {
                SetCardPosition(haveCardStack[i], haveCardStack[i].cardSlotIndex, i, true);
            } else {
                SetCardPosition(haveCardStack[i], haveCardStack[i].cardSlotIndex, i);
            }
        }

        if (haveCardStack.Count > MaxCardCount)
        {
            SetOverCardText(haveCardStack.Count - MaxCardCount);
        }
        else
        {
            OverCardText.text = null;
        }
    }
    /// <summary>
    /// Cards already in place are skipped. Otherwise the card snaps to its old slot and tweens to
    /// the new one, passing CardMixCheck(0) as the callback when checkMix is set.
    /// </summary>
    private void SetCardPosition(UnitCard targetCard, int StartIndex, int EndIndex, bool checkMix = false) {
        if(StartIndex == EndIndex) {
            return;
        }
        targetCard.cardSlotIndex = EndIndex;
        targetCard.myTrf.anchoredPosition = Vector3.right * (Gap * StartIndex);
        if (checkMix)
            targetCard.MoveTweenStart(Gap * EndIndex, Tween_Speed, () => CardMixCheck(0));
        else
            targetCard.MoveTweenStart(Gap * EndIndex, Tween_Speed);
    }
    /// <summary>
    /// New cards start at the right edge, x = Gap*MaxCardCount, which is 920 with Gap 230 and a
    /// maximum of 4.
    /// </summary>
    private void SetCardPosition(UnitCard targetCard, int EndIndex, bool checkMix = false) {
        targetCard.cardSlotIndex = EndIndex;
        targetCard.myTrf.anchoredPosition = Vector3.right * (Gap * MaxCardCount);
        if (checkMix)
            targetCard.MoveTweenStart(Gap * EndIndex, Tween_Speed, () => CardMixCheck(0));
        else
            targetCard.MoveTweenStart(Gap * EndIndex, Tween_Speed);
    }

    /// <summary>
    /// Scans neighbouring pairs from StartIndex; big cards never start a merge. Only the first
    /// matching pair merges, and DoCardMix rescans from 0, so a merge that makes a card equal to
    /// its new neighbour is still found.
    /// </summary>
    public void CardMixCheck(int StartIndex) {
        int cardCount = haveCardStack.Count;
        for (int i = StartIndex; i < haveCardStack.Count; i++) {
            if((i + 1) < cardCount && haveCardStack[i].unitSizeLevel != (int)SizeEnum.big) {
                if (haveCardStack[i].isSameCard(haveCardStack[i + 1])) {
                    DoCardMix(i, i + 1);
                    break;
                }
            }
        }
    }

    private void DoCardMix(int targetIndex, int anotherIndex) {
        haveCardStack[targetIndex].UpGradeCard();
        RemoveUnitCard(haveCardStack[anotherIndex]);
        CardMixCheck(0);
        //다시 카드 믹스 체크
    }


    private void SetOverCardText(int n) {     //OverCardText
        OverCardText.text = "+" + n;
    }

    /// <summary>
    /// MakeDice fills tmpArray with colour indexes, and each becomes a small card. Only the last
    /// one requests a merge check after its slide, and that single check covers the whole row. An
    /// empty tmpArray adds nothing.
    /// </summary>
    public void RandomGen() {
        DB_DropCardDatas.MakeDice();

        for (int i = 0; i < DB_DropCardDatas.tmpArray.Length; i++)
        {
            if(i == DB_DropCardDatas.tmpArray.Length - 1)
                AddUnitCard(DB_DropCardDatas.tmpArray[i], (int)SizeEnum.small, true);
            else
                AddUnitCard(DB_DropCardDatas.tmpArray[i], (int)SizeEnum.small);
        }
    }

    /// <summary>
    /// When the pool is empty, a copy of poolObject is made under this object; otherwise the oldest
    /// pooled card is reused. AddUnitCard then reparents it to CardSlotTrf.
    /// </summary>
    public UnitCard PopObject() {
        UnitCard outPutObject;
        if (poolList.Count == 0) {
            outPutObject = Instantiate(poolObject.gameObject).GetComponent<UnitCard>();
            outPutObject.transform.parent = this.transform;

        } else {
            outPutObject = poolList[0];
            poolList.RemoveAt(0);
        }
        return outPutObject;
    }
    public void PushObject(UnitCard pushedObject) {
        poolList.Add(pushedObject);
    }

    /// <summary>
    /// Returns false once the saved level reaches the category's MaxLevel.
    /// </summary>
    public bool CheckIsNotMaxLevel() {
        CoolTimeStatus coolTimeStatus = GameControllUIPanel.GetInstance.GetCoolTimeStatus(myCategory);

        if (CoolTimeLevelValueSaver.GetValue() >= coolTimeStatus.MaxLevel)
            return false;
        else
            return true;
    }

    public void AddCoolTimeLevel() {
        SoundManager.GetInstance.upgradeSound.Play();
        CoolTimeLevelValueSaver.SetValue(CoolTimeLevelValueSaver.GetValue() + 1);
        SetCoolTimeByLevel();
    }

    /// <summary>
    /// Cooldown is Level1CoolTime minus level × ReduceTime, never below 1 s. For example, 5 - 3*0.5
    /// = 3.5, while level 10 gives 0, which is raised to 1. Only the full length changes; the
    /// running countdown keeps its value.
    /// </summary>
    public void SetCoolTimeByLevel(){
        CoolTimeStatus coolTimeStatus = GameControllUIPanel.GetInstance.GetCoolTimeStatus(myCategory);
        level0CoolTime = coolTimeStatus.Level1CoolTime;
        coolTimeReduceRate = coolTimeStatus.ReduceTime;
        if (level0CoolTime - (CoolTimeLevelValueSaver.GetValue() * coolTimeReduceRate) >= 1f) {
            nowCoolTimeValue = level0CoolTime - (CoolTimeLevelValueSaver.GetValue() * coolTimeReduceRate);
        } else {
            nowCoolTimeValue = 1f;
        }
    }

    /// <summary>
    /// On the next Gaming frame the value drops below zero, so cards generate at once.
    /// </summary>
    public void SetCoolTimeZero() {
        CoolTimeSet(0);
        //쿨타임
    }

    public void CardClear()
    {
        int tmpCount = haveCardStack.Count;
        // The count is taken first because PushCard shrinks the list, so index 0 is always the
        // next card.
        for (int i = 0; i < tmpCount; i++)
        {
            PushCard(haveCardStack[0]);
        }
        OverCardText.text = null;
    }

    /// <summary>
    /// After a generation the timer restarts at the full nowCoolTimeValue, and any overshoot below
    /// zero is dropped.
    /// </summary>
    void Update() {
        if (GameManager.GetInstance.gameState == GameState.Gaming && isGenUnlock) {
            CoolTimeSet(CoolTimeValue - Time.deltaTime);

            if (CoolTimeValue <= 0) {
                RandomGen();
                CoolTimeSet(nowCoolTimeValue);
            }
        }
    }

    private void CoolTimeSet(float targetCoolTime) {
        CoolTimeValue = targetCoolTime;
        // The fill is the share of time left, for example 2.5 / 5 = 0.5.
        CoolTimeImage.fillAmount = targetCoolTime / nowCoolTimeValue;
    }
    IEnumerator CoolTimeChecker() {
        while (true) {

            yield return null;
        }
    }
}
