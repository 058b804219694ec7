/*
 * Tracks health for a unit that can be destroyed and keeps it registered in the field manager's
 * player or enemy list, so splash attacks and detectors can find it. Init registers the unit by
 * its AI's side and fills HP. The two attack methods subtract damage, show a damage number and, at
 * zero, run the death event and unregister the unit. instantPush or AfterDestroy then pools or
 * deactivates the object. Stun, buff and poison requests are passed on only to an AI whose type is
 * exactly AIUnit.
 */
using System.Collections.Generic;using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using DG.Tweening;

//파괴가능한 유닛
public class DestroyableUnit : MonoBehaviour
{
    public UnitInfo myUnitInfo;
    public AIObject myAiUnit;
    
    public Transform myTrf;
    public Transform waistTrf;
    public float HP;

    [HideInInspector]
    public float tmpDistance;
    
    [SerializeField]
    public UnityEvent DeathAnimation;
    
    public float level1HP = 100;
    public float FullHP = 100;
    public float attackedableRadius = 1;

    /// <summary>
    /// Divisor for magic damage: a rate of 2 halves it, and 0 makes the unit take no magic damage
    /// at all.
    /// </summary>
    public float GetMagicDamageRate = 1;


    public void Init()
    {
        if (myTrf == null)
        {
            myTrf = transform;
        }

        if (myAiUnit != null)
        {
            if (myAiUnit.GetIsPalyerUnit())
            {
                FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.AddDestroyableUnit(this);
            }
            else
            {
                FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.AddDestroyableUnit(this);
            }
        }
        
        HPSet();
    }

    public void HPSet()
    {
        HP = FullHP;
    }

    
    /// <summary>
    /// Gives 0 to 1 while the unit is alive; after RemoveUnitInfo sets HP to -1, this goes
    /// negative.
    /// </summary>
    public float HpRate()
    {
        return HP / FullHP;
    }

    //데미지 계산
    public bool BeMagicAttacked(float getDamage)
    {
        // Returns true when the unit is dead, whether it was already at or below zero HP or this
        // hit killed it. Example: 30 damage at rate 2 removes 15 HP and shows 15.
        if (HP > 0)
        {
            if (GetMagicDamageRate != 0)
            {
                HP -= (getDamage/GetMagicDamageRate);
                var tmpDamagefont = CommonParticleManager.GetInstance.damageFontPoolManager.PopObject();
                tmpDamagefont.ActiveObject(myTrf, getDamage / (GetMagicDamageRate));
            }

            if (HP <=0)
            {
                // HP is clamped to zero before the death event, and RemoveUnitInfo then sets it to
                // -1, so later hits fall through to return true.
                HP = 0;
                BeforeDestroy();
                return true;
            }
            
            return false;
        }
        return true;

    }

    public bool BeAttacked(float getDamage)
    {
        
        // Physical damage ignores GetMagicDamageRate and shows its number at waistTrf instead of
        // myTrf. It returns true for a dead unit, as the magic version does.
        if (HP > 0)
        {
            HP -= (getDamage);
            
            var tmpDamagefont = CommonParticleManager.GetInstance.damageFontPoolManager.PopObject();
            tmpDamagefont.ActiveObject(waistTrf, getDamage);
            
            if (HP <=0)
            {
                HP = 0;
                BeforeDestroy();
                return true;
            }
            
            return false;
        }
        return true;
    }

    //죽을 때
    public void BeforeDestroy()
    {
        // Death event listeners run while the unit is still in its side's list.
        DeathAnimation.Invoke();

        RemoveUnitInfo();
    }

    public void RemoveUnitInfo()
    {
        // -1 marks the unit as dead, so the HP > 0 checks in both attack methods reject further
        // damage.
        HP = -1;
        
        if (myAiUnit != null)
        {
            if (myAiUnit.GetIsPalyerUnit())
            {
                FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.RemoveDestroyableUnit(this);
            }
            else
            {
                FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.RemoveDestroyableUnit(this);
            }
        }
    }

    //애니메이션 끝날 때 하는 것
    public void instantPush()
    {
        // A unit without a UnitInfo is not pooled and is only deactivated; a pooled unit goes back
        // through DisableObject.
        if (myUnitInfo == null)
        {
            RemoveUnitInfo();

            gameObject.SetActive(false);
        }
        else
        {
            RemoveUnitInfo();
            
            myUnitInfo.DisableObject();
            
            

        }
    }

    public void AfterDestroy()
    {
        // The body sinks to y = -5 at a speed of 4 units per second, so the time depends on its
        // height. It is then deactivated or pooled as in instantPush, but RemoveUnitInfo is not
        // called here.
        myTrf.DOMoveY(-5, 4).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            if (myUnitInfo == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                myUnitInfo.DisableObject();
            }
        });
    }

    public void SetIdle()
    {
        myAiUnit.SetUnitStateIdle();
    }

    public void SetStopOn()
    {
        myAiUnit.StopOn();
    }

    public void SetStopOff()
    {
        myAiUnit.StopOff();
    }

    public void SetStun(float stunTime)
    {
        // The type check is exact: subclasses of AIUnit and other AIObjects do not receive the
        // stun.
        if (myAiUnit.GetType() == typeof(AIUnit))
        {
            myAiUnit.DoStun(stunTime);    
        }
    }

    public void AddBuff(YellowMagicCircle yMC, float BuffTime)
    {
        if (myAiUnit != null)
        {
            if (myAiUnit.GetType() == typeof(AIUnit))
            {
                var tmpUnit = myAiUnit as AIUnit;
                tmpUnit.AddBuff(yMC, BuffTime);
            }   
        }
    }
    
    public void AddPoison(float Damage, float GapTime, int loopCount)
    {
        if (myAiUnit != null)
        {
            if (myAiUnit.GetType() == typeof(AIUnit))
            {
                var tmpUnit = myAiUnit as AIUnit;
                tmpUnit.AddPoisionStack(Damage, GapTime, loopCount);
            }   
        }
    }

}
