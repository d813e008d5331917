using UnityEngine;

// размер от начала стены до двери
public class DoorSize : Size
{
	public Item door;

	void Awake()
	{
		isDoorSize = true;
	}

	public void DoorSizeProcess()
	{
		// проем в меше стены - по двери
		door.alignWall_01.SetVerticesPositionForDoorBoolean();

		transform.position = door.alignWall_01.transform.position;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, door.alignWall_01.transform.eulerAngles.y, transform.eulerAngles.z);

		// текст размера в см
		SetSizeText((door.doorPosition * 100f).ToString(SettingsManager.measurementSystemFormatToString));
		textReseted = false;

		TuneVisiblitySizes();
	}

	// _value - введенное расстояние от начала стены до двери в метрах
	public void ApplyEnteredSize_Door(float _value)
	{
		float wallLength = door.alignWall_01.GetWallLength_base();
		door.doorPosition = Mathf.Clamp(_value, links.roomCreator.minDoorSpace, wallLength - door.doorWidth - links.roomCreator.minDoorSpace);

		door.DoorProcess();
		DoorSizeProcess();

		ResetLayoutAndUpdateVisualSizes();
	}
}
