/*
 * Central audio. Each OneShotSound plays its clip through the SoundManager singleton's shared
 * effect source, so muting that source silences every effect. At Start, SoundManager restores the
 * saved BGM and effect switches and mutes its two sources to match. Each change is persisted
 * through BoolSaver.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class OneShotSound
{
    bool isOff = false;
    public AudioClip clip;
    public float leastGap = 0.1f;

    public void Play()
    {
        // Overlapping calls layer, since PlayOneShot does not stop clips already playing.
        Singleton<SoundManager>.GetInstance.EffectAudioSource.PlayOneShot(clip);
    }
}

public class SoundManager : Singleton<SoundManager>
{
    public bool isBgmOn;
    public BoolSaver bgmOnOffSaver;

    public bool isEffectOn;
    public BoolSaver effectOnOffSaver;

    public AudioSource EffectAudioSource;
    public AudioSource BGMAudioSource;

    public OneShotSound upgradeSound;
    public OneShotSound btnSound;
    public OneShotSound endingLoseSound;
    public OneShotSound endingWinSOund;
    public OneShotSound fireworkSound;
    public OneShotSound mergeSound;
    public OneShotSound jamSound;
    public OneShotSound coinSound;
    public OneShotSound setCardSound;
    public OneShotSound unitDieSound;
    public OneShotSound redUnitHitSound;
    public OneShotSound bluenitHitSound;
    public OneShotSound yellowUnitHitSound;
    public OneShotSound yellowUnitBoomSound;
    public OneShotSound greenUnitBoomSound;
    public OneShotSound redmagicExplosionSound;
    public OneShotSound blueMagicStunSound;
    public OneShotSound YellowMagicStunSound;
    public OneShotSound greenMagicSound;
    public OneShotSound greenTreeAttackSound;
    public OneShotSound yellowTowerGenSound;
    public OneShotSound blueBoxBoomSound;
    public OneShotSound redCanonFireSound;

    public OneShotSound nexusDestroySound;
    private void Start() {
        // Reapplies the stored switches, which also writes them back unchanged.
        LoadSoundSetting();
    }

    void LoadSoundSetting() {
        BgmOnSet(bgmOnOffSaver.GetValue());
        EffectOnSet(effectOnOffSaver.GetValue());
    }

    /// <summary>
    /// Keeps the flag, the saved value and the mute state in step; muting BGMAudioSource directly
    /// would skip persistence.
    /// </summary>
    public void BgmOnSet(bool isOn) {
        isBgmOn = isOn;
        bgmOnOffSaver.SetValue(isOn);

        if(isOn) {
            BGMAudioSource.mute = false;
        } else {
            BGMAudioSource.mute = true;
        }
    }

    /// <summary>
    /// Same for effects; the mute reaches every OneShotSound because they all share
    /// EffectAudioSource.
    /// </summary>
    public void EffectOnSet(bool isOn) {
        isEffectOn = isOn;
        effectOnOffSaver.SetValue(isOn);

        if (isOn) {
            EffectAudioSource.mute = false;
        } else {
            EffectAudioSource.mute = true;
        }
    }
}
