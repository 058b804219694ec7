/*
 * Runs a third scripted tutorial as one coroutine, using the enemy nexus plus a left and a right
 * enemy generator. It deals Unit, Skill and Build cards, points at drop targets, holds and
 * releases both sides together through StopOnAll and StopOffAll, and waits each frame for enemy
 * counts, card stacks or player nexus HP to reach a target. Update ends it early when the game
 * state is NotGaming; OffTutorial cleans up once and also calls GenStartt on both generators.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Tutorial03 : MonoBehaviour
{

    public AINexus enemyNexus;
    /// <summary>
    /// Side generators each spawn one wave midway through and are restarted by OffTutorial.
    /// </summary>
    public AIGeneratorBuild enemyGenerLeft;
    public AIGeneratorBuild enemyGenerRight;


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

    IEnumerator Tuto03()
    {
        // Waits one frame before reading any singleton state.
        yield return null;
    
        // A blue size-1 Unit card is dealt a second before the player nexus is set to 7777 HP.
        AddUnitCard(CardCategory.Unit, ColorEnum.Blue, 1);

        yield return new WaitForSeconds(1f);

        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.FullHP = 7777;
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.HP = 7777;

        // The pointer to (0, 0, -40) is set before both sides are held; both are released once the
        // card is played.
        DragIconOn(CardCategory.Unit, 0, Vector3.back * 40);

        StopOnAll();

        while (true)
        {
            if (CheckEmptySlot(CardCategory.Unit))
            {
                break;
            }

            yield return null;
        }

        DragIconOff();

        StopOffAll();

        // Breaks only when exactly two enemies are on the field.
        while (true)
        {
            if(CheckEnemyCount(2))
            {
                break;
            }

            yield return null;
        }

        // Each side generator gets Vector3.back * 4 as its position argument and 1 as its last
        // argument; every player unit then drops to HP 1.
        enemyGenerLeft.EnemyGen(Vector3.back * 4, ColorEnum.Blue, 1);
        enemyGenerRight.EnemyGen(Vector3.back * 4, ColorEnum.Blue, 1);

        SetAllPlayerHP(1);

        while (true)
        {
            if (CheckPlayerAllDie())
            {
                break;
            }

            yield return null;
        }
    
        // Enemies drop to HP 1 only after every player unit is gone.
        SetAllEnemyHP(1);

        // Read after that HP change; the step ends on the first frame the player nexus HP is
        // lower.
        float lastHP = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.HP;

        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.HP < lastHP)
            {

                break;
            }

            yield return null;
        }

        AddUnitCard(CardCategory.Skill, ColorEnum.Blue, 1);

        yield return new WaitForSeconds(0.5f);

        // Enemy index 2 must exist; the Build pointer below reads index 2 again, so its target
        // comes from the list as it is then.
        DragIconOn(CardCategory.Skill, 0, Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList[2].myTrf.position);

        while (true)
        {
            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Skill].haveCardStack.Count == 0)
            {
                break;
            }

            yield return null;
        }

        DragIconOff();

        AddUnitCard(CardCategory.Build, ColorEnum.Blue, 1);

        yield return new WaitForSeconds(0.5f);

        DragIconOn(CardCategory.Build, 0, Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList[2].myTrf.position);

        while (true)
        {
            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Build].haveCardStack.Count == 0)
            {
                break;
            }

            yield return null;
        }

        DragIconOff();

        // Until exactly two enemies remain, an empty Build stack gets a new blue size-1 card each
        // frame.
        while (true)
        {
            if (CheckEnemyCount(2))
            {
                break;
            }

            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Build].haveCardStack.Count == 0)
            {
                AddUnitCard(CardCategory.Build, ColorEnum.Blue, 1);
            }

            yield return null;
        }

        AddUnitCard(CardCategory.Skill, ColorEnum.Red, 1);

        yield return new WaitForSeconds(0.5f);

        // The last Skill card is pointed at the right generator's position.
        DragIconOn(CardCategory.Skill, 0, enemyGenerRight.transform.position);

        while (true)
        {
            if (CheckEmptySlot(CardCategory.Skill))
            {
                break;
            }

            yield return null;
        }

        DragIconOff();

        OffTutorial();

        yield break;
    }

    void OnTutorial()
    {
        TutorialModeOn = true;

        tC = StartCoroutine(Tuto03());
    }

    /// <summary>
    /// Runs at most once per OnTutorial, since the flag is cleared first; besides the shared
    /// cleanup it calls GenStartt on both side generators.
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

            enemyGenerLeft.GenStartt();
            enemyGenerRight.GenStartt();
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

    /// <summary>
    /// Holds or releases enemy and player units together, enemies first in each case.
    /// </summary>
    public void StopOnAll()
    {
        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOnAll();
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.StopOnAll();
    }

    public void StopOffAll()
    {
        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOffAll();
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.StopOffAll();
    }


    /// <summary>
    /// Overwrites HP on each unit in the list; an empty list leaves nothing to change.
    /// </summary>
    public void SetAllEnemyHP(float HPValue)
    {
        for (int a = 0; a < Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count; a++)
        {
            Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList[a].HP = HPValue;
        }
    }

    public void SetAllPlayerHP(float HPValue)
    {
        for (int a = 0; a < Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count; a++)
        {
            Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[a].HP = HPValue;
        }
    }

    /// <summary>
    /// Exact match, so a count above or below the target returns false.
    /// </summary>
    public bool CheckEnemyCount(int count)
    {
        return Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == count;
    }

    public bool CheckEnemyAllDie()
    {
        return Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == 0;
    }

    public bool CheckPlayerAllDie()
    {
        return Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count == 0;
    }

    public bool CheckEmptySlot(CardCategory cardCategory)
    {
        return Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack.Count == 0;
    }

    /// <summary>
    /// Converts the color to its int value and passes true as the last argument, as Tutorial02
    /// does.
    /// </summary>
    void AddUnitCard(CardCategory cardCategory, ColorEnum colorE, int size = 0)
    {
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].AddUnitCard((int)colorE, size, true);
    }
}
