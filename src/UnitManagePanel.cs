using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement ;
using DG.Tweening ;

/// <summary>
/// Debug scene switcher; loading a scene also hides this panel and shows the two linked objects.
/// </summary>
public class UnitManagePanel : MonoBehaviour {
    public GameObject myObject;
    public GameObject myObject2;
    public Text[] texts;

    /// <summary>
    /// i is a build index in the scene list.
    /// </summary>
    public void MoveStage(int i){
        SceneManager.LoadScene(i);
        gameObject.SetActive(false);
        myObject.SetActive(true);
        myObject2.SetActive(true);
    }
    public void DebugLevelUp(int targetIndex){
        //플러스 레벨
        UpgradeLevel(targetIndex,1);
    }
    public void DebugLevelDown(int targetIndex){
        UpgradeLevel(targetIndex, -1);

    }
    /// <summary>
    /// targetIndex is a colour of the unit cards, in the form DropCardColors.CardLevelUp takes;
    /// texts[targetIndex] shows the new level, counted from 1.
    /// </summary>
    public void UpgradeLevel(int targetIndex, int plusValue){
        UnitCardSlot unitSlot = GameControllUIPanel.GetInstance.unitCardSlots[(int)CardCategory.Unit];
        unitSlot.DB_DropCardDatas.CardLevelUp(targetIndex, plusValue);
        texts[targetIndex].text = "Level." + (unitSlot.DB_DropCardDatas.colorContentsInfos[targetIndex].Level + 1);
    }
}
