using UnityEngine;

// коллекция в zip-архиве "Бренд_-_Коллекция.zip"
public class ZipCollection
{
	public string collectionName = string.Empty;
	public string brandName = string.Empty;

	// путь к архиву на диске
	public string fileUri = string.Empty;
	// адрес архива в магазине коллекций
	public string webUri = string.Empty;

	public bool isInstalled;

	public Rect rect_zipsBrowser;

	public ZipCollection()
	{
	}

	public ZipCollection(string _collectionName, string _brandName, string _fileUri)
	{
		collectionName = _collectionName;
		brandName = _brandName;
		fileUri = _fileUri;
	}
}
