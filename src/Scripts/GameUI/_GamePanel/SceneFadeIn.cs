/*
 * Draws a full-screen texture whose alpha starts at 1 and drops by a fixed amount each frame, then
 * deactivates its own object. Awake publishes the static Instance and keeps the object across
 * scenes, so GameUIManager can restart the fade by calling reset. The fade rate is per frame, not
 * per second: a step of 0.04 clears in about 25 frames.
 */
using UnityEngine;

public class SceneFadeIn : MonoBehaviour
{
    public static SceneFadeIn Instance;

    [SerializeField]
	private Texture _fadeIn;
	private float _alpha;
	private Rect _rect;

	private float _decreaseValue;
	private bool _flag_canWork;

	public SceneFadeIn()
	{
		MyLogUtils.log_stack ("called  ====   SceneFadeIn..ctor");
	}

	void Awake()
	{
		MyLogUtils.log_stack ("called  ====   SceneFadeIn.Awake");
		Instance = this;
		// Calling reset here starts a fade right away, because the object starts active and the
		// flag is set.
		reset (0.04f);
		DontDestroyOnLoad (gameObject);
	}

    public void reset(float newValue)
    {
		MyLogUtils.log_stack ("called  ====   SceneFadeIn.reset");
		gameObject.SetActive (true);
        _flag_canWork = true;
		_decreaseValue = newValue;
        _alpha = 1f;
		// The rect is captured at reset, so a screen size change during the fade is not picked up.
		_rect = new Rect(0, 0,Screen.width,Screen.height);
    }

    void OnGUI()
    {
		MyLogUtils.log_stack ("called  ====   SceneFadeIn.OnGUI");
		if (!_flag_canWork)
			return;

        GUI.depth = 0;
		// Setting RGB to alpha as well darkens the texture as it fades out.
		GUI.color = new Color (_alpha, _alpha, _alpha, _alpha);
		GUI.DrawTexture (_rect,_fadeIn);
    }

    void Update()
    {
		MyLogUtils.log_stack ("called  ====   SceneFadeIn.Update");
        if (!_flag_canWork)
            return;

        _alpha -= _decreaseValue;

        // After 25 steps of 0.04 the alpha sits near 0, so the object turns off on roughly the
        // next frame.
        if (_alpha < 0)
        {
			_flag_canWork = false;
			_disableSelf ();
        }
    }

	private void _disableSelf()
	{
		MyLogUtils.log_stack ("called  ====   SceneFadeIn._disableSelf");
		gameObject.SetActive (false);
	}
}
