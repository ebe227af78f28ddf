/*
 * Shows in-game message images such as game start, change service, game point, continue and the
 * unlock notices. Each show method sets GameUIManager.isShowWarning to true, starts a DOTween
 * alpha tween on its image and clears the flag in the tween's OnComplete. All six image transforms
 * are resolved once in Awake, so no show method may run before Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息提示的管理
/// </summary>
public class MsgPanelCtrl : MonoBehaviour
{
    private Transform _gameStartImg, _changeServiceImg, _gamePointImg, _gameContinueImg, _unlockAllImg, _unlockNextImg;

    #region 【Unity 的函数】

    private void Awake()
    {
        _gameStartImg = transform.Find("GameStartImg");
        _changeServiceImg = transform.Find("ChangeServiceImg");
        _gamePointImg = transform.Find("GamePointImg");
        _gameContinueImg = transform.Find("GameContinueImg");
        _unlockAllImg = transform.Find("UnLockAllImg");
        _unlockNextImg = transform.Find("UnLockNextImg");
    }

    #endregion

    #region 【自定义函数】

    /// <summary>
    /// 显示游戏开始
    /// </summary>
    public void showGameStart()
    {
        // The flag is raised before the tween starts, so code polling GameUIManager sees the
        // warning from this frame on.
        MonoSingleton<GameUIManager>.Instance.isShowWarning = true;
        // From() reverses the tween, so alpha runs from 1 to the image's current alpha. For an
        // image stored at alpha 0, it starts fully opaque and fades out over 1 second. InExpo
        // keeps it nearly opaque for most of that second, then drops it quickly at the end.
        _gameStartImg.GetComponent<Image>().DOFade(1, 1).SetEase(Ease.InExpo).From().OnComplete(delegate {
            MonoSingleton<GameUIManager>.Instance.isShowWarning = false;
        });
    }

    /// <summary>
    /// 显示转点
    /// </summary>
    public void showChangeService()
    {
        MonoSingleton<GameUIManager>.Instance.isShowWarning = true;
        // This fade and the game point fade last 0.8 s, while the other messages last 1 s.
        _changeServiceImg.GetComponent<Image>().DOFade(1, 0.8f).SetEase(Ease.InExpo).From().OnComplete(delegate {
            MonoSingleton<GameUIManager>.Instance.isShowWarning = false;
        });
    }

    /// <summary>
    /// 显示赛点
    /// </summary>
    public void showGamePoint()
    {
        MonoSingleton<GameUIManager>.Instance.isShowWarning = true;
        _gamePointImg.GetComponent<Image>().DOFade(1, 0.8f).SetEase(Ease.InExpo).From().OnComplete(delegate {
            MonoSingleton<GameUIManager>.Instance.isShowWarning = false;
        });
    }

    /// <summary>
    /// 显示游戏继续
    /// </summary>
    public void showGameContinue()
    {
        MonoSingleton<GameUIManager>.Instance.isShowWarning = true;
        _gameContinueImg.GetComponent<Image>().DOFade(1, 1).SetEase(Ease.InExpo).From().OnComplete(delegate {
            MonoSingleton<GameUIManager>.Instance.isShowWarning = false;
        });
    }

    /// <summary>
    /// 显示解锁所有场景
    /// </summary>
    public void showUnLockAll()
    {
        MonoSingleton<GameUIManager>.Instance.isShowWarning = true;
        _unlockAllImg.GetComponent<Image>().DOFade(1, 1).SetEase(Ease.InExpo).From().OnComplete(delegate{
            MonoSingleton<GameUIManager>.Instance.isShowWarning = false;
        });
    }

    /// <summary>
    /// 显示解锁下一个场景
    /// </summary>
    public void showUnLockNext()
    {
        MonoSingleton<GameUIManager>.Instance.isShowWarning = true;
        _unlockNextImg.GetComponent<Image>().DOFade(1, 1).SetEase(Ease.InExpo).From().OnComplete(delegate {
            MonoSingleton<GameUIManager>.Instance.isShowWarning = false;
        });
    }

    #endregion
}
