/*
 * On Start, spawns one build unit of GenColor and GenSize from the Build card slot's pool at this
 * position, sets its level, then deactivates itself.
 */
using UnityEngine;

public class AIMaker : MonoBehaviour {
    public int Level;
    public ColorEnum GenColor;
    public SizeEnum GenSize;
	// Use this for initialization

	void Start () {
        // Past loopEndStage, Level is replaced with loopEndStage.
        if (Singleton<GameManager>.GetInstance.NowStageNumber > Singleton<GameManager>.GetInstance.loopEndStage)
        {
            Level = Singleton<GameManager>.GetInstance.loopEndStage;
        }

        UnitInfo tmp = Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Build].DB_DropCardDatas.GetCardByIndexNumber((int)GenColor,(int)GenSize).TargetPoolManager.PopObject();
        tmp.ActiveObject(transform.position,false,null);
        tmp.myAIUnit.SetLevel(Level);
        this.gameObject.SetActive(false);	
	}
}
