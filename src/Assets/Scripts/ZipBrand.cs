using System.Collections.Generic;
using UnityEngine;

// бренд в браузере zip-коллекций (локальные архивы или магазин коллекций)
public class ZipBrand
{
	public string brandName = string.Empty;

	public List<ZipCollection> zipCollections = new List<ZipCollection>();

	// установлены все коллекции бренда
	public bool isInstalled;

	// раскрыт ли список коллекций бренда в браузере
	public bool opened_zipsBrowser;
	public Rect rect_zipsBrowser;

	public ZipBrand()
	{
	}

	public ZipBrand(string _brandName)
	{
		brandName = _brandName;
	}
}
