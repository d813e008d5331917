using System.Collections.Generic;
using UnityEngine;

// Редактор коллекций: добавление брендов, коллекций и плиток во временную базу редактора (parser.brandsTemp_01),
// которую затем сохраняет Parser.ApplyBase
public class CollectionEditor : MonoBehaviour
{
	// 0 - коллекции с сервера («Интернет»), 1 - из локальной папки (как и GetCollectionsType: content, user)
	public enum ZipsBrowserMode
	{
		LOCAL = 1, SERVER = 0
	}

	public Links links;

	// флаги окон редактора
	public bool onAddBrand;
	public bool onAddCollection;
	public bool onAddTile;
	public bool onChangeTilePhoto;
	public bool onCropFileImage;
	public bool onCropPhotoImage;
	public bool onCropWebImage;
	public bool onMoveCollection;
	public bool addCollectionToCurrentBrand;
	public bool addCollectionWaitPassword;
	public AddTileMode addTileMode = AddTileMode.None;

	// режим окна установки зип-коллекций (значения ZipsBrowserMode)
	public int zipsBrowserMode = (int)ZipsBrowserMode.SERVER;

	// показываемые в окне редактора бренд и коллекция
	public Brand brandForEditCollectionWindow;
	public Collection collectionForEditCollectionWindow;

	// объекты действий в окнах редактора
	public Brand brandForActions_editCollection;
	public Collection collectionForActions_editCollection;
	public TileInCollection ticForChangePhoto_editCollection;
	public TileInCollection ticForDelete_editCollection;
	public TileInCollection editCollection_ticWithCombobox;

	// обрезка изображения: доли (0..1) от левого верхнего угла - левый, верхний, правый, нижний края
	public Vector4 cropImage_limits = new Vector4(0f, 0f, 1f, 1f);
	public Texture2D imageForCrop;
	public int indexCroppedFileImage;
	public int indexCroppedWebImage;

	// счётчик идентификаторов брендов, коллекций и плиток в редакторе
	public int lastEditorID;

	public string nameForCreatedBrand = string.Empty;
	public string nameForCreatedCollection = string.Empty;

	// размер новой настенной плитки по умолчанию, м
	public Vector2 defaultTicSize_face = new Vector2(0.25f, 0.4f);

	// символы, недопустимые в именах (имена становятся именами папок и файлов)
	public char[] disabledCharsForNames = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '\t', '\r', '\n' };



	// Новый бренд: с введённым именем (nameForCreatedBrand) или с именем по умолчанию
	public Brand AddBrand(bool _useEnteredName, bool _addCollection, bool _changeForEditCollectionWindow, List<Brand> _brands)
	{
		string brandName = _useEnteredName ? Tools.RemoveDisabledCharsInString(nameForCreatedBrand, disabledCharsForNames).Trim() : string.Empty;
		// пустое имя не принимается - бренд получает имя по умолчанию
		if (brandName == string.Empty)
		{
			brandName = Translator.GetString("Новый бренд") + " 1";
		}

		Brand brand = new Brand(brandName, null, new List<Collection>());
		brand.brandName = links.parser.GetUniqueBrandName(brand, brandName, _brands);
		brand.editorID = lastEditorID;
		lastEditorID++;
		_brands.Add(brand);

		if (_addCollection)
		{
			AddCollection(false, brand.collections);
		}

		if (_changeForEditCollectionWindow)
		{
			ChangeBrandForEditCollectionWindow(brand);
		}

		return brand;
	}

	// Новая коллекция в списке коллекций бренда: с введённым именем (nameForCreatedCollection) или с именем по умолчанию
	public Collection AddCollection(bool _useEnteredName, List<Collection> _collections)
	{
		// бренд, которому принадлежит список
		Brand brand = brandForEditCollectionWindow;
		foreach (Brand b in links.parser.brandsTemp_01)
		{
			if (b.collections == _collections)
			{
				brand = b;
				break;
			}
		}

		string collectionName = _useEnteredName ? Tools.RemoveDisabledCharsInString(nameForCreatedCollection, disabledCharsForNames).Trim() : string.Empty;
		if (collectionName == string.Empty)
		{
			collectionName = Translator.GetString("Новая коллекция") + " 1";
		}

		Collection collection = new Collection();
		collection.collectionIndex = "0";
		collection.brandName = brand != null ? brand.brandName : string.Empty;
		collection.isAddedByUserCollection = true;
		collection.collectionImageUris.Add(string.Empty);
		collection.collectionImages.Add(null);
		collection.collectionName = links.parser.GetUniqueCollectionName(collection, collectionName, _collections);
		collection.editorID = lastEditorID;
		lastEditorID++;
		_collections.Add(collection);

		return collection;
	}

	// Новая настенная плитка с изображением _image в коллекции _collection
	public TileInCollection AddTile(List<TileInCollection> _tics, Texture2D _image, Collection _collection, bool _insertByIndex, int _index)
	{
		TileInCollection tic = new TileInCollection();
		tic.editorID = lastEditorID;
		lastEditorID++;

		tic.ticCollectionIndex = _collection.collectionIndex;
		tic.ticCollectionName = _collection.collectionName;
		tic.ticBrandName = _collection.brandName;
		tic.ticName = tic.ticID = links.parser.GetUniqueTicName(tic, Translator.GetString("Настенная плитка") + " 1", _tics);
		tic.ticType = TicType.Face;
		tic.ticType_russianName = links.parser.GetTicTypeRussianName(tic.ticType);
		tic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
		tic.ticSize = defaultTicSize_face;
		tic.ticOrientation = LayoutOrientation.Vertical;
		tic.ticIsCreatedByUser = true;
		tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
		tic.textfieldvalue_editcollection_ticSizeY_needReset = true;

		SetPhotoToTile(tic, _image);

		if (_insertByIndex)
		{
			_tics.Insert(Mathf.Clamp(_index, 0, _tics.Count), tic);
		}
		else
		{
			_tics.Add(tic);
		}

		return tic;
	}

	// Новое изображение плитки: текстуры и материалы плитки редактора, файл во временной папке для сохранения базы
	public void SetPhotoToTile(TileInCollection _tic, Texture2D _image)
	{
		if (_tic == null || _image == null) return;

		_tic.ticImageStartOrientation = _image.width > _image.height ? LayoutOrientation.Horizontal : LayoutOrientation.Vertical;

		// новые текстуры и материалы: старые могут принадлежать плитке основной базы
		_tic.ticTexture_horizontal = Tools.GetHorizontalTexture(_image);
		_tic.ticTexture_vertical = Tools.GetVerticalTexture(_image);
		_tic.ticTexture_horizontal.name = _tic.ticName + "_horizontal";
		_tic.ticTexture_vertical.name = _tic.ticName + "_vertical";
		_tic.ticNormalMap_horizontal = null;
		_tic.ticNormalMap_vertical = null;
		_tic.ticIsDummyTexture = false;

		if (_tic.ticType == TicType.Face || _tic.ticType == TicType.Floor)
		{
			_tic.ticLightness = Tools.GetLightnessFloat(_image);
		}

		if (_tic.tileGlossMode == TileGlossMode.Mat)
		{
			_tic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_mat);
			_tic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_mat);
			_tic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_mat_floor);
			_tic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);
		}
		else
		{
			_tic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_gloss);
			_tic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_gloss);
			_tic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_gloss_floor);
			_tic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_gloss_floor);
		}
		_tic.ticMaterial_horizontal.name = _tic.ticMaterial_vertical.name = _tic.ticID;
		_tic.ticMaterial_horizontal_floor.name = _tic.ticMaterial_vertical_floor.name = _tic.ticID + "_floor";
		_tic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_horizontal);
		_tic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_vertical);
		_tic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_horizontal);
		_tic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_vertical);

		// изображение во временной папке: при сохранении базы SaveCollectionToFile переносит его в папку изображений
		_tic.ticImageUri = links.parser.GetPathTicImage(_tic, true);
		Tools.WriteAllBytes(_tic.ticImageUri, _image.EncodeToPNG());
		_tic.imageEdited = true;
	}

	// Выбранные картинки с сайта становятся плитками показываемой коллекции (в порядке страницы)
	public void ApplyValidatedImages()
	{
		if (collectionForEditCollectionWindow == null) return;

		int index = 0;
		foreach (Texture2D image in links.webParser.images)
		{
			if (image == null || !links.webParser.imagesSelected.Contains(image)) continue;

			AddTile(collectionForEditCollectionWindow.tics, image, collectionForEditCollectionWindow, true, index);
			index++;
		}
		links.webParser.imagesSelected.Clear();
	}

	public void ChangeBrandForEditCollectionWindow(Brand _brand)
	{
		if (_brand == null) return;

		brandForEditCollectionWindow = _brand;
		// у только что созданного бренда коллекций ещё нет - коллекция остаётся прежней до создания новой
		if (_brand.collections.Count > 0)
		{
			ChangeCollectionForEditCollectionWindow(_brand.collections[0]);
		}
	}

	public void ChangeCollectionForEditCollectionWindow(Collection _collection)
	{
		if (_collection == null) return;

		collectionForEditCollectionWindow = _collection;
		Brand brand = links.parser.GetBrandByName(_collection.brandName, links.parser.brandsTemp_01);
		if (brand != null)
		{
			brandForEditCollectionWindow = brand;
		}

		// загружаем изображения плиток, если они ещё не загружены
		foreach (TileInCollection tic in _collection.tics)
		{
			if (!tic.ticIsClonedBorderOrDecor && tic.ticTexture_vertical == null)
			{
				StartCoroutine(links.parser.LoadTilesImages(_collection, false, true));
				break;
			}
		}
	}

	// 0 (SERVER) - список брендов с сервера, 1 (LOCAL) - зип-коллекции из папки «Коллекции для установки»
	public void ChangeZipsBrowserMode(int _mode)
	{
		zipsBrowserMode = _mode;

		if (zipsBrowserMode == (int)ZipsBrowserMode.SERVER)
		{
			links.parser.LaunchGetBrandsList_fromPrinevelRu();
		}
		else if (zipsBrowserMode == (int)ZipsBrowserMode.LOCAL)
		{
			StartCoroutine(links.parser.LoadZipsCollections());
		}
	}
}
