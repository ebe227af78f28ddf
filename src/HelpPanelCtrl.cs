/*
 * Runs a two-page help panel. Awake resolves both page transforms once, before OnEnable first uses
 * them. Every enable resets the panel to page one. The panel's click handler first moves to page
 * two, and a second click leaves help by handing control back to the main panel and title through
 * MainUIManager.
 */
using UnityEngine;


public class HelpPanelCtrl : MonoBehaviour
{
    private Transform _helpContOne, _helpContTwo;

    #region 【Unity 函数】

    private void Awake()
    {
        _innerFind();
    }

    private void OnEnable()
    {
        _showContentOne(true);
    }

    #endregion

    #region 【自定义的函数】

    /// <summary>
    /// 内部查找
    /// </summary>
    private void _innerFind()
    {
        _helpContOne = transform.Find("HelpBG/HelpContentImg1");
        _helpContTwo = transform.Find("HelpBG/HelpContentImg2");
    }

    /// <summary>
    /// 显示第一个帮助内容界面
    /// </summary>
    /// <param name="isShowOne">true 表示显示第一个界面，false表示显示第二个界面</param>
    private void _showContentOne(bool isShowOne)
    {
        // Exactly one page is active after either branch. The click handler depends on this,
        // because it tells the pages apart by page one's activeSelf alone.
        if (isShowOne)
        {
            _helpContOne.gameObject.SetActive(true);
            _helpContTwo.gameObject.SetActive(false);
        }
        else
        {
            _helpContOne.gameObject.SetActive(false);
            _helpContTwo.gameObject.SetActive(true);
        }
    }

    public void onHelpPanelClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        // If page one is showing, the click advances to page two. If not, page two must be
        // showing, so the click closes help.
        if (_helpContOne.gameObject.activeSelf)
        {
            _showContentOne(false);
        }
        else
        {
            //启用一个回退，打开上一个界面
            MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 0, 0, false);
            // The zero-duration move above snaps this panel aside at once. The main panel and
            // title then reappear, undoing what MainPanelCtrl.onHelpBtnClk hid.
            MonoSingleton<MainUIManager>.Instance.showMainPanel();
            MonoSingleton<MainUIManager>.Instance.showTitle(true);
        }
    }

    #endregion
}
