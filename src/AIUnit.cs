/*
 * Drives a combat unit through Idle, Move, Attack and Death using a NavMeshAgent and an Animator.
 * DoGen sets walk speed and attack gap by colour, picks the side's mesh, enables navigation, then
 * after one second Init enters Move if the game is still running. The Move loop runs every half
 * second: it targets the nearest detected unit, or else the opposing Nexus, and switches to Attack
 * once in range. The Attack loop goes back to Move when the target gets too far away or after
 * repeated checks against the Nexus. SetUnitState stops whichever state coroutine is in
 * playingCoroutine, so only one state loop runs at a time. Stun, pause, attack wait, buffs and
 * poison each adjust animator speed, navigation or Power on their own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class AIUnit : AIObject {
    public ColorEnum myColor;
    public int sizeLevel;
    public Attacker myAttacker;
    public Animator myAnimator;
    public Detector myDetector;
    public Transform myTrf;
    public Transform myHeadTrf;
    public AIUnitState nowState;
    public DestroyableUnit myDestroyalbeUnit;
    public bool isPlayerUnit;
    private AIUnitState lastState;
    public SkinnedMeshRenderer myRen;
    public Mesh playerMesh;
    public Mesh enemyMesh;
    private WaitForSeconds ws;
    private WaitForSeconds searchWait;
    /// <summary>
    /// Set only when an enemy unit goes from Attack to Move. Nothing in this class clears it.
    /// </summary>
    public bool ChangeCheck;
    private Coroutine playingCoroutine;
    public DestroyableUnit target;
    public NavMeshAgent myNavAgent;
    public NavMeshObstacle myNavMeshObstacle;
    private Vector3 LastCorner;
    private float searchTime = 0.5f;
    public float AttackRadius = 1f;
    public float attackWaitTime = 1f;
    /// <summary>
    /// Shared by the Attack loop for both sides. It is reset only when it triggers.
    /// </summary>
    private int nexusStuckCheckCount;

    private bool isStun;
    private ParticleObject TmpParticle;
    private Coroutine offTimer;
    private ParticleObject buffParticle;
    public List<YellowMagicCircle> myBuffs;
    public float powerGrowthRate;
    public float hpGrowthRate;

    public ParticleObject TmpParticle2;
    private int poisonDamageCount = 0;

    public bool isWait = false;
    public bool isStop = false;

    public override bool GetIsPalyerUnit() {
        return isPlayerUnit;
    }

    public override void DoGen(bool isPlayers) {
        // Calling Awake directly rebuilds the cached waits and fills any missing references each
        // time the unit is generated.
        Awake();
        this.isPlayerUnit = isPlayers;
        // The colour, cast to an int, indexes the speed table, so speed and attack gap are set per
        // colour.
        this.myNavAgent.speed = Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.aiUnitSpeed[(int)myColor].WalkSpeed;
        this.attackWaitTime = Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.aiUnitSpeed[(int)myColor].attackWaitGap;
        if (isPlayerUnit) {
            myRen.sharedMesh = playerMesh;
        } else {
            myRen.sharedMesh = enemyMesh;
        }
        myAnimator.Play("Entry");
        OnNav();
        myDestroyalbeUnit.Init();
        // If the game is not in the Gaming state when the one-second entry delay ends, Init is
        // skipped and the unit stays where it is.
        StartCoroutine(AfterWaitTime());
    }

    public IEnumerator AfterWaitTime() {
        yield return new WaitForSeconds(1f);
        if (Singleton<GameManager>.GetInstance.gameState == GameState.Gaming) {
            Init();
        }
        yield break;
    }

    private void Awake() {
        ws = new WaitForSeconds(attackWaitTime);
        searchWait = new WaitForSeconds(searchTime);
        if (myTrf == null)
            myTrf = transform;
        if (myAttacker == null)
            myAttacker = GetComponent<Attacker>();
    }

    public void Init() {
        playingCoroutine = null;
        nowState = AIUnitState.Idle;
        OnNav();
        SetUnitStateMove();
    }

    public void SetUnitState(AIUnitState targetState) {
        // Clearing the attack wait here means an AttackWaitOff that is still pending from Invoke
        // finds isWait false and does nothing.
        if (isWait) {
            isWait = false;
            myAnimator.speed = 1f;
        }
        if(playingCoroutine != null) { 
            StopCoroutine(playingCoroutine);
        }
        lastState = nowState;
        nowState = targetState;
        if (lastState == AIUnitState.Attack && nowState == AIUnitState.Move) {
            if (!isPlayerUnit) {
                ChangeCheck = true;
            }
        }
    }

    public override void SetUnitStateIdle() {
        SetUnitState(AIUnitState.Idle);
        if (isPlayerUnit) {
            // A unit dances when the opposing Nexus has no HP left, otherwise it idles. Player
            // units check the enemy Nexus and enemy units check the player's Nexus.
            if (Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus.HP <= 0) {
                myAnimator.SetTrigger("DoDance");
            } else {
                myAnimator.SetTrigger("DoIdle");
            }
        } else {
            if (Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus.HP <= 0) {
                myAnimator.SetTrigger("DoDance");
            } else {
                myAnimator.SetTrigger("DoIdle");
            }
        }
        RemoveAllBuff();
        OffStun();
        NavStop();
    }

    private IEnumerator IdleUpdate() {
        while (true) {

            yield return null;
        }
    }

    public void SetTarget(DestroyableUnit unitt) {
        target = unitt;
        // The destination is set only while the agent is enabled. A null target clears the field
        // but leaves the old destination in place. The stopping distance keeps the agent
        // AttackRadius short of the target's centre.
        if(unitt != null && myNavAgent.enabled) {
            myNavAgent.stoppingDistance = AttackRadius;
            myNavAgent.destination = target.myTrf.position;
        }
    }

    public void SetUnitStateMove() {
        // If the game is not running, the unit goes to Idle instead of Move.
        if(Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming) {
            SetUnitStateIdle();
            return;
        }
        // When paused, the unit still enters Move and runs its loop, but the agent stays stopped.
        if (isStop) {
            NavStop();
        } else {
            OnNav();
        }
        SetUnitState(AIUnitState.Move);
        myAnimator.SetTrigger("DoWalk");
        playingCoroutine = StartCoroutine(MoveUpdate());
    }

    private IEnumerator MoveUpdate() {
        while (true) {
            if (isWait) {
                isWait = false;
                myAnimator.speed = 1f;
                myAnimator.SetTrigger("DoWalk");
            }
            // The target is chosen again every half second, so a newly detected unit replaces the
            // Nexus as the target.
            SetTarget(myDetector.GetNearestUnit());
            if (target == null) {
                if (isPlayerUnit) {
                    SetTarget(Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus);
                } else {
                    SetTarget(Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus);
                }
            }
            if (CalDistanceWithDestroyableUnit()) {
                SetUnitStateAttack();
            }
            yield return searchWait;
        }
    }

    private bool CalDistanceWithDestroyableUnit() {
        Vector3 myPosition = myTrf.position;
        myPosition.y = 0f;
        Vector3 targetPosition = target.myTrf.position;
        targetPosition.y = 0f;
        float normalDistance = Vector3.Distance(myPosition, targetPosition);
        // Distance is measured on the ground plane. For example, with AttackRadius 1 and a target
        // radius of 0.5, a distance of 1.4 is in range.
        float C_Distance = this.AttackRadius + target.attackedableRadius;
        if (normalDistance < C_Distance) {
            return true;
        }
        return false;
    }

    private bool CalDistanceWithDestroyableUnitX2() {
        Vector3 myPosition = myTrf.position;
        myPosition.y = 0f;
        Vector3 targetPosition = target.myTrf.position;
        targetPosition.y = 0f;
        float normalDistance = Vector3.Distance(myPosition, targetPosition);
        float C_Distance = this.AttackRadius + target.attackedableRadius;
        // The threshold here is double the attack threshold. With the same numbers, the unit
        // leaves Attack only past 3.0, so it does not switch states repeatedly between 1.5 and
        // 3.0.
        if (normalDistance > C_Distance * 2f) {
            return true;
        }
        return false;
    }

    private IEnumerator AttackUpdate() {
        // Waits one frame before the first check.
        yield return 0;
        while (true) {
            // While the animator is in the Walking state, an in-range target restarts Attack,
            // which sets the DoAttack trigger again. In any other animator state, only the
            // doubled-distance test applies.
            if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walking")) {
                if (CalDistanceWithDestroyableUnit()) {
                    SetUnitStateAttack();
                }
                if (isPlayerUnit) {
                    if (target == Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus) {
                        // nexusStuckCheckCount counts these checks against the Nexus and resets only
                        // here. On the fifth check (about 2.5 s at 0.5 s each) the unit goes back to Move.
                        if (4 < ++nexusStuckCheckCount) {
                            nexusStuckCheckCount = 0;
                            SetUnitStateMove();
                        }
                    }
                } else {
                    if (target == Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus) {
                        if (4 < ++nexusStuckCheckCount) {
                            nexusStuckCheckCount = 0;
                            SetUnitStateMove();
                        }
                    }
                }
            } else if (CalDistanceWithDestroyableUnitX2()) {
                SetUnitStateMove();
            }
            yield return searchWait;
        }
    }
    public void SetUnitStateAttack() {
        if (Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming) {
            SetUnitStateIdle();
            return;
        }
        // The agent is stopped before the state changes, so the unit stands still for the whole
        // attack. Move re-enables it through OnNav.
        NavStop();
        SetUnitState(AIUnitState.Attack);
        myAnimator.SetTrigger("DoAttack");
        playingCoroutine = StartCoroutine(AttackUpdate());
    }

    public void LookTarget() {
        myTrf.LookAt(target.myTrf);
    }

    public void PlayDeathAnimation() {
        if (isWait) {
            isWait = false;
            myAnimator.speed = 1f;
        }
        if (isStun) {
            OffStun();
        }
        // The state loop is stopped before the death trigger, so a pending Move or Attack check
        // cannot send the unit back into another state.
        if (playingCoroutine != null) {
            StopCoroutine(playingCoroutine);
        }
        Singleton<SoundManager>.GetInstance.unitDieSound.Play();
        RemoveAllBuff();
        myAnimator.SetTrigger("DoDead");
        nowState = AIUnitState.Death;
        // This disables the agent entirely, unlike NavStop, which only halts it. Only OnNav turns
        // it back on.
        AllNavOff();
    }

    public override void DoStun(float stunTime) {
        isStun = true;
        OnStun();
        // A new stun restarts the timer rather than adding to it. For example, a 2 s stun followed
        // after 1 s by a 0.5 s stun ends 0.5 s later.
        if(offTimer == null) {
            offTimer = StartCoroutine(OffStunAfterTime(stunTime));
        } else {
            StopCoroutine(offTimer);
            offTimer = StartCoroutine(OffStunAfterTime(stunTime));
        }
    }

    public void OnStun() {
        // The stun particle is taken from the pool only once, so repeated stuns reuse the one
        // already shown.
        if (TmpParticle == null) {
            TmpParticle = Singleton<CommonParticleManager>.GetInstance.BlueStunEffect.PopObject();
            TmpParticle.ActiveObject(myHeadTrf.position +new Vector3(0,1,0),null,true);
        }
        myAnimator.speed = 0f;
        NavStop();
    }
    public void OffStun() {
        // The isStun guard lets Idle and death call this when there is no stun without touching
        // the particle, animator or agent.
        if (isStun == true) {
            isStun = false;
            myAnimator.speed = 1f;
            NavPlay();

            TmpParticle.DisableObject();
            TmpParticle = null;
        }
    }

    private IEnumerator OffStunAfterTime(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        OffStun();
        yield break;
    }

    private void AllNavOff() {
        myNavAgent.enabled = false;
    }
    private void OnNav() {
        myNavAgent.enabled = true;
        myNavAgent.isStopped = false;
    }

    private void NavPlay() {
        myNavAgent.isStopped = false;
    }

    private void NavStop() {
        myNavAgent.isStopped = true;
    }

    public void SelfDestructAttack() {
        // BeforeDestroy runs only if the unit is not already dead. The poison burst happens in
        // either case.
        if (nowState != AIUnitState.Death) {
            myDestroyalbeUnit.BeforeDestroy();
        }
        myAttacker.SplashPoisonAttack();
    }

    public void BuffEffectOn() {
        // The buff particle comes from the pool for this unit's size and is attached to the unit's
        // transform.
        buffParticle = Singleton<CommonParticleManager>.GetInstance.BuffEffects[sizeLevel].PopObject();
        buffParticle.ActiveObject(myTrf.position, myTrf, true);
    }

    public void BuffEffectOff() {
        buffParticle.DisableObject();
    }

    public void AddBuff(YellowMagicCircle ymC, float BuffTime) {
        if(myBuffs.Count == 0) {
            BuffEffectOn();
        }
        // Buffs stack by multiplying. For example, Power 10 with buffs of 1.5 and 2 becomes 30,
        // and removing each buff divides by its factor again.
        myAttacker.Power *= ymC.myBuffInfo.Power;

        myBuffs.Add(ymC);
        StartCoroutine(RemoveBuffC(ymC, BuffTime));
    }

    private IEnumerator RemoveBuffC(YellowMagicCircle ymC, float BuffTime) {
        yield return new WaitForSeconds(BuffTime);
        RemoveBuff(ymC);
        yield break;
    }

    public void RemoveBuff(YellowMagicCircle ymC) {
        // The check lets timers of buffs already cleared by RemoveAllBuff finish without dividing
        // Power.
        if (myBuffs.Contains(ymC)) {
            myAttacker.Power *= 1f / ymC.myBuffInfo.Power;
            myBuffs.Remove(ymC);
            if (myBuffs.Count == 0) {
                BuffEffectOff();
            }
        }
    }

    public void RemoveBuff(int i) {
        // This has no Contains check and trusts the index. RemoveAllBuff uses it.
        myAttacker.Power *= 1f / myBuffs[i].myBuffInfo.Power;
        myBuffs.RemoveAt(i);
        if (myBuffs.Count == 0) {
            BuffEffectOff();
        }
    }

    private void RemoveAllBuff() {
        // The count is read once, and index 0 is removed each time, so the list ends empty and
        // each buff's factor is divided back out of Power.
        int Count = myBuffs.Count;
        for (int i = 0; i < Count; i += 1) {
            RemoveBuff(0);
        }
    }

    public override void SetLevel(int targetLevel) {
        Awake();
        AiUnitStatus unitStatus = Singleton<GameControllUIPanel>.GetInstance.GetUnitStatus(myColor);
        // The size multiplier scales both the base power and the base HP.
        myAttacker.level1Power = unitStatus.Level1Power * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        powerGrowthRate = unitStatus.PowerGrowthRate;
        myDestroyalbeUnit.level1HP = unitStatus.Level1Hp * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        hpGrowthRate = unitStatus.HpGrowthRate;
        // In the tutorial, level and gem bonuses are ignored and units keep their level-one stats.
        if (Singleton<GameManager>.GetInstance.isTutorialScene) {
            myAttacker.SetPower(myAttacker.level1Power);
            myDestroyalbeUnit.FullHP = myDestroyalbeUnit.level1HP;
            myDestroyalbeUnit.HPSet();
        } else {
            if (isPlayerUnit) {
                // For example, with level1Power 50, a gem percentage of 1.2, level 2 and a growth
                // rate of 0.1, player power is 50 * 1.2 * 1.2 = 72. Enemy power has no gem factor
                // and would be 60.
                myAttacker.SetPower(myAttacker.level1Power * Singleton<ValueManager>.GetInstance.GetGemPercantage(myColor) * (1 + targetLevel * powerGrowthRate));
            } else {
                myAttacker.SetPower(myAttacker.level1Power * (1 + targetLevel * powerGrowthRate));
            }
            if (isPlayerUnit) {
                myDestroyalbeUnit.FullHP = myDestroyalbeUnit.level1HP * Singleton<ValueManager>.GetInstance.GetGemPercantage(myColor) * (1 + hpGrowthRate * targetLevel);
            } else {
                myDestroyalbeUnit.FullHP = myDestroyalbeUnit.level1HP * (1 + hpGrowthRate * targetLevel);
            }
            myDestroyalbeUnit.HPSet();
        }
    }

    public void PoisonEffectOn() {
        // poisonDamageCount counts the running poison coroutines. The particle appears with the
        // first one and goes away when the last one ends.
        if (poisonDamageCount == 0 && TmpParticle2 == null) {
            TmpParticle2 = Singleton<CommonParticleManager>.GetInstance.PoisonEffect.PopObject();
            TmpParticle2.ActiveObject(myHeadTrf.position + new Vector3(0, 1, 0), myHeadTrf, true);
        }
        poisonDamageCount++;        
    }
    public void PoisonEffectOff() {
        poisonDamageCount--;
        if(poisonDamageCount == 0) {
            TmpParticle2.DisableObject();
            // The scale is reset before the particle goes back to the pool.
            TmpParticle2.myTrf.localScale = Vector3.one;
            TmpParticle2 = null;
        }
    }

    public void AddPoisionStack(float Damage, float GapTime, int loopCount) {
        StartCoroutine(PoisonCor(Damage, GapTime, loopCount));
    }

    public void AttackWaitOn() {
        if(nowState == AIUnitState.Attack) {
            myAnimator.speed = 0f;
            isWait = true;
            // The animator resumes after attackWaitTime unless a stun or a pause still holds its
            // speed at zero.
            Invoke("AttackWaitOff", attackWaitTime);
        }
    }

    public void AttackWaitOff() {
        if (isWait) {
            isWait = false;
            if(isStun == false && isStop == false) {
                myAnimator.speed = 1f;
            }
        }
    }

    private IEnumerator PoisonCor(float Damage, float GapTime, int loopCount) {
        PoisonEffectOn();
        WaitForSeconds GapTimeW = new WaitForSeconds(GapTime);
        // The death check runs before each wait, and damage follows each wait. For example, a
        // Damage of 10 with a 0.5 s gap and 4 loops deals 40 over two seconds.
        for (int i = 0; i < loopCount; i++) {
            if (nowState == AIUnitState.Death) {
                PoisonEffectOff();
                yield break;
            }
            yield return GapTimeW;
            myDestroyalbeUnit.BeAttacked(Damage);
        }
        PoisonEffectOff();
        yield break;
    }

    /// <summary>
    /// The agent is stopped only in Move, because Attack has already stopped it.
    /// </summary>
    public override void StopOn() {
        isStop = true;
        if(nowState == AIUnitState.Move) {
            NavStop();
        }
        myAnimator.speed = 0f;
    }

    public override void StopOff() {
        isStop = false;
        if(nowState == AIUnitState.Move) {
            NavPlay();
        }
        myAnimator.speed = 1f;
    }
}
