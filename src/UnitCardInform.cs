/*
 * Serializable card-color data saved through ObscuredPrefs. ColorContentsInfo holds one color's
 * level and its cards ordered by size, and stores the level under a prefix plus the color's enum
 * name. DropCardColors holds every color plus equipCardNumbers, which maps each equip slot to a
 * color index and is stored per slot index. Card lookups index by color first, then by size.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using CodeStage.AntiCheat.ObscuredTypes;

#region CLASS
[System.Serializable]
public struct ColorContentsInfo
{
    public ColorEnum myColorEnum;
     public int Level;
    
     /// <summary>
     /// Indexed by a card's size level.
     /// </summary>
     public UnitCard[] SameColorCardSizeArray;

    //저장할 때 쓰이는 프리픽스
    [SerializeField]
    string SaveLevelKeyName;

    public BoolSaver isUsable;
    public void SaveLevelValue()
    {
        // The key is the prefix followed by the enum name, such as Red.
        ObscuredPrefs.SetInt(SaveLevelKeyName + myColorEnum.ToString(), Level);
    }

    public void LoadLevelValue()
    {
        // Defaults to 0 when nothing has been saved.
        Level = ObscuredPrefs.GetInt(SaveLevelKeyName + myColorEnum.ToString() , 0);
    }
}

[System.Serializable]
public struct DropCardColors
{
    #region SaveVariable
    //저장할 때 쓰이는 프리픽스
    [SerializeField]
    string SaveKeyName;

    
    public int[] equipCardNumbers;
    #endregion


    public ColorContentsInfo[] colorContentsInfos;




    #region for Save And Load
    public void SaveEquipValues()
    {
        for(int i =0; i < equipCardNumbers.Length; i++)
        {
            ObscuredPrefs.SetInt(SaveKeyName + i , equipCardNumbers[i]);
        }
    }

    public void LoadEquipValues()
    {
        for (int i = 0; i < equipCardNumbers.Length; i++)
        {
            // Defaults to i, so with nothing saved slot 0 holds color 0, slot 1 holds color 1, and
            // so on.
            equipCardNumbers[i] = ObscuredPrefs.GetInt(SaveKeyName + i, i);
        }
    }

    public void LoadLevelValues()
    {
        for(int i =0; i< colorContentsInfos.Length; i++)
        {
            colorContentsInfos[i].LoadLevelValue();
        }
    }
    #endregion
    #region Public Functions
    #region Get
    public UnitCard GetCardByIndexNumber(int cardColorNumber,int cardSizeValue)
    {
        return colorContentsInfos[cardColorNumber].SameColorCardSizeArray[cardSizeValue];
    }

    /// <summary>
    /// equipSlotIndex is an equip slot, translated to its color before lookup.
    /// </summary>
    public UnitCard GetEquipCardByIndexNumber(int equipSlotIndex, int cardSizeValue)
    {
        // Each equipCardNumbers value must be a valid index into colorContentsInfos.
        return colorContentsInfos[equipCardNumbers[equipSlotIndex]].SameColorCardSizeArray[cardSizeValue];
    }
    #endregion

 

    public void CardLevelUp(int ColorDBIndex)
    {
        Singleton<SoundManager>.GetInstance.upgradeSound.Play();
        
        // The level is saved right after each change; the two-argument overload does the same
        // without the sound.
        colorContentsInfos[ColorDBIndex].Level++;
        colorContentsInfos[ColorDBIndex].SaveLevelValue();
    }
    public void CardLevelUp(int ColorDBIndex , int PlusValue)
    {
        colorContentsInfos[ColorDBIndex].Level+= PlusValue;
        colorContentsInfos[ColorDBIndex].SaveLevelValue();
    }

    [HideInInspector]
    public int[] tmpArray;
    public int[] MakeDice()
    {
        // Builds a fresh one-element array on each call and also keeps it in tmpArray.
        tmpArray = new int[1];
        for (int i = 0; i < tmpArray.Length; i++)
        {

            // Random.Range with ints excludes the upper bound, so each slot is equally likely; the
            // stored value is a color index, not a slot index.
            int dicevalue = Random.Range(0, equipCardNumbers.Length);
            tmpArray[i] = equipCardNumbers[dicevalue];
        }
        return tmpArray;
    }
    #endregion
}
#endregion

#region ENUM
public enum ColorEnum
{
    Red,Yellow,Blue,Green
}
#endregion
