/*
 * Runs the startup loading screen. Awake initializes ads and sets GameData.IsEN from the system
 * language. OnEnable then shows the Chinese or English loading art, and Start runs as a coroutine
 * that initializes GameData, waits three seconds and loads the main scene for that language. IsEN
 * must be set in Awake because both later steps read it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 资源加载管理器
/// </summary>
public class LoadManager : MonoBehaviour
{
    private SystemLanguage _currentLanguage;
    private Transform _loadCN, _loadEN;


    #region 【Unity 函数】

    private void Awake()
    {
        Advertisement.Instance.InitAdsInGame();
        _currentLanguage = Application.systemLanguage;
        _loadCN = transform.Find("LoadCN");
        _loadEN = transform.Find("LoadEN");

        // Only Chinese, ChineseSimplified and ChineseTraditional select Chinese. Every other
        // system language, including unknown ones, falls back to English.
        if ((_currentLanguage == SystemLanguage.Chinese) || (_currentLanguage == SystemLanguage.ChineseSimplified)
            || (_currentLanguage == SystemLanguage.ChineseTraditional))
        {
            GameData.IsEN = false;
        }
        else
        {
            GameData.IsEN = true;
        }
    }

    private void OnEnable()
    {
        if (GameData.IsEN)
        {
            _loadCN.gameObject.SetActive(false);
            _loadEN.gameObject.SetActive(true);
        }
        else
        {
            _loadCN.gameObject.SetActive(true);
            _loadEN.gameObject.SetActive(false);
        }
    }

    IEnumerator Start()        //协同函数
    {
        //初始化 游戏数据 GameData 的一些初始化信息
        GameData.Init();

        //加载开始界面
        yield return new WaitForSeconds(3);//等待3秒后

        AsyncOperation async;
        if (GameData.IsEN)
        {
            // Each scene name exists in a Chinese and an English variant. The name picked here
            // must match the IsEN value that other panels use for their own scene loads.
            async = SceneManager.LoadSceneAsync("SCENE_MAIN_EN");
        }
        else
        {
            async = SceneManager.LoadSceneAsync("SCENE_MAIN_CN");
        }
        yield return async; //等待的时间依赖于当前游戏场景的大小
    }

    #endregion
}
