/*
 * Serializable wrappers that bind a preference key and a default to ObscuredPrefs reads and
 * writes. They cache nothing, so copies with the same key see the same stored data.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public struct IntSaver
{
    [SerializeField]
    private string SaveName;
    [SerializeField]
    private int DeafaultValue;

    public int GetValue()
    {
        // Returns DeafaultValue until something has been saved under SaveName.
        return ObscuredPrefs.GetInt(SaveName, DeafaultValue);
    }
    public void SetValue(int v)
    {
        ObscuredPrefs.SetInt(SaveName, v);
    }

    public void PlusValue(int toPlus)
    {
        // Read-modify-write on the stored value, e.g. 3 plus 2 saves 5.
        ObscuredPrefs.SetInt(SaveName, GetValue() + toPlus);
    }
}

[System.Serializable]
public struct BoolSaver
{
    [SerializeField]
    public string SaveName;
    [SerializeField]
    public bool DeafaultValue;

    public bool GetValue()
    {
        return ObscuredPrefs.GetBool(SaveName, DeafaultValue);
    }
    public void SetValue(bool v)
    {
        ObscuredPrefs.SetBool(SaveName, v);
    }
}
