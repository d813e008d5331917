using UnityEngine;

// размер от начала стены до окна
public class WindowSize : Size
{
	public Item window;

	void Awake()
	{
		isWindowSize = true;
	}

	public void WindowSizeProcess(Wall _wall)
	{
		// проем в меше стены - по окну
		_wall.SetVerticesPositionForWindowBoolean();

		transform.position = _wall.transform.position;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, _wall.transform.eulerAngles.y, transform.eulerAngles.z);

		// текст размера в см
		SetSizeText((window.windowPosition * 100f).ToString(SettingsManager.measurementSystemFormatToString));
		textReseted = false;

		TuneVisiblitySizes();
	}

	// _value - введенное расстояние от начала стены до окна в метрах
	public void ApplyEnteredSize_Window(float _value)
	{
		float wallLength = window.alignWall_01.GetWallLength_base();
		window.windowPosition = Mathf.Clamp(_value, links.roomCreator.minWindowSpace, wallLength - window.windowWidth - links.roomCreator.minWindowSpace);

		window.WindowProcess();
		WindowSizeProcess(window.alignWall_01);

		ResetLayoutAndUpdateVisualSizes();
	}
}
