/*
 * Runs a scripted first tutorial as one coroutine that deals cards, points at them with the
 * tutorial panel, and waits frame by frame until field or card-stack counts reach a target before
 * the next step. Between steps it toggles units with StopOnAll and StopOffAll, overwrites unit HP
 * to decide which side's units fall, and spawns waves from the enemy nexus. Update ends it early
 * once the game state is NotGaming; OffTutorial runs its cleanup once, guarded by TutorialModeOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Tutorial01 : MonoBehaviour
{

    /// <summary>
    /// Spawn anchor; each EnemyGen call places a wave 16 or 48 units behind this nexus along -z.
    /// </summary>
    public AINexus enemyNexus;

    /// <summary>
    /// Handle of the running Tuto01 coroutine, kept so OffTutorial can stop it.
    /// </summary>
    Coroutine tC;

    /// <summary>
    /// Set by OnTutorial and cleared on the first OffTutorial call, so the cleanup cannot run
    /// twice.
    /// </summary>
    bool TutorialModeOn;

	// Use this for initialization
	void Start ()
    {
        OnTutorial();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Checked every frame; after the first cleanup the call does nothing.
        if (Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming)
        {
            OffTutorial();
        }
    }

    IEnumerator Tuto01()
    {
        // Waits one frame before reading any singleton state.
        yield return null;
       
        TutorialPanel tmpTTP = Singleton<GameControllUIPanel>.GetInstance.tutorialPanel;

        Vector3 dragPosition = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.myTrf.position + Vector3.left * 8;

        // Both maximum and current HP are set, so the player nexus starts full at 7777.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.FullHP = 7777;
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.HP = 7777;

        // First wave passes 0 as the last argument; later calls pass 1, 0 and 2.
        enemyNexus.EnemyGen(enemyNexus.transform.position + Vector3.back * 16, ColorEnum.Blue, 0);

        yield return new WaitForSeconds(2f);

        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].AddUnitCard(ColorEnum.Red, SizeEnum.small, false);
        // Enemies are held while the first card is dealt and pointed at, and released once a
        // player unit is placed.
        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOnAll();

        yield return new WaitForSeconds(0.5f);

        // Points from Unit card 0 to 8 units left of the player nexus.
        DragIconOn(CardCategory.Unit, 0, Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.myTrf.position + Vector3.left * 8);

        // Ends once any player unit exists; index 0 of the player list is then treated as the
        // placed unit.
        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count > 0)
            {
                break;
            }

            yield return null;
        }

        tmpTTP.OffTween();

        // With the unit at 9999 HP the released enemies fight it; once none is left it drops to HP
        // 1, wave 1 spawns, and the next loop waits until no player unit remains.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[0].HP = 9999;

        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOffAll();

        while (true)
        {
            if(Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == 0)
            {
                Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[0].HP = 1;
                enemyNexus.EnemyGen(enemyNexus.transform.position + Vector3.back * 16, ColorEnum.Blue, 1);
               
                break;
            }

            yield return null;
        }

        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count == 0)
            {
                break;
            }

            yield return null;
        }

        // Enemies are held again while three more Unit cards are dealt.
        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOnAll();

        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].AddUnitCard(ColorEnum.Red, SizeEnum.small, false);
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].AddUnitCard(ColorEnum.Yellow, SizeEnum.small, false);
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].AddUnitCard(ColorEnum.Red, SizeEnum.small, false);

        // Locking stack indices 0 and 2 leaves the yellow card at index 1 as the unlocked one the
        // pointer shows next.
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].haveCardStack[0].isLock = true;
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].haveCardStack[2].isLock = true;

        yield return new WaitForSeconds(0.5f);

        // The coroutine yields each frame until the panel clears isExplainPanelOn.
        tmpTTP.ExplainPanelOn();

        while (true)
        {
            if (tmpTTP.isExplainPanelOn)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        DragIconOn(CardCategory.Unit, 1, Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.myTrf.position + Vector3.left * 8);

        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count > 0)
            {
                break;
            }

            yield return null;
        }

        tmpTTP.OffTween();

        // Player units are held, the unit just placed drops to HP 1, and card 0 is unlocked before
        // the pointer moves to it.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.StopOnAll();

        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[0].HP = 1;

        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].haveCardStack[0].isLock = false;

        yield return new WaitForSeconds(0.5f);

        DragIconOn(CardCategory.Unit, 0, Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.myTrf.position + Vector3.left * 8);

        // Waits until the Unit stack is empty, not just until the pointed card is played.
        while (true)
        {
            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].haveCardStack.Count == 0)
            {
                break;
            }

            yield return null;
        }

        // The second entry in the player list gets 9999 HP before both sides are released.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[1].HP = 9999;

        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.StopOffAll();

        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOffAll();

        DragIconOff();

        while (true)
        {
            // When the enemies are gone every player unit drops to HP 1 and another wave spawns;
            // the next loop waits until no player unit remains.
            if (Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == 0)
            {
                for (int a = 0; a < Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count; a++)
                {
                    Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[a].HP = 1;
                }

                enemyNexus.EnemyGen(enemyNexus.transform.position + Vector3.back * 16, ColorEnum.Blue, 0);

                break;
            }

            yield return null;
        }

        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count == 0)
            {
                break;
            }

            yield return null;
        }

        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOnAll();

        // Build phase: enemies held, one red Build card dealt and pointed at the same spot left of
        // the nexus.
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Build].AddUnitCard(ColorEnum.Red, SizeEnum.small, false);

        yield return new WaitForSeconds(0.5f);

        DragIconOn(CardCategory.Build, 0, Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.myTrf.position + Vector3.left * 8);

        while (true)
        {
            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Build].haveCardStack.Count == 0)
            {
                break;
            }

            yield return null;
        }

        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.StopOffAll();

        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOffAll();

        DragIconOff();

        // Index 0 of the player list must carry an AICannon here, since the GetComponent result is
        // used directly; it gets TutoModeOn and 9999 HP while the enemies are fought.
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[0].GetComponent<AICannon>().TutoModeOn();
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[0].HP = 9999;

        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == 0)
            {
                break;
            }

            yield return null;
        }

        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList[0].HP = 1;

        // After the player unit drops to HP 1, a wave with last argument 2 spawns 48 units back,
        // three times the earlier 16.
        enemyNexus.EnemyGen(enemyNexus.transform.position + Vector3.back * 48, ColorEnum.Blue, 2);

        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.DestroyableUnitList.Count == 0)
            {
                break;
            }

            yield return null;
        }

        // Skill phase: enemies held and one red Skill card dealt.
        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOnAll();

        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Skill].AddUnitCard(ColorEnum.Red, SizeEnum.small, false);

        yield return new WaitForSeconds(0.5f);

        // Targets the first listed enemy, so at least one enemy must be on the field now.
        DragIconOn(CardCategory.Skill, 0, Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList[0].myTrf.position);

        while (true)
        {
            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Skill].haveCardStack.Count == 0)
            {
                // Enemies are released as soon as the Skill card leaves the stack.
                Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.StopOffAll();
                break;
            }

            yield return null;
        }

        DragIconOff();

        // Until no enemy remains, an empty Skill stack gets a new red card each frame, so the
        // player can keep casting.
        while (true)
        {
            if (Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.DestroyableUnitList.Count == 0)
            {
                break;
            }

            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Skill].haveCardStack.Count == 0)
            {
                Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Skill].AddUnitCard(ColorEnum.Red, SizeEnum.small, false);
            }

            yield return null;
        }

        // Normal end; Update can also reach OffTutorial first if the game stops.
        OffTutorial();

        yield break;
    }

    /// <summary>
    /// The flag is set before the coroutine starts, so OffTutorial will act on it.
    /// </summary>
    void OnTutorial()
    {
        TutorialModeOn = true;

        tC = StartCoroutine(Tuto01());
    }

    /// <summary>
    /// Clearing TutorialModeOn before anything else makes this run at most once per OnTutorial.
    /// </summary>
    void OffTutorial()
    {
        if(TutorialModeOn)
        {
            TutorialModeOn = false;

            StopCoroutine(tC);

            Singleton<GameControllUIPanel>.GetInstance.GenCardUnlock();
            Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus.GetComponent<AINexus>().GenStart();
            Singleton<GameManager>.GetInstance.isTutorialScene = false;

            DragIconOff();
        }
    }

   

    /// <summary>
    /// unitCardSlots is indexed by the category's integer value, so enum order must match slot
    /// order.
    /// </summary>
    void DragIconOn(CardCategory cardCategory, int index, Vector3 targetPosition)
    {
        // A card the player has already dragged, before its pointer showed, gets no pointer.
        if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack.Count <= index)
        {
            return;
        }
        // Hands the card's sprite and myTrf plus the world target to the panel; DragIconOff hides
        // the pointer again.
        Singleton<GameControllUIPanel>.GetInstance.tutorialPanel.SetTargetPosition(Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack[index].myImage.sprite, Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)cardCategory].haveCardStack[index].myTrf, targetPosition);
    }

    void DragIconOff()
    {
        Singleton<GameControllUIPanel>.GetInstance.tutorialPanel.OffTween();
    }

    /// <summary>
    /// Query helpers: each is true when the named field list or card stack has no entries.
    /// </summary>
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

}
