/*
 * Controls a reward button gated by a cooldown; the cooldown is running while ValueManager holds
 * the timeSaverName key. TimerOn adds the key and greys the button out. Update shows the remaining
 * time and, once more than timerValue seconds have passed, calls SetActive, which removes the key
 * and makes the button clickable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeUIAD : MonoBehaviour
{
    public RectTransform myTrf;
    public Image rayBtn;
    public Image ADbutton;
    public Text TimeText;
    public GameObject RedIcon;
    public bool isActive = true;
    public int timerValue = 5;
    /// <summary>
    /// Each instance needs its own key, or two buttons would share one cooldown.
    /// </summary>
    public string timeSaverName = "FreeJamTimer";
    
    public void CheckIsActive()
    {
        if(ValueManager.HasKey(timeSaverName))
            SetDisable();
        else
            SetActive();   
    }

    public void SetActive()
    {
        ValueManager.RemoveKey(timeSaverName);
        isActive = true;
        ADbutton.color = Color.white;
        
        TimeText.gameObject.SetActive(false);
        rayBtn.raycastTarget = true;
        RedIcon.SetActive(true);
    }

    public void SetDisable()
    {
        isActive = false;

        Color col = Color.white;
        // Alpha 0.3 greys the button while raycasts are off.
        col.a = 0.3f;
        ADbutton.color = col;

        TimeText.gameObject.SetActive(true);
        rayBtn.raycastTarget = false;
        RedIcon.SetActive(false);
    }

    public void TimerOn()
    {
       ValueManager.AddKey(timeSaverName);
       SetDisable();
    }

	void Update()
	{
		if(!isActive)
        {
            if(ValueManager.HasKey(timeSaverName))
            {
                int passedTime = ValueManager.GetPassedSeconds(timeSaverName);
                // The check is strict, so with timerValue 5 the button stays disabled at exactly 5
                // s, showing "00:00".
                if(passedTime > timerValue)
                {
                    SetActive();
                }
                else
                {
                    int LeaveTime = timerValue - passedTime;
                    // For example, LeaveTime 75 shows "01:15".
                    string ShowTime = string.Format("{0:00}:{1:00}", LeaveTime/60, LeaveTime%60);
                    TimeText.text = ShowTime;
                }
            }
            else
            {
                // If the key was removed elsewhere, the button is re-enabled.
                SetActive();
            }
        }
	}

    /// <summary>
    /// Applies the same rule as Update but leaves the UI alone, and returns true when no cooldown
    /// key exists.
    /// </summary>
    public bool CheckIsUsable()
    {
        if(ValueManager.HasKey(timeSaverName))
        {
            int passedTime = ValueManager.GetPassedSeconds(timeSaverName);
            if(passedTime > timerValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }
}
