/*
 * A yellow building block. When generated, it takes its side, moves up by StartRelativePosition
 * and widens the shared generation area by addLevel. AfterDestroy plays a burst particle and takes
 * the same addLevel back. Its HP comes from the yellow building status, scaled by size and level.
 * It has no AI, so idle, stop and stun do nothing.
 */
using UnityEngine;

public class AIYellowBox : AIObject {
    public int sizeLevel;
    public Vector3 StartRelativePosition = new Vector3(0, 5, 0);
    public int addLevel = 1;
    public float boomParticleSize = 1f;
    public DestroyableUnit myDestroyableUnit;
    public ParticlePoolManager myDeathParticle;
    public bool isPlayerUnit;
    public float hpGrowthRate;
    
    public override void DoGen(bool isPlayers) {
        this.isPlayerUnit = isPlayers;
        if(myDestroyableUnit == null)
            myDestroyableUnit = GetComponent<DestroyableUnit>();
        myDestroyableUnit.Init();
        // The move is relative, so every DoGen call raises the block by the offset again.
        transform.position += StartRelativePosition;
        // Each DoGen must be matched by one AfterDestroy, which subtracts the same addLevel.
        // Generating twice without a destroy widens the area twice.
        Singleton<FiledObjectManager>.GetInstance.myGenArea.PlusGenArea(addLevel);
        Singleton<SoundManager>.GetInstance.yellowTowerGenSound.Play();
    }

    public void AfterDestroy() {
        ParticleObject tmp = myDeathParticle.PopObject();
        tmp.ActiveObject(transform.position, boomParticleSize);
        Singleton<FiledObjectManager>.GetInstance.myGenArea.PlusGenArea(-addLevel);
    }

    public override bool GetIsPalyerUnit() {
        return isPlayerUnit;
    }

    public override void DoStun(float stunTime) {

    }

    public override void SetLevel(int targetLevel) {
        AiUnitStatus buildStatus = Singleton<GameControllUIPanel>.GetInstance.GetBuildStatus(ColorEnum.Yellow);
        myDestroyableUnit.level1HP = buildStatus.Level1Hp * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        hpGrowthRate = buildStatus.HpGrowthRate;
        if (Singleton<GameManager>.GetInstance.isTutorialScene) {
            myDestroyableUnit.FullHP = myDestroyableUnit.level1HP;
        } else {
            // For example, with level1HP 300, hpGrowthRate 0.2 and level 5, FullHP is 300 * 2 =
            // 600.
            myDestroyableUnit.FullHP = myDestroyableUnit.level1HP * (1 + targetLevel * hpGrowthRate);
        }
        
    }

    public override void SetUnitStateIdle() {
        //NoneedAI
    }

    public override void StopOn() {
    }

    public override void StopOff() {
    }
}
