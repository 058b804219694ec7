/*
 * Settings popup shared by the title screen and gameplay. Opening it during a game pauses time and
 * shows the in-game section with the stage number; otherwise it shows the title section. Init
 * syncs the sound toggle sprites and the graphics check mark with SoundManager and ValueManager
 * each time the panel opens. Btn_ComeBackHome tears down the running game through GameManager,
 * FiledObjectManager and StageEndPanel before closing the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour {

    public StageEndPanel myStageEndPanel;

    public Sprite EffectOnImage;
    public Sprite EffectOffImage;
    public Sprite BGMOnImage;
    public Sprite BGMOffImage;

    public Image TitleBGMButton;
    public Image TitleEffectButton;
    public Image InGameBGMButton;
    public Image InGameEffectButton;

    public GameObject TitleSettingPanel;
    public GameObject InGameSettingPanel;

    public RectTransform GraphicPanel;

	// Use this for initialization
	void Start () {
        Init();
	}

    public Text StageText;

    public GameObject[] CheckButtons;

    public void SettingPanelOn()
    {
        // Opening a panel that is already open does nothing, so time is not paused a second time
        // and the click sound does not repeat.
        if (gameObject.activeSelf)
        {
            return;
        }

        if (Singleton<GameManager>.GetInstance.gameState == GameState.Gaming)
        {
            // Setting Time.timeScale to 0 freezes the game while the panel is open, and
            // SettingPanelOff puts it back to 1.
            Time.timeScale = 0;
            InGameSettingPanel.SetActive(true);
            TitleSettingPanel.SetActive(false);
            // The graphics block sits higher (y 605) in the in-game layout than on the title
            // screen (y -330).
            GraphicPanel.anchoredPosition = new Vector3(0, 605);



            if(Singleton<GameManager>.GetInstance.isTutorialScene)
                StageText.text = "TUTORIAL STAGE " + Singleton<GameManager>.GetInstance.NowStageNumber;
            else
                StageText.text = "STAGE " + Singleton<GameManager>.GetInstance.RealStageValue;
        }
        else
        {
            InGameSettingPanel.SetActive(false);
            TitleSettingPanel.SetActive(true);
            GraphicPanel.anchoredPosition = new Vector3(0, -330);
        }

        Init();

        gameObject.SetActive(true);
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    public void SettingPanelOff()
    {
        gameObject.SetActive(false);
        // Restored to 1 on every close, including closes from the title screen where time was
        // never paused.
        Time.timeScale = 1;
    }

    public void SettingPanelOnOff()
    {
        if (gameObject.activeSelf)
        {
            SettingPanelOff();
        }
        else
        {
            SettingPanelOn();
        }
    }

    public void Init()
    {
        EffectSet(Singleton<SoundManager>.GetInstance.isEffectOn);
        BGMSet(Singleton<SoundManager>.GetInstance.isBgmOn);

        SetCheckButton(Singleton<ValueManager>.GetInstance.GrapicValue.GetValue());
    }

    public void Btn_BGMReact()
    {
        BGMSet(!Singleton<SoundManager>.GetInstance.isBgmOn);
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    public void Btn_EffectReact()
    {
        EffectSet(!Singleton<SoundManager>.GetInstance.isEffectOn);
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    public void Btn_ComeBackHome()
    {
        // The clean-up coroutine runs on GameManager, so it keeps going after this panel is
        // deactivated at the end of the method.
        Singleton<GameManager>.GetInstance.StartCoroutine(Singleton<GameManager>.GetInstance.DestroyAll());

        Time.timeScale = 1;
        Singleton<GameManager>.GetInstance.gameState = GameState.NotGaming;
        Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.IdleAll();
        Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.IdleAll();
        Singleton<FiledObjectManager>.GetInstance.enemyNexusHpBar.SetHpBarDisable();
        Singleton<FiledObjectManager>.GetInstance.playerNexusHpBar.SetHpBarDisable();
        Singleton<GameManager>.GetInstance.StopRateErase();
        myStageEndPanel.Btn_ComeBackHome();
        SettingPanelOff();
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    /// <summary>
    /// Passes the state to SoundManager as well as swapping sprites, so Init's call with the
    /// current value also reapplies it. BGMSet does the same for music.
    /// </summary>
    public void EffectSet(bool isOn)
    {
        Singleton<SoundManager>.GetInstance.EffectOnSet(isOn);
        if (isOn)
        {
            TitleEffectButton.sprite = EffectOnImage;
            InGameEffectButton.sprite = EffectOnImage;
        }
        else
        {
            TitleEffectButton.sprite = EffectOffImage;
            InGameEffectButton.sprite = EffectOffImage;

        }
    }

    public void BGMSet(bool isOn)
    {
        Singleton<SoundManager>.GetInstance.BgmOnSet(isOn);
        if (isOn)
        {
            TitleBGMButton.sprite = BGMOnImage;
            InGameBGMButton.sprite = BGMOnImage;
        }
        else
        {
            TitleBGMButton.sprite = BGMOffImage;
            InGameBGMButton.sprite = BGMOffImage;
        }
    }
    

    public void SettingGraphic(int i)
    {
        SetCheckButton(i);
        Singleton<ValueManager>.GetInstance.SetGrapicValue(i);

    }

    /// <summary>
    /// Hides every check mark and then shows the one at index, so exactly one stays visible. index
    /// must lie within CheckButtons.
    /// </summary>
    void SetCheckButton(int index)
    {
        for (int i = 0; i < CheckButtons.Length; i++)
        {
            CheckButtons[i].SetActive(false);
        }
        CheckButtons[index].SetActive(true);
    }
}
