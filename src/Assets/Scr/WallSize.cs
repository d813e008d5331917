using UnityEngine;

// размер длины стены в окне размеров комнаты
public class WallSize : Size
{
	public Wall wallParent;

	public void WallSizeProcess()
	{
		// размер лежит в начале стены и повернут вдоль нее (линии размера выставляет CameraManager.UpdateAllVisualSizes)
		transform.position = wallParent.transform.position;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, wallParent.transform.eulerAngles.y, transform.eulerAngles.z);

		// текст размера в см
		SetSizeText((wallParent.GetWallLength_base() * 100f).ToString(SettingsManager.measurementSystemFormatToString));
		textReseted = false;

		TuneVisiblitySizes();
	}

	// _value - введенная длина стены в метрах
	public void ApplyEnteredSize_Wall(float _value)
	{
		wallParent.lastTimeEditSize = Time.realtimeSinceStartup;
		wallParent.SetWallSize(_value);

		// нарисованную комнату обновляет сам SetWallSize_drawed
		if (links.roomCreator.roomDrawed)
			return;

		// стены, проемы и размеры
		links.general.OnUpdateRoom();

		foreach (Point point in links.roomCreator.roomPoints)
			point.GetOffsets();

		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
			wall.SetVerticesForStroke();

		if (links.roomCreator.roomMode == RoomMode.Bathroom && links.roomCreator.roomCreated)
		{
			if (links.roomCreator.floor)
				links.roomCreator.UpdateFloors();
			else
				links.roomCreator.CreateFloors();

			if (links.roomCreator.floor)
				links.roomCreator.floor.FloorProcess(false);
		}

		ResetLayoutAndUpdateVisualSizes();
	}
}
