/*
 * Runs a second scripted tutorial as one coroutine that deals cards, waits each frame for card
 * stacks, unit counts or enemy nexus HP to reach a target, and overwrites field units' HP between
 * steps. It covers two Unit cards, a burst of eight Build cards, a pointed Build placement, an
 * attack on the enemy nexus and a Skill cast on a player unit. Update ends it early when the game
 * state is NotGaming, and OffTutorial cleans up once, guarded by TutorialModeOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Tutorial02 : MonoBehaviour
{

    public AINexus enemyNexus;

    Coroutine tC;

    bool TutorialModeOn;

    // Use this for initialization
    void Start()
    {
        OnTutorial();
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming)
        {
            OffTutorial();
        }
    }

    IEnumerator Tuto02()
    {
        // Waits one frame before reading any singleton state.
        yield return null;

        TutorialPanel tmpTTP = Singleton<GameControllUIPanel>.GetInstance.tutorialPanel;

        Vector3 dragPosition = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.myTrf.position + Vector3.left * 8;

        // Maximum and current HP are set together, so the player nexus starts full at 7777.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.FullHP = 7777;
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.HP = 7777;

        AddUnitCard(CardCategory.Unit, ColorEnum.Red, 0);

        // Every enemy already on the field drops to HP 1 before the first card is played.
        for(int a=0; a< Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count; a++)
        {
            Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList[a].HP = 1;
        }

        // Waits for the red card to be played, then for every player unit to be gone.
        while (true)
        {
            if(CheckEmptySlot(CardCategory.Unit))
            {
                break;
            }

            yield return null;
        }

        while (true)
        {
            if(CheckPlayerAllDie())
            {
                break;
            }

            yield return null;
        }

        AddUnitCard(CardCategory.Unit, ColorEnum.Yellow, 0);

        while (true)
        {
            if (CheckEmptySlot(CardCategory.Unit))
            {
                break;
            }

            yield return null;
        }

        // Breaks only on an enemy count of exactly one.
        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == 1)
            {
                break;
            }

            yield return null;
        }

        // Whatever enemies remain get 9999 HP, then the coroutine waits for the player side to
        // empty.
        for (int a = 0; a < Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count; a++)
        {
            Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList[a].HP = 9999;
        }

        while (true)
        {
            if (CheckPlayerAllDie())
            {
                break;
            }

            yield return null;
        }
  
        // Deals eight yellow size-0 Build cards 0.1 s apart, 0.8 s in all, then waits for the
        // Build stack to empty.
        for(int a=0; a < 8; a++)
        {
            AddUnitCard(CardCategory.Build, ColorEnum.Yellow, 0);

            yield return new WaitForSeconds(0.1f);
        }

        while (true)
        {
            if (CheckEmptySlot(CardCategory.Build))
            {
                break;
            }

            yield return null;
        }

        // Enemy index 0 must exist here; it drops to HP 1.
        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList[0].HP = 1;

        AddUnitCard(CardCategory.Build, ColorEnum.Red, 2);

        yield return new WaitForSeconds(0.5f);

        // Points the red size-2 Build card at world position (8, 0, 0).
        DragIconOn(CardCategory.Build, 0, Vector3.right * 8);

        while (true)
        {
            if (CheckEmptySlot(CardCategory.Build))
            {
                break;
            }

            yield return null;
        }

        DragIconOff();

        // After placement, player unit index 2 is moved to the pointer's target, so at least three
        // player units must exist by then.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[2].myTrf.position = Vector3.right * 8;
 
        while (true)
        {
            if (CheckEnemyAllDie())
            {
                break;
            }

            yield return null;
        }

        AddUnitCard(CardCategory.Unit, ColorEnum.Blue, 2);

        // The step ends on the first frame the enemy nexus HP falls below this reading.
        float lastHP = Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus.HP;
      
        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus.HP < lastHP)
            {

                break;
            }

            yield return null;
        }

        // Player units are held while a yellow size-1 Skill card is dealt.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.StopOnAll();

        AddUnitCard(CardCategory.Skill, ColorEnum.Yellow, 1);

        yield return new WaitForSeconds(0.5f);

        // Targets player unit index 3, so at least four player units must exist.
        DragIconOn(CardCategory.Skill, 0, Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[3].myTrf.position);

        while (true)
        {
            if (CheckEmptySlot(CardCategory.Skill))
            {
                break;
            }

            yield return null;
        }

        // Released once the Skill card leaves the stack; then the pointer is hidden and the
        // tutorial ends.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.StopOffAll();

        DragIconOff();

        OffTutorial();

        yield break;
    }

    void OnTutorial()
    {
        TutorialModeOn = true;

        tC = StartCoroutine(Tuto02());
    }

    /// <summary>
    /// Clearing TutorialModeOn first makes the cleanup run at most once.
    /// </summary>
    void OffTutorial()
    {
        if (TutorialModeOn)
        {
            TutorialModeOn = false;

            StopCoroutine(tC);

            Singleton<GameControllUIPanel>.GetInstance.GenCardUnlock();
            Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus.GetComponent<AINexus>().GenStart();
            Singleton<GameManager>.GetInstance.isTutorialScene = false;

            DragIconOff();
        }
    }



    void DragIconOn(CardCategory cardCategory, int index, Vector3 targetPosition)
    {
        // A card the player has already dragged, before its pointer showed, gets no pointer.
        if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack.Count <= index)
        {
            return;
        }
        // Hands the card's sprite and myTrf plus the world target to the panel.
        Singleton<GameControllUIPanel>.GetInstance.tutorialPanel.SetTargetPosition(Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack[index].myImage.sprite, Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack[index].myTrf, targetPosition);
    }

    void DragIconOff()
    {
        Singleton<GameControllUIPanel>.GetInstance.tutorialPanel.OffTween();
    }

    public bool CheckEnemyAllDie()
    {
        return Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == 0;
    }

    public bool CheckPlayerAllDie()
    {
        return Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count == 0;
    }

    /// <summary>
    /// Query helpers: true when the named list or stack has no entries.
    /// </summary>
    public bool CheckEmptySlot(CardCategory cardCategory)
    {
        return Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack.Count == 0;
    }

    /// <summary>
    /// Converts the color to its int value and passes true as the last argument, unlike the direct
    /// calls in Tutorial01, which pass enums and false.
    /// </summary>
    void AddUnitCard(CardCategory cardCategory, ColorEnum colorE, int size = 0)
    {
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].AddUnitCard((int)colorE, size, true);
    }
}
