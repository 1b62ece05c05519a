/*
 * Shows a health bar and current and maximum HP on a child canvas, which stays hidden until the
 * first health update and is hidden again whenever on-screen drawing is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoLabel: MonoBehaviour, MInfo.Listener
{
	public Canvas InfoCanvas;
	public Slider HPSlider;
	public Text CurrentHpText;
	public Text MaxHpText;

	private MInfo.HPStatus _hpStatus;
	private bool _isActive = false;

	void Awake()
	{
		// Fields not set in the inspector fall back to the first matching child component.
		if(InfoCanvas==null)
		{
			InfoCanvas = gameObject.GetComponentInChildren<Canvas>();
		}
		if(HPSlider==null)
		{
			HPSlider = gameObject.GetComponentInChildren<Slider>();
		}
		if(InfoCanvas)
		{
			InfoCanvas.gameObject.SetActive(false);
		}
	}

    void FixedUpdate()
    {
        if (!UIGame.DrawOnGUI)
            InfoCanvas.gameObject.SetActive(false);
    }

    public void UpdateHpStatus(MInfo.HPStatus status)
	{
		_hpStatus = status;
		MaxHpText.text = status.MaxHP.ToString("F0");
		CurrentHpText.text = status.CurrentHp.ToString("F0");
		// Fraction from 0 to 1, e.g. 30 of 120 HP gives 0.25.
		HPSlider.value = status.CurrentHp/status.MaxHP;
		if(!_isActive)
		{
            if (InfoCanvas && UIGame.DrawOnGUI)
                InfoCanvas.gameObject.SetActive(true);
			// The flag is set even when the canvas stays hidden, so later updates will not show
			// it.
			_isActive = true;
		}
	}
}
