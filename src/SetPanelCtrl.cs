/*
 * Shows and changes the sound, vibration and camera-follow settings. Each setting is drawn as an
 * on/off button pair with exactly one button active. _showPanelState syncs every pair with
 * GameData on each enable. Each click swaps its pair and saves the opposite value, so clicking the
 * visible On button saves false and clicking Off saves true. Back slides the panel off and reopens
 * the main panel.
 */
using UnityEngine;

public class SetPanelCtrl : MonoBehaviour
{
    /// <summary>
    /// Each setting has two transforms. The On button is visible while the setting is enabled, and
    /// the Off button while it is disabled.
    /// </summary>
    private Transform _backBtn, _soundOnBtn, _soundOffBtn, _vibrateOnBtn, _vibrateOffBtn, _followOnBtn, _followOffBtn;

    private void Awake()
    {
        _innerFind();
    }

    private void OnEnable()
    {
        // The back button moves at a ratio value of 210 or more, the same threshold as the level
        // and country panels.
        if (GameData.CurrentScreenRatio() >= 210)
        {
            _backBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 50);
        }

        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 0, 0.3f, true);
        // The button pairs are rebuilt from GameData on every enable, so the panel never shows
        // state from its previous opening. This depends on Awake having resolved the buttons
        // first.
        _showPanelState();
    }

    #region 【自定义函数】

    /// <summary>
    /// 内部查找
    /// </summary>
    private void _innerFind()
    {
        _backBtn = transform.Find("BackBtn");
        _soundOnBtn = transform.Find("SoundOnBtn");
        _soundOffBtn = transform.Find("SoundOffBtn");
        _vibrateOnBtn = transform.Find("VirOnBtn");
        _vibrateOffBtn = transform.Find("VirOffBtn");
        _followOnBtn = transform.Find("FollowOnBtn");
        _followOffBtn = transform.Find("FollowOffBtn");
    }

    /// <summary>
    /// 显示当前面板的状态（显示当前状态）
    /// </summary>
    private void _showPanelState()
    {
        if (GameData.soundOn)
        {
            _soundOnBtn.gameObject.SetActive(true);
            _soundOffBtn.gameObject.SetActive(false);
        }
        else
        {
            _soundOnBtn.gameObject.SetActive(false);
            _soundOffBtn.gameObject.SetActive(true);
        }

        if (GameData.vibrateOn)
        {
            _vibrateOnBtn.gameObject.SetActive(true);
            _vibrateOffBtn.gameObject.SetActive(false);
        }
        else
        {
            _vibrateOnBtn.gameObject.SetActive(false);
            _vibrateOffBtn.gameObject.SetActive(true);
        }

        if (GameData.followCameraOn)
        {
            _followOnBtn.gameObject.SetActive(true);
            _followOffBtn.gameObject.SetActive(false);
        }
        else
        {
            _followOnBtn.gameObject.SetActive(false);
            _followOffBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void onBackBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, -1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showMainPanel();
    }

    /// <summary>
    /// 声音开启按钮
    /// </summary>
    public void onSoundOnBtnClk()
    {
        // The click sound plays before sound is switched off, so this press can still be heard.
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        _soundOnBtn.gameObject.SetActive(false);
        _soundOffBtn.gameObject.SetActive(true);
        // The argument is the new setting, which is the opposite of the button clicked.
        GameData.saveSound(false);
    }

    /// <summary>
    /// 声音关闭按钮
    /// </summary>
    public void onSoundOffBtnClk()
    {
        _soundOnBtn.gameObject.SetActive(true);
        _soundOffBtn.gameObject.SetActive(false);
        GameData.saveSound(true);
    }

    /// <summary>
    /// 跟随摄像机开启按钮
    /// </summary>
    public void onFollowCameraOnBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        _followOnBtn.gameObject.SetActive(false);
        _followOffBtn.gameObject.SetActive(true);
        // Clicking the visible On button turns camera follow off and leaves the Off button
        // showing.
        GameData.saveFollowCamera(false);   //保存状态
    }

    /// <summary>
    /// 跟随摄像机关闭按钮
    /// </summary>
    public void onFollowCameraOffBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        _followOnBtn.gameObject.SetActive(true);
        _followOffBtn.gameObject.SetActive(false);
        GameData.saveFollowCamera(true);
    }

    /// <summary>
    /// 震动开始按钮
    /// </summary>
    public void onVibrateOnBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        _vibrateOnBtn.gameObject.SetActive(false);
        _vibrateOffBtn.gameObject.SetActive(true);
        GameData.saveVibrate(false);
    }

    /// <summary>
    /// 震动关闭按钮
    /// </summary>
    public void onVibrateOffBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        _vibrateOnBtn.gameObject.SetActive(true);
        _vibrateOffBtn.gameObject.SetActive(false);
        GameData.saveVibrate(true);
        // Vibrates once immediately after enabling, giving feedback through the setting that was
        // just switched on.
        Handheld.Vibrate();
    }

    #endregion
}
