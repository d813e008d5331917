using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.Text.RegularExpressions;//используется для регулярных выражений
using System.Globalization;

public class Classes
{
	
}

public class GUIState
{
	public bool guienabled;
	public Color guicolor;
	
	public GUIState(bool _guienabled, Color _guicolor)
	{
		this.guienabled = _guienabled;
		this.guicolor = _guicolor;
	}
}

[System.Serializable]
public class MyTouch
{
	public Vector2 position;
	public int state;
	public int id;
	public int nativeID;
	public Vector2 touchDeltaPosition;
	
	public MyTouch()
	{

	}
	
	public MyTouch(Vector2 _position, int _state, int _id, int _nativeID)
	{
		this.position = _position;
		this.state = _state;
		this.id = _id;
		this.nativeID = _nativeID;
	}
}

/// <summary>
/// даные о перекрестье (перекресток, стык)
/// </summary>
public class BorderCross
{
	/// <summary>
	/// порядковый номер
	/// </summary>
	public int borderCrossID;
	
	/// <summary>
	/// плитка разметки, горизонтальной
	/// </summary>
	public TileInCollection tic_horizontal;
	
	/// <summary>
	/// плитка разметки, вертикальной
	/// </summary>
	public TileInCollection tic_vertical;
	
	/// <summary>
	/// фиктивная плитка, для макетов
	/// </summary>
	public Tile dummyTile;
	
	/// <summary>
	/// внутренний прямоугольник, координаты в глобали
	/// </summary>
	public Vector4 innerArea = Vector4.zero;
	
	/// <summary>
	/// левый прямоугольник перекрестья, координаты в глобали
	/// </summary>
	public AreaOfBorderCross leftCrossArea = new AreaOfBorderCross();
	
	/// <summary>
	/// правый прямоугольник перекрестья, координаты в глобали
	/// </summary>
	public AreaOfBorderCross rightCrossArea = new AreaOfBorderCross();
	
	/// <summary>
	/// нижний прямоугольник перекрестья, координаты в глобали
	/// </summary>
	public AreaOfBorderCross bottomCrossArea = new AreaOfBorderCross();
	
	/// <summary>
	/// верхний прямоугольник перекрестья, координаты в глобали
	/// </summary>
	public AreaOfBorderCross topCrossArea = new AreaOfBorderCross();
	
	/// <summary>
	/// левый дальний перекресток
	/// </summary>
	public int leftBorderCrossID = -1;
	
	/// <summary>
	/// правый дальний перекресток
	/// </summary>
	public int rightBorderCrossID = -1;
	
	/// <summary>
	/// нижний дальний перекресток
	/// </summary>
	public int bottomBorderCrossID = -1;
	
	/// <summary>
	/// верхний дальний перекресток
	/// </summary>
	public int topBorderCrossID = -1;

	/// <summary>
	/// горизонтальная разметка
	/// </summary>
    public BorderRow borderRow_horizontal = new BorderRow();
    /// <summary>
    /// вертикальная разметка
    /// </summary>
    public BorderRow borderRow_vertical = new BorderRow();
}

/// <summary>
/// Четырехугольники (клетки) перекрестья
/// </summary>
public class AreaOfBorderCross
{
	/// <summary>
	/// координаты четырехугольника, координаты мировые (global)
	/// </summary>
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
	
	/// <summary>
	/// заполнен или нет
	/// </summary>
	public bool filled;
	
	/// <summary>
	/// перекресток перед именем перекрестья
	/// </summary>
	public int prevBorderCrossID = -1;
	
	/// <summary>
	/// перекресток после имени перекрестья
	/// </summary>
	public int nextBorderCrossID = -1;
}

/// <summary>
/// Горизонтальная или вертикальная разметка (ряд)
/// </summary>
[Serializable]
public class BorderRow
{
	/// <summary>
	/// Тип выравнивания (левый, правый, верхний, нижний)
	/// </summary>
	public BorderAlign borderAlign;
	
	/// <summary>
	/// Различать или нет полноценные плитки и обрезки
	/// </summary>
	public TileType tileType;

	/// <summary>
	/// Это боковой бордюр или нет (ориентация бордюра)
	/// </summary>
	public bool isSideBorder;
	
	/// <summary>
	/// Порядковый номер ряда
	/// </summary>
    public int borderRowID;

	/// <summary>
	/// Если это пол и плитки в горизонтальном положении, то высоту сохраняем, чтобы опрделять "не меньше 10 см" для нарезки 
	/// </summary>
    public int borderRowHeightFloor;

	/// <summary>
	/// координаты, мировые
	/// </summary>
	public float borderRow_xMin;
	public float borderRow_xMax;
	public float borderRow_yMin;
	public float borderRow_yMax;

	/// <summary>
	/// ширина и высота разметки
	/// </summary>
	public float borderRow_width;
	public float borderRow_height;
	
	/// <summary>
	/// плитки ряда
	/// </summary>
    public List<Tile> tiles = new List<Tile>();
	
	/// <summary>
	/// плитка разметки
	/// </summary>
    public TileInCollection tic = new TileInCollection();
	
	/// <summary>
	/// перекрестки, которые есть на этом ряду
	/// </summary>
	public List<int> borderCrossesID = new List<int>();
}

/// <summary>
/// данные о коллекции типа ParseCollection
/// (хранятся в этом типе)
/// Обертка для возможности сериализации
/// </summary>
[Serializable]
public class ParseCollection
{
	/// <summary>
	/// Добавлено этой коллекциии пользователем или коллекция дополняет основную
	/// </summary>
    public bool isAddedByUserCollection = false;
	
	/// <summary>
	/// Код бренда, название
	/// </summary>
    public string brandName = string.Empty;
	
	/// <summary>
	/// Название коллекции
	/// </summary>
    public string collectionName = string.Empty;
	
	/// <summary>
	/// Идентификатор устройства, чтобы не грузить плитки, отсутствующие в устройстве
	/// </summary>
    public string deviceID = string.Empty;
	
	/// <summary>
	/// Данные о плитке (плитках)
	/// </summary>
    public List<ParseTile> parseTiles = new List<ParseTile>();
}

/// <summary>
/// данные о плитке, полученные из пришедшего xml.
/// </summary>
public class ParseTile
{
	public string[] parameters = new string[0];
}

/// <summary>
/// Бренд/производитель.
/// </summary>
[Serializable]
public class Brand
{
	/// <summary>
	/// Логотип
	/// </summary>
	public Texture2D brandLogo;
	public bool isDummyBrand;
	public int editorID;
	
	public bool opened_changeCollectionWindow;
	public Rect rect_changeCollectionWindow;
	
	/// <summary>
	/// бренд/производитель
	/// </summary>
	public string brandName = string.Empty;
	
	/// <summary>
	/// коллекции
	/// </summary>
	public List<Collection> collections = new List<Collection>();

	public Brand()
	{
		
	}

	public Brand(string _brandName, Texture2D _brandLogo, List<Collection> _collections)
	{
		this.brandName = _brandName;
		this.brandLogo = _brandLogo;
		this.collections = _collections;
	}

	public Brand ShallowCopy() 
	{
		return (Brand)this.MemberwiseClone();
	}
}

/// <summary>
/// Коллекция, набор плиток.
/// </summary>
[Serializable]
public class Collection
{
	/// <summary>
	/// Индекс коллекции
	/// </summary>
	public string collectionIndex = "0";
	
	/// <summary>
	/// Идентификатор коллекции.
	/// </summary>
	public string collectionName = string.Empty;
	
	/// <summary>
	/// Идентификатор бренда, к которому относится эта коллекция
	/// </summary>
	public string brandName = string.Empty;

	/// <summary>
	/// Относительные точные адреса изображений коллекции
	/// </summary>
	public List<string> collectionImageUris = new List<string>();
	
	/// <summary>
	/// Текущий адрес в массиве адресов
	/// </summary>
	public int currentImageUri = 0;
	
	/// <summary>
	/// Существует изображение или нет.
	/// </summary>
	public bool collectionImageExists = false;

	/// <summary>
	/// Картинки для коллекции, результат загрузки.
	/// </summary>
	public List<Texture2D> collectionImages = new List<Texture2D>();
	
	/// <summary>
	/// Полноразмерная картинка коллекции
	/// </summary>
	public Texture2D collectionPreviewImage;
	
	/// <summary>
	/// Картинка коллекции загружена или нет
	/// </summary>
	public bool collectionImageLoaded;
	
	/// <summary>
	/// Превью коллекции загружена или нет
	/// </summary>
	public bool collectionPreviewImageLoaded;
	
	/// <summary>
	/// ВСЕ плитки коллекции загружены или нет, если хоть одна не загружена, то false.
	/// </summary>
	public bool tilesImagesLoaded;

	/// <summary>
	/// Все ли изображения плиток коллекции выгружены, Activity Editor.
	/// </summary>
	public bool allTilesImagesUnloaded = true;
	
	/// <summary>
	/// Превью коллекции - изображение плитки а не дополнительное
	/// </summary>
	public bool collectionPreviewImageIsTileImage;

	/// <summary>
	///  Вообще добавлена эта коллекция пользователем или дополняет основную
	/// </summary>
	public bool isAddedByUserCollection;
	
	/// <summary>
	/// Коллекция - фиктивная или нет
	/// </summary>
	public bool isDummyCollection;
	
	/// <summary>
	/// Рект окна коллекции для ее smart rect'ов и позиционирования окна в этом прямоугольнике
	/// </summary>
	public Rect rect_changeCollectionWindow;
	
	/// <summary>
	/// Плитки коллекции.
	/// </summary>
	public List<TileInCollection> tics = new List<TileInCollection>();
	
	/// <summary>
	/// Номер коллекции для updatePanel, меняю при удалении коллекции
	/// </summary>
	public int editorID;

	public Collection()
	{
		
	}

	public Collection
	(
		string _collectionIndex,
		string _collectionName,
		string _brandName,
		List<string> _collectionImageUris,
		bool _isAddedByUserCollection)
	{
		this.collectionIndex = _collectionIndex;
		this.collectionName = _collectionName;
		this.brandName = _brandName;
		this.collectionImageUris = _collectionImageUris;
		this.isAddedByUserCollection = _isAddedByUserCollection;
	}

	/// <summary>
	/// Доступность коллекции или ее идентификатора, тестируем имя
	/// </summary>
	/// <returns>
	/// <c>false</c> - недоступна, <c>true</c> - доступна.
	/// </returns>
	public static bool Exists(Collection _collection)
	{
		if ((_collection == null) || (_collection.collectionName == string.Empty))
		{
			return false;
		}

		return true;
	}
	
	public Collection ShallowCopy() 
	{
		return (Collection)this.MemberwiseClone();
	}
}

/// <summary>
/// Плитка, согласно каталога
/// </summary>
[Serializable]
public class TileInCollection
{
	/// <summary>
	/// Тип плитки: бордюр, декор, пол, стена
	/// </summary>
	public TicType ticType;
	/// <summary>
	/// Размер плитки (метрический)
	/// </summary>
	public Vector2 ticSize;
	/// <summary>
	/// Количество плиток в упаковке.
	/// </summary>
	public int ticCountInBox;
	
	/// <summary>
	/// Количество плиток в упаковке расчетное на основе площади упаковки и размера плитки
	/// </summary>
	public int ticCountInBox_fromArea;
	
	/// <summary>
	/// Размер площади упаковки (тумбы)
	/// </summary>
	public float ticAreaInBox;
	/// <summary>
	/// Цена плитки
	/// </summary>
	public float ticPrice;
	/// <summary>
	/// Яркость плитки
	/// </summary>
	public float ticLightness;

	/// <summary>
	/// Остаток в магазине
	/// </summary>
	public float ticRemainingCountInStore;
	
	/// <summary>
	/// Текстура материала плитки вертикальная
	/// </summary>
	public Material ticMaterial_vertical;
	
	/// <summary>
	/// Текстура материала плитки горизонтальная
	/// </summary>
	public Material ticMaterial_horizontal;

	/// <summary>
	/// Текстура материала фиктивной плитки для панно пола вертикальная
	/// </summary>
	public Material ticMaterial_vertical_floor;
	
	/// <summary>
	/// Текстура материала фиктивной плитки для панно пола горизонтальная
	/// </summary>
	public Material ticMaterial_horizontal_floor;
	
	/// <summary>
	/// Текстура вертикального положения плитки для каталога определенного бренда
	/// для сохранения плитки и использовании вне таблицы.
	/// </summary>
	public Texture2D ticTexture_horizontal;
	
	/// <summary>
	/// Текстура горизонтального положения плитки для каталога определенного бренда
	/// для сохранения плитки и использовании вне таблицы.
	/// </summary>
	public Texture2D ticTexture_vertical;

	/// <summary>
	/// Текстура NormalMap вертикального положения плитки для каталога определенного бренда
	/// для сохранения плитки и использовании вне таблицы.
	/// </summary>
	public Texture2D ticNormalMap_horizontal;

	/// <summary>
	/// Текстура NormalMap горизонтального положения плитки для каталога определенного бренда
	/// для сохранения плитки и использовании вне таблицы.
	/// </summary>
	public Texture2D ticNormalMap_vertical;

	public bool opened_comboboxType_editCollection;
	public bool opened_comboboxUnits_editCollection;
	public Rect rect_comboboxType_editCollection;
	public Rect rect_comboboxUnits_editCollection;
	
	public bool opened_comboboxUnits_budget;
	public Rect rect_comboboxUnits_budget;
	
	/// <summary>
	/// Указанная плитка - фиктивная, нужна для пустых случаев 
	/// (отсутствующие лицевые стороны полок, пустые углы).
	/// </summary>
	public bool ticIsDummy;
	
	/// <summary>
	/// Текстура плитки фиктивная или реальная.
	/// </summary>
	public bool ticIsDummyTexture;
	
	/// <summary>
	/// Положение плитки, горизонтальное или вертикальное.
	/// </summary>
	public LayoutOrientation ticOrientation;

	/// <summary>
	/// Является клоном бордюра или нет
	/// </summary>
	public bool ticIsClonedBorderOrDecor;

	/// <summary>
	/// Создана пользователем на базе основного бренда
	/// </summary>
	public bool ticIsCreatedByUser;
	
	/// <summary>
	/// Количество плиток резерва для данной плитки (бордюра или декора)
	/// </summary>
	public int ticReserveCountTiles;

	/// <summary>
	/// Разрешен или нет резерв по 10% по умолчанию
	/// </summary>
	public bool ticAllowDefaultReservePercent;
	/// <summary>
	/// Размер панно, всегда 3 на 3 плитки бордюра 
	/// </summary>
	public Vector2 pannoSize;
	/// <summary>
	/// Текстуры панно
	/// </summary>
	public Texture2D[] pannoTextures = new Texture2D[0];

	public string textfieldvalue_editcollection_ticSizeY = string.Empty;
	public string textfieldvalue_editcollection_ticSizeX = string.Empty;

	/// <summary>
	/// Поле для Activity Editor, вернуть размеры плитки
	/// </summary>
	public int editorID;

	/// <summary>
	/// Временный флаг для добавления новой плитки через Add A Tile (ticNew)
	/// </summary>
	public bool imageEdited;

	public bool textfieldvalue_editcollection_ticSizeY_needReset;
	public bool textfieldvalue_editcollection_ticSizeX_needReset;

	/// <summary>
	/// Подходящие швы
	/// </summary>
	public List<Glue> AllowedGlues = new List<Glue>();
	
	/// <summary>
	/// Текущее предложения по швам, по умолчанию для бюджета не установлен
	/// </summary>
	public BudgetGlue BudgetGlue = new BudgetGlue();

	/// <summary>
	/// Стартовая ориентация для панно (вертикальная плитка, вертикальный текст, горизонтальное панно)
	/// </summary>
	public LayoutOrientation ticImageStartOrientation;

	/// <summary>
	/// Простой поиск для плиток без учета размера.
	/// </summary>
	public string ticName = string.Empty;
	
	/// <summary>
	/// просто тип плитки на русском для бюджета и т.д.
	/// </summary>
	public string ticType_russianName = string.Empty;
	
	/// <summary>
	/// Количественная величина, м/кв., уп., тумба и т.д.
	/// </summary>
	public string ticUnits = string.Empty;
	
	/// <summary>
	/// Имя (адрес) изображения плитки
	/// </summary>
	public string ticImageUri = string.Empty;
	
	/// <summary>
	/// Полный мировой адрес изображения плитки
	/// </summary>
	public string ticImageWebUri = string.Empty;
	
	/// <summary>
	/// Артикул.
	/// </summary>
	public string ticArticle = string.Empty;
	
	/// <summary>
	/// Уникальный идентификатор плитки.
	/// </summary>
	public string ticID = string.Empty;
	
	/// <summary>
	/// Индекс коллекции
	/// </summary>
	public string ticCollectionIndex = string.Empty;
	
	/// <summary>
	/// Идентификатор коллекции.
	/// </summary>
	public string ticCollectionName = string.Empty;
	
	/// <summary>
	/// Идентификатор бренда.
	/// </summary>
	public string ticBrandName = string.Empty;

	/// <summary>
	/// Вес плитки из XML-файла.
	/// </summary>
	public string syvadex_ticWeight = string.Empty;

	/// <summary>
	/// ссылка на плитку из XML-файла
	/// </summary>
	public string syvadex_ticUri = string.Empty;

	/// <summary>
	/// Стеклянный бордюр или нет.
	/// </summary>
	public bool IsGlassBorder = false;
	
	/// <summary>
	/// Режим глянца плитки.
	/// </summary>
	public TileGlossMode tileGlossMode;
	
	/// <summary>
	/// Клей выбран или не выбран для предложения.
	/// </summary>
	public bool GlueSelected = false;	

	public TileInCollection
	(
		string _ticName, 
		TicType _ticType, 
		string _ticType_russianName, 
		Vector2 _ticSize, 
		float _ticPrice, 
		string _ticUnits, 
		float _ticLightness, 
		string _ticImageUri, 
		string _ticArticle, 
		string _ticID, 
		Texture2D _ticTexture_horizontal, // задается только в одном случае - при редактировании коллекции (добавление\редактирование плитки) 
		Texture2D _ticTexture_vertical, 
		Texture2D _ticNormalMap_horizontal, // задается только в одном случае - при редактировании коллекции (добавление\редактирование плитки) 
		Texture2D _ticNormalMap_vertical,
		string _ticCollectionIndex,
		string _ticCollectionName,
		string _ticBrandName,
		bool _ticIsDummy,
		bool _ticIsDummyTexture,
		LayoutOrientation _ticOrientation,
		bool _ticIsClonedBorderOrDecor,
		bool _ticIsCreatedByUser,
		TileGlossMode _tileGlossMode)
	{
		this.ticName = _ticName;
		this.ticType = _ticType;
		this.ticType_russianName = _ticType_russianName;
		this.ticSize = _ticSize;
		this.ticPrice = _ticPrice;
		this.ticUnits = _ticUnits;
		this.ticLightness = _ticLightness;
		this.ticImageWebUri = _ticImageUri; // имя файла (адрес) изображения плитки, в дальнейшем получается полный интернетадрес
		this.ticArticle = _ticArticle;
		this.ticID = _ticID;
		this.ticTexture_horizontal = _ticTexture_horizontal;
		this.ticTexture_vertical = _ticTexture_vertical;
		this.ticNormalMap_horizontal = _ticNormalMap_horizontal;
		this.ticNormalMap_vertical = _ticNormalMap_vertical;
		this.ticCollectionIndex = _ticCollectionIndex;
		this.ticCollectionName = _ticCollectionName;
		this.ticBrandName = _ticBrandName;
		this.ticIsDummy = _ticIsDummy;
		this.ticIsDummyTexture = _ticIsDummyTexture;
		this.ticOrientation = _ticOrientation;
		this.ticIsClonedBorderOrDecor = _ticIsClonedBorderOrDecor;
		this.ticIsCreatedByUser = _ticIsCreatedByUser;
		this.tileGlossMode = _tileGlossMode;
	}
	
	public TileInCollection()
	{
		
	}

	/// <summary>
	/// Доступность плитки, тестируем имя
	/// </summary>
	/// <returns>
	/// <c>false</c> - недоступна, <c>true</c> - доступна.
	/// </returns>
	public static bool Exists(TileInCollection _tic)
	{
		if ((_tic == null) || (_tic.ticName == string.Empty))
		{
			return false;
		}
		
		return true;
	}
	
	public TileInCollection ShallowCopy()
	{
		return (TileInCollection)this.MemberwiseClone();
	}
	
	/// <summary>
	/// Изменить целый счетчик плиток резерва
	/// </summary>
	public void ChangeReserveCount(int _value)
	{
		this.ticReserveCountTiles = _value;
	}

    /// <summary>
    /// m_2
    /// </summary>
    /// <returns></returns>
    public float GetArea()
    {
        return this.ticSize.x * this.ticSize.y;
    }
}

/// <summary>
/// Плитка, используемая на объекте (для бюджетных пересчетов)
/// </summary>
[Serializable]
public class UsedTic
{
	/// <summary>
	/// Плитка
	/// </summary>
	public TileInCollection tic;
	
	/// <summary>
	/// Количество полноценных плиток, без обрезков, шт. 
	/// </summary>
	public int countTiles_withoutReserve;
	
	/// <summary>
	/// Количество плитог резерва, шт. 
	/// </summary>
	public int countTiles_reserve;
	
	/// <summary>
	/// Количество плитог с резервом, шт. 
	/// </summary>
	public int countTiles_withReserve;
	
	/// <summary>
	/// Площадь полноценных плиток, без обрезков, м/кв. 
	/// </summary>
	public float areaTiles_withoutReserve;
	
	/// <summary>
	/// Площадь резрева, м/кв. 
	/// </summary>
	public float areaTiles_reserve;
	
	/// <summary>
	/// Площадь с резервом, м/кв. 
	/// </summary>
	public float areaTiles_withReserve;
	
	/// <summary>
	/// Количество упаковок без резерва (с округлением) 10.9 u.
	/// </summary>
	public float countBoxes_withoutReserve;
	
	/// <summary>
	/// Количество упаковок для резерва полученное расчетным путем по округлению (округление всегда в большую сторону) 0.1 u.
	/// </summary>
	public float countBoxes_reserve;
	
	/// <summary>
	/// Количество упаковок для общий (с резервом) (с округлением) 11 u.
	/// </summary>
	public float countBoxes_withReserve;
	
	/// <summary>
	/// Стоимость полноценных плиток, без обрезков.
	/// </summary>
	public float costTiles_withoutReserve;

	/// <summary>
	/// Стоимость плитки-резерва
	/// </summary>
	public float costTiles_reserve;

	/// <summary>
	/// Стоимость с резервом.
	/// </summary>
	public float costTiles_withReserve;
	
	/// <summary>
	/// Единовременная обработка лимитированного количества в сладе для этой плитки, только при первом обращении для плитки
	/// </summary>
	public bool ticRemainingCountInStoreDone;
	
	public List<Tile> tiles = new List<Tile>();
	
	public List<Scrap> scraps = new List<Scrap>();
}

/// <summary>
/// Элемент бюджетной таблицы, созданый на базе tickInCollection + доп. свойства
/// </summary>
[Serializable]
public class BudgetItem
{
	/// <summary>
	/// Порядковый номер, автоматическое присвоение
	/// </summary>
	public string index = string.Empty;
	
	/// <summary>
	/// Имя плитки
	/// </summary>
	public string tileName = string.Empty;
	
	/// <summary>
	/// Индекс коллекции
	/// </summary>
	public string collectionIndex = string.Empty;
	
	/// <summary>
	/// Количественная величина, м/кв., уп., тумба и т.д.
	/// </summary>
	public string units = string.Empty;
	
	/// <summary>
	/// Количество!!! без резерва в разных единицах измерения
	/// </summary>
	public string countWithoutReserve = string.Empty;
	
	/// <summary>
	/// Количество резерва в разных единицах измерения
	/// </summary>
	public string countReserve = string.Empty;
	
	/// <summary>
	/// Количество!!! + резерв в разных единицах измерения
	/// </summary>
	public string countWithReserve = string.Empty;
	
	/// <summary>
	/// Цена за единицу
	/// </summary>
	public string price = string.Empty;
	
	/// <summary>
	/// Полная стоимость, без учета скидки
	/// </summary>
	public string cost = string.Empty;
	
	/// <summary>
	/// Полная стоимость с учетом скидки
	/// </summary>
	public string costWithDiscount = string.Empty;
	
	/// <summary>
	/// Реальная строка или пустая, для активации окна калькулятора
	/// </summary>
    public BudgetItemType budgetItemType;
    
	/// <summary>
	/// 3D-модель текста.
	/// </summary>
	public TextMesh textMesh;
	
	/// <summary>
	/// Плоскость подзема текста.
	/// </summary>
	public Transform backPlane;
	
	/// <summary>
	/// Количество потенциальных строк на этой позиции бюджета.
	/// </summary>
	public int countWrapLinesInText;
	
	public BudgetItem()
	{
		
	}

	public BudgetItem(
		string _index,
		string _name,
		string _collectionIndex, // + коллекция
		string _units,
		string _countWithoutReserve,
		string _countReserve,
		string _countWithReserve,
		string _price,
		string _cost,
		string _costWithDiscount,
		BudgetItemType _type)
	{
		this.index = _index;
		this.tileName = _name;		
		this.collectionIndex = _collectionIndex;		
		this.units = _units;
		this.countWithoutReserve = _countWithoutReserve;
		this.countReserve = _countReserve;
		this.countWithReserve = _countWithReserve;
		this.price = _price;
		this.cost = _cost;
		this.costWithDiscount = _costWithDiscount;
		this.budgetItemType = _type;
	}
}

/// <summary>
/// Обрезок плитки
/// </summary>
[Serializable]
public class Scrap
{
	public TileInCollection scrapTIC;
	public Tile scrapTile;
	public Vector3 scrapSize;

	public Scrap()
	{
		
	}
}

/// <summary>
/// срез по комнате для 2D отображения, web и WebGL
/// </summary>
[Serializable]
public class StandartRoom
{
	/// <summary>
	/// Индекс дверной стены
	/// </summary>
	public int doorWallIndex;
	/// <summary>
	/// Решаем откуда северная (относительно двери) стена. Отсчет в порядке points[]
	/// </summary>
	public int startFloorLayoutPoint;
	/// <summary>
	/// активно отображение на интерфейсе
	/// </summary>
	public bool enabled;
	/// <summary>
	/// Индекс комнаты.
	/// </summary>
	public int roomIndex;

	/// <summary>
	/// Индекс комнаты.
	/// </summary>
	public int roomDisplayIndex;
											
    /// <summary>
    /// Метрические координаты углов комнаты.
    /// </summary>
    public List<Vector3> points = new List<Vector3>();
}

/// <summary>
/// элемент для комнаты, новые вставки - вот точный список
/// </summary>
[Serializable]
public class RoomItem
{
    public string name = string.Empty;
    public string assetBundleName = string.Empty;
    public GameObject model;
    public Vector4 roomItemDefaultSize = Vector3.zero; // размеры всего элемента по умолчанию без доборов
    public Vector4 roomItemSize = Vector3.zero; // размеры всего элемента, в таком порядке всегда!    
    public string[] roomItemEnteredSize = new string[4]{string.Empty, string.Empty, string.Empty, string.Empty}; // введенные пользователем длины сторон
    public bool roomItemDisabled;
    public bool roomItemDisabledInWeb;
    public bool roomItemDisabledInWebGL;
    public ItemType roomItemType;
	public ItemAlighMode roomItemAlignMode;
    public bool allowLayoutOptions;
    public bool allowLayoutOnThisRoomItem;
    public bool allowHeightToCeilButton;
    public bool allowOverHeight;
    public bool allowOverHeightToCeilButton;
    public bool disableThickness;
    public bool allowComboAsTowel;
    public bool allowComboWithTowel;
    public int selectedSizeComponent = -1; // выбранный размер из списка
    public Vector3 limitSize_min = Vector3.zero;
    public Vector3 limitSize_max = Vector3.zero;
    public bool isCornerToilet;    
    public bool allowLayoutForItem;
    public bool allowLayoutBehindItem;
    public bool allowLayoutUnderItem;
    public Texture2D guiIcon_01;

    /// <summary>
    /// изменить любой компонент в строковом и виде, для таблицы, не точно
    /// </summary>
    public void ChangeEnteredSize(string _value, int _index)
    {
        this.roomItemEnteredSize[_index] = _value;
    }
}

/// <summary>
/// иконка rectOfTexture для использования группы элементов
/// </summary>
[Serializable]
public class RoomItemIcon
{
    public Rect rect;
    public RoomItem item;

    public RoomItemIcon(Rect _rect, RoomItem _item)
    {
        this.rect = _rect;
        this.item = _item;
    }
}

/// <summary>
/// Исходные данные о дыре, проеме в стене.
/// </summary>
[Serializable]
public class Hollow
{
	/// <summary>
	/// Стена проема.
	/// </summary>
	public Wall wall;
	/// <summary>
	/// Сторона проема.
	/// </summary>
	public Side side;
	/// <summary>
	/// Позиция проема относительно начала слева стены.
	/// </summary>
	public float hollowPosition;
	/// <summary>
	/// Ширина проема.
	/// </summary>
	public float width;
	/// <summary>
	/// Высота проема.
	/// </summary>
	public float height;

	/// <summary>
	/// Позиции углов проема.
	/// </summary>
	public List<Vector3> verticesInWorld = new List<Vector3>();

	public Rect rectInViewport = new Rect();

	/// <summary>
	/// Курсор над проемом.
	/// </summary>
	public bool onMouseOver;
	
	/// <summary>
	/// Сбросить все ТУТ И ЗАПИСАТЬ ЗНАЧЕНИЕ, чтобы не было пересечения дыр в стене
	/// </summary>
	public void SetHollowPosition(float _value)
	{
		bool newPositionIsNoCross = true; // не пересекается с любой другой дырой
		
		if (wall != null)
		{
			float length = 0;
			
			// необходим размер стенки, чтобы знать угол
			if (side == Side.Left)
			{
				length = this.wall.GetWallHeight_base();
			}
			if (side == Side.Up)
			{
				length = this.wall.GetWallLength_base();
			}
			if (side == Side.Right)
			{
				length = this.wall.GetWallHeight_base();
			}
			if (side == Side.Down)
			{
				length = this.wall.GetWallLength_base();
			}
			
			// дырка за краем
			if (_value + width > length)
			{
				_value = length - width - 0.001f;
			}
			
			// сам отрезок, который возможно инвертированнм и передвинутый
			if (_value < 0)
			{
				_value = 0.001f;
			}

			// проверка пересечения с другими проемами стены
			foreach (Hollow hollow in this.wall.hollows)
			{
				// пропустить себя
				if (hollow == this)
				{
					continue;
				}

				if ((_value + width > hollow.hollowPosition) && (_value + width < hollow.hollowPosition + hollow.width))
				{
					// хвост
					_value = hollow.hollowPosition - width - 0.001f;
				}
				
				if ((_value > hollow.hollowPosition) && (_value < hollow.hollowPosition + hollow.width))
				{
					// голова
					_value = hollow.hollowPosition + hollow.width + 0.001f;
				}
			}
		}
		
		if (newPositionIsNoCross)
		{
			this.hollowPosition = _value;
		}
	}
}

/// <summary>
/// Прямоугольник обнаруженных углов бордюра.
/// </summary>
[System.Serializable]
public class CornerBorderRect
{
	/// <summary>
	/// Первичная информация, пока не используется.
	/// </summary>
	public int id;
	
	/// <summary>
	/// Координаты прямоугольника в глобали.
	/// </summary>
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
	
	/// <summary>
	/// Ширина и высота прямоугольника в глобали.
	/// </summary>
	public float width;
	public float height;
	
	/// <summary>
	/// Тайл, которому это прямоугольник принадлежит
	/// </summary>
	public Tile parentTile;
	
	/// <summary>
	/// Дополнительные параметры прямоугольника. Нет в корне.
	/// </summary>
	public int cornerIndex = -1; // attached_to_WallTilesCorners_index, в новый бюджетный добавим углы от стен, ищем минимальные 3 угла для каждого направления и чем ниже индекс, тем ниже уверенность в том, что это нужные нам бордюры
	public GameObject cornerBorderCube;
	
	public CornerBorderRect(float _xMin, float _xMax, float _yMin, float _yMax, Tile _parentTile)
	{
		this.xMin = _xMin;
		this.xMax = _xMax;
		this.yMin = _yMin;
		this.yMax = _yMax;
		this.width = this.xMax - this.xMin;
		this.height = this.yMax - this.yMin;
		this.parentTile = _parentTile;
	}
}

/// <summary>
/// cрез плитки для добавления в коллекцию, для сайта.
/// </summary>
[Serializable]
public class TicCell
{	 
	/// <summary>
	/// Cкрытая клетка добавления плитки или нет.
	/// </summary>
	public bool isTicCellHidden;
	
	public TileInCollection tic = new TileInCollection();
	public Rect ticCellRect = new Rect(0,0,0,0); // иконка
	public Rect ticCellNameRect = new Rect(0,0,0,0); // имя иконки
	public Rect ticCellRotateRect = new Rect(0,0,0,0); // кнопка переворота иконки
	public bool isTicCellWithShortName;
	public bool isTicCellVertical;
}

/// <summary>
/// Работы с углами помещения.
/// </summary>
[Serializable]
public class ItemArea
{
	/// <summary>
	/// Координаты!!! в глобали
	/// </summary>
	public float xMin; // мировые
	public float xMax; // мировые
	public float yMin; // мировые
	public float yMax; // мировые

	/// <summary>
	/// размеры площадки
	/// </summary>
	public float width; // ширина, мировые размеры
	public float height; // высота, мировые размеры
	
	/// <summary>
	/// Стена, отталкиваясь от которой мы создаем площадку
	/// </summary>
	public Wall wall;
	
	/// <summary>
	/// Элемент, вокруг которого и по которому мы создаем площадку
	/// </summary>
	public Item item;
	
	/// <summary>
	/// Врезная стенка в помещении, отталкиваясь от которой мы создаем площадку
	/// </summary>
	public Wall miniWall;
	
	/// <summary>
	/// идентификатор, тип объекта, порождающего ItemArea на плоскости комнаты
	/// </summary>
	public string itemAreaType = string.Empty;
	
	/// <summary>
	/// Обрезать Краем крайние плитки или от границы ItemArea строить новые.
	/// </summary>
	public bool cropTiles; // обрезать края крайние плитки или от границы ItemArea строить новые, полноценные плитки
	
	public ItemArea()
	{

	}

	public ItemArea(float _left, // мировые
		float _bottom, // мировые
		float _width, // ширина, мировые размеры
		float _height, // высота, мировые размеры
		string _reason, // идентификатор, тип объекта, порождающего ItemArea на плоскости комнаты
		Wall _wall, // стена, отталкиваясь от которой мы создаем площадку
		Item _item, // элемент, вокруг которого и по которому мы создаем площадку
		Wall _miniWall, // врезная стенка в помещении, отталкиваясь от которой мы создаем площадку
		bool _cropTiles) // обрезать края крайние плитки или от границы ItemArea строить новые, полноценные плитки
	{
		this.xMin = _left; // мировые
		this.yMin = _bottom; // мировые
		this.width = _width; // ширина, мировые размеры
		this.height = _height; // высота, мировые размеры

		this.yMax = this.yMin + this.height; // высчитанное мировое от нижнего левого
		this.xMax = this.xMin + this.width; // высчитанное мировое от нижнего левого
		
		this.itemAreaType = _reason; // идентификатор, тип объекта, порождающего ItemArea на плоскости комнаты
		this.wall = _wall; // стена, отталкиваясь от которой мы создаем площадку
		this.item = _item; // элемент, вокруг которого и по которому мы создаем площадку
		this.miniWall = _miniWall; // врезная стенка в помещении, отталкиваясь от которой мы создаем площадку
		this.cropTiles = _cropTiles; // обрезать края крайние плитки или от границы ItemArea строить новые, полноценные плитки
	}
	
	/// <summary>
	/// копия itemArea
	/// </summary>
	public ItemArea(ItemArea _ia)
	{
		this.xMin = _ia.xMin; // мировые
		this.yMin = _ia.yMin; // мировые
		this.width = _ia.width; // ширина, мировые размеры
		this.height = _ia.height; // высота, мировые размеры
		
		this.yMax = _ia.yMax; // выс
		this.xMax = _ia.xMax; // выс
		
		this.itemAreaType = _ia.itemAreaType; // идентификатор, тип объекта, порождающего ItemArea на плоскости комнаты
		this.wall = _ia.wall; // стена, отталкиваясь от которой мы создаем площадку
		this.item = _ia.item; // элемент, вокруг которого и по которому мы создаем площадку
		this.miniWall = _ia.miniWall; // врезная стенка в помещении, отталкиваясь от которой мы создаем площадку
		this.cropTiles = _ia.cropTiles; // обрезать края крайние плитки или от границы ItemArea строить новые, полноценные плитки
	}
}

/// <summary>
/// Панно для пола
/// </summary>
[Serializable]
public class Panno
{
	/// <summary>
	/// Количество плиток по горизонтали и вертикали
	/// </summary>
	public int pannoCountX;
	public int pannoCountY;
	
	/// <summary>
	/// Единичный размер плитки
	/// </summary>
	public Vector2 pannoTileSize;
	
	/// <summary>
	/// Плитки с текстурами и позициями
	/// </summary>
	public List<Tile> pannoTiles = new List<Tile>();
	
	/// <summary>
	/// Ориентация панно.
	/// </summary>
	public string pannoOrientation = string.Empty;
	
	public Panno()
	{

	}
}

/// <summary>
/// Интервал
/// </summary>
[Serializable]
public class SegmentForIntervals
{
	/// <summary>
	/// Координаты интервала в глобали.
	/// </summary>
	public Vector3 start;
	public Vector3 end;
	
	/// <summary>
	/// Координаты интервала в локали.
	/// </summary>
	public Vector3 localStart;
	public Vector3 localEnd;
	
	/// <summary>
	/// Плитка.
	/// </summary>
	public Tile tile;
	
	public SegmentForIntervals()
	{

	}

	public SegmentForIntervals(Vector3 _startPoint, Vector3 _endPoint, Tile _tile)
	{
		this.start = _startPoint;
		this.end = _endPoint;
		this.tile = _tile;
	}

	/// <summary>
	/// Значение point из интервала.
	/// </summary>
	/// <param name="_point">Значение для поиска.</param>
	/// <param name="_componentIndex_merged">Компонент 0 = x, 1 = y.</param>
	/// <returns>
	/// <c>false</c> - нет, <c>true</c> - да.
	/// </returns>
	public bool IsHavePoint(float _point, int _componentIndex_merged)
	{
		return (Tools.MoreEqual_01(_point, this.localStart[_componentIndex_merged])) &&
			(Tools.LessEqual_01(_point, this.localEnd[_componentIndex_merged]));
	}
	
	/// <summary>
	/// Пересечение интервалов.
	/// </summary>
	/// <param name="_segmentA">Интервал A.</param>
	/// <param name="_segmentB">Интервал B.</param>
	/// <param name="_componentIndex_merged">Компонент 0 = x, 1 = y.</param>
	/// <returns>
	/// <c>false</c> - нет, <c>true</c> - да.
	/// </returns>
	public static bool IsIntersect(SegmentForIntervals _segmentA, SegmentForIntervals _segmentB, int _componentIndex_merged)
	{
		return (_segmentA.IsHavePoint(_segmentB.localStart[_componentIndex_merged], _componentIndex_merged)) ||
			(_segmentA.IsHavePoint(_segmentB.localEnd[_componentIndex_merged], _componentIndex_merged));
	}

    /// <summary>
    /// Объединить интервалы.
    /// </summary>
    /// <param name="_segmentA">Интервал A.</param>
    /// <param name="_segmentB">Интервал B.</param>
    /// <param name="_componentIndex_merged">Компонент 0 = x, 1 = y.</param>
    /// <returns>
    /// Объединенный интервал.
    /// </returns>
	public static SegmentForIntervals Merge(SegmentForIntervals _segmentA, SegmentForIntervals _segmentB, int _componentIndex_merged, Transform _rootTransform)
	{
		if (!SegmentForIntervals.IsIntersect(_segmentA, _segmentB, _componentIndex_merged))
		{
			// пересечения нет, это элементарная  ошибка, если все сделано правильно (метод IsIntersect)
			throw new ArgumentOutOfRangeException();
		}
		
		// левый интервал
		Vector3 startPoint = Vector3.zero;
		if (Tools.Less_01(_segmentA.localStart[_componentIndex_merged], _segmentB.localStart[_componentIndex_merged]))
		{
			startPoint = _segmentA.start;
		}
		else
		{
			startPoint = _segmentB.start;
		}
		
		// правый интервал
		Vector3 endPoint = Vector3.zero;
		if (Tools.More_01(_segmentA.localEnd[_componentIndex_merged], _segmentB.localEnd[_componentIndex_merged]))
		{
			endPoint = _segmentA.end;
		}
		else
		{
			endPoint = _segmentB.end;
		}
		
		// метод IsIntersect и вычисления выше.
		SegmentForIntervals segd = new SegmentForIntervals(startPoint, endPoint, null);
		
		if (_rootTransform != null)
		{
			segd.localStart = _rootTransform.InverseTransformPoint(segd.start);
			segd.localEnd = _rootTransform.InverseTransformPoint(segd.end);
		}
		else
		{
			segd.localStart = segd.start;
			segd.localEnd = segd.end;
		}
		
		return segd;
	}
}

/// <summary>
/// Сортировщик проемов по стене и их позиции на стене.
/// </summary>
public class HollowsComparerBySideByPosition : IComparer<Hollow>
{
	public int Compare(Hollow x, Hollow y)
	{
		int result = 0;
		
		int sideComparation = x.side.CompareTo(y.side);
		int hollowPositionComparation = x.hollowPosition.CompareTo(y.hollowPosition);
		
		if (sideComparation == 0)
		{
			result = hollowPositionComparation;
		}
		else
		{
			result = sideComparation;
		}
		
		return result;
	}
}

/// <summary>
/// Сортировщик проектов по имени.
/// </summary>
public class SavesComparerByName : IComparer<SaveEntry>
{
	public int Compare(SaveEntry x, SaveEntry y)
	{
		return x.saveName.CompareTo(y.saveName);
	}
}

/// <summary>
/// Сортировщик проектов по дате.
/// </summary>
public class SavesComparerByDate : IComparer<SaveEntry>
{
	public int Compare(SaveEntry x, SaveEntry y)
	{
		int result = 0;
		
		try
		{
			DateTime xx = DateTime.ParseExact(x.saveTime, "dd-MM-yyyy_HH-mm-ss", CultureInfo.InvariantCulture);
			DateTime yy = DateTime.ParseExact(y.saveTime, "dd-MM-yyyy_HH-mm-ss", CultureInfo.InvariantCulture);
			
			result = yy.CompareTo(xx);
		}
		catch
		{
		}
		
		return result;
	}
}

/// <summary>
/// Сортировщик имен файлов.
/// </summary>
public class FileInfoComparerByName : IComparer<FileInfo>
{
	public int Compare(FileInfo x, FileInfo y)
	{
		return x.Name.CompareTo(y.Name);
	}
}

/// <summary>
/// Сортировщик размеров (англ.).
/// </summary>
public class SizesComarerByOrder : IComparer<Size>
{
	public int Compare(Size x, Size y)
	{
		return x.showOrder.CompareTo(y.showOrder);
	}
}

/// <summary>
/// Сортировка перекрестий
/// </summary>
public class BorderCrossedComparer : IComparer<BorderCross>
{
	public int Compare(BorderCross x, BorderCross y)
	{
		int result = 0;
		
		if (x.innerArea[1] < y.innerArea[1])
		{
			result = -1;
		}
		if (x.innerArea[1] == y.innerArea[1])
		{
			result = 0;
		}
		if (x.innerArea[1] > y.innerArea[1])
		{
			result = 1;
		}
		
		if (result == 0)
		{
			if (x.innerArea[0] < y.innerArea[0])
			{
				result = -1;
			}
			if (x.innerArea[0] > y.innerArea[0])
			{
				result = 1;
			}
		}
		
		return result;
	}
}

/// <summary>
/// Сортировщик для ZipBrand по имени.
/// </summary>
public class ZipBrandsComparerByName: IComparer<ZipBrand>
{
	public int Compare(ZipBrand x, ZipBrand y)
	{
		return x.brandName.CompareTo(y.brandName);
	}
}

/// <summary>
/// Сортировщик для коллекций по бренду и ее имени
/// </summary>
public class ZipCollectionsComparerByBrandAndName : IComparer<ZipCollection>
{
	public int Compare(ZipCollection x, ZipCollection y)
	{
		if (x.brandName == y.brandName)
		{
			return x.collectionName.CompareTo(y.collectionName);
		}
		
		return x.brandName.CompareTo(y.brandName);
	}
}

/// <summary>
/// Сортировщик для брендов по имени.
/// </summary>
public class BrandsComparerByName : IComparer<Brand>
{
	public int Compare(Brand x, Brand y)
	{
		return x.brandName.CompareTo(y.brandName);
	}
}

/// <summary>
/// Сортировщик для коллекций по бренду и ее имени
/// </summary>
public class CollectionsComparerByBrandAndName : IComparer<Collection>
{
	public int Compare(Collection x, Collection y)
	{
		if (x.brandName == y.brandName)
		{
			return x.collectionName.CompareTo(y.collectionName);
		}
		
		return x.brandName.CompareTo(y.brandName);
	}
}

/// <summary>
/// Сортировщик плиток по имени.
/// </summary>
public class TicsComparerByName : IComparer<TileInCollection>
{
	public int Compare(TileInCollection x, TileInCollection y)
	{
		int comparation = 0;
		
		// приблизительно сортируем по имени.
		comparation = x.ticName.CompareTo(y.ticName);			
		
		return comparation;
	}
}

/// <summary>
/// Сортировщик плиток по типу, имени и размеру.
/// </summary>
public class TicsComparerByType : IComparer<TileInCollection>
{
	public int Compare(TileInCollection x, TileInCollection y)
	{
		int result = 0;
		
		int ticTypeCX = GetIntFromTicType(x.ticType);
		int ticTypeCY = GetIntFromTicType(y.ticType);
		int typeComparation = ticTypeCX.CompareTo(ticTypeCY);
		
		if (typeComparation == 0)
		{
			result = x.ticName.CompareTo(y.ticName);
		}
		else
		{
			result = typeComparation;
		}
		
		return result;
	}

	int GetIntFromTicType(TicType _ticType)
	{
		int valueFromType = 0;
		
		if (_ticType == TicType.Face)
		{
			valueFromType = 0;
		}
		else if (_ticType == TicType.Decor)
		{
			valueFromType = 1;
		}
		else if ((_ticType == TicType.Border) || (_ticType == TicType.DummyBorder)) // border 
		{
			valueFromType = 2;
		}
		else if (_ticType == TicType.Floor) // floor
		{
			valueFromType = 3;
		}
		else // other types
		{
			valueFromType = 4;
		}
		
		return valueFromType;
	}
}

/// <summary>
/// Сортировщик коллекций по имени.
/// </summary>
public class CollectionsComparerByName : IComparer<Collection>
{
	public int Compare(Collection x, Collection y)
	{
		return x.collectionName.CompareTo(y.collectionName);
	}
}

/// <summary>
/// Сортировщик углов перекрестья.
/// </summary>
public class CornerBorderRectsComparerByIndex : IComparer<CornerBorderRect>
{
	public int Compare(CornerBorderRect x, CornerBorderRect y)
	{
		return x.cornerIndex.CompareTo(y.cornerIndex);
	}
}

/// <summary>
/// Плитки стены, левая, правая, нижняя, верхняя.
/// </summary>
public class LeftRightDownUpTilesComparer : IComparer<Tile>
{
	public int Compare(Tile x, Tile y)
	{
		int value = 0;
		
		if (value == 0)
		{
			// left
			return (y.transform.localPosition.x.CompareTo(x.transform.localPosition.x));
		}
		else if (value == 1)
		{
			// up
			return (x.transform.localPosition.y.CompareTo(y.transform.localPosition.y));
		}
		else if (value == 2)
		{
			// right
			return (x.transform.localPosition.x.CompareTo(y.transform.localPosition.x));
		}
		else if (value == 3)
		{
			// down
			return (y.transform.localPosition.y.CompareTo(x.transform.localPosition.y));
		}
		
		return 0;
	}
}

/// <summary>
/// Верхние плитки
/// </summary>
public class UpTilesComparer : IComparer<Tile>
{
	public int Compare(Tile x, Tile y)
	{
		Vector3 loc_x = (x.originalPosition == Vector3.zero) ? x.transform.localPosition : x.originalPosition; 
		Vector3 loc_y = (y.originalPosition == Vector3.zero) ? y.transform.localPosition : y.originalPosition; 
		
		return loc_x.y.CompareTo(loc_y.y);
	}
}

/// <summary>
/// Правые плитки
/// </summary>
public class RightTilesComparer : IComparer<Tile>
{
	public int Compare(Tile x, Tile y)
	{
		Vector3 loc_x = (x.originalPosition == Vector3.zero) ? x.transform.localPosition : x.originalPosition; 
		Vector3 loc_y = (y.originalPosition == Vector3.zero) ? y.transform.localPosition : y.originalPosition; 
		
		return loc_x.x.CompareTo(loc_y.x);
	}
}

/// <summary>
/// Нижние плитки
/// </summary>
public class DownTilesComparer : IComparer<Tile>
{
	public int Compare(Tile x, Tile y)
	{
		Vector3 loc_x = (x.originalPosition == Vector3.zero) ? x.transform.localPosition : x.originalPosition; 
		Vector3 loc_y = (y.originalPosition == Vector3.zero) ? y.transform.localPosition : y.originalPosition; 
		
		return loc_y.y.CompareTo(loc_x.y);
	}
}

/// <summary>
/// Левые плитки
/// </summary>
public class LeftTilesComparer : IComparer<Tile>
{
	public int Compare(Tile x, Tile y)
	{
		Vector3 loc_x = (x.originalPosition == Vector3.zero) ? x.transform.localPosition : x.originalPosition; 
		Vector3 loc_y = (y.originalPosition == Vector3.zero) ? y.transform.localPosition : y.originalPosition; 
		
		return loc_y.x.CompareTo(loc_x.x);
	}
}

/// <summary>
/// Плитки пола и панно
/// </summary>
public class PannoTilesComparer : IComparer<Tile>
{
	public int Compare(Tile x, Tile y)
	{
		int result = 0;
		
		Vector3 loc_x = (x.originalPosition == Vector3.zero) ? x.transform.localPosition : x.originalPosition; 
		Vector3 loc_y = (y.originalPosition == Vector3.zero) ? y.transform.localPosition : y.originalPosition; 
		
		if (Tools.Less_01(loc_x.y, loc_y.y))
		{
			result = -1;
		}
		else if (Tools.Apr_01(loc_x.y, loc_y.y))
		{
			if (Tools.Apr_01(loc_x.x, loc_y.x))
			{
				result = 0;
			}
			else if (Tools.Less_01(loc_x.x, loc_y.x))
			{
				result = -1;
			}
			else
			{
				result = 1;
			}
		}
		else
		{
			result = 1;
		}
		
		return result;
	}
}

/// <summary>
/// Сортировщик по началу Y
/// </summary>
public class SegmentsComparerByBeginY : IComparer<SegmentForIntervals>
{
	public int Compare(SegmentForIntervals x, SegmentForIntervals y)
	{
		return x.localStart[1].CompareTo(y.localStart[1]);
	}
}

/// <summary>
/// Сортировщик по началу X
/// </summary>
public class SegmentsComparerByBeginX : IComparer<SegmentForIntervals>
{
	public int Compare(SegmentForIntervals x, SegmentForIntervals y)
	{
		return x.localStart[0].CompareTo(y.localStart[0]);
	}
}

/// <summary>
/// Сортировщик комнат по индексу
/// </summary>
public class RoomsComparerByRoomDisplayIndex : IComparer<StandartRoom>
{
	public int Compare(StandartRoom x, StandartRoom y)
	{
		return x.roomDisplayIndex.CompareTo(y.roomDisplayIndex);
	}
}
