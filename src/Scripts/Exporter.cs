/*
 * Renders the room design into page images and sends each page to a printer, to PNG files, or into
 * byte arrays for mail and online upload. LaunchExport is the coroutine entry point: it sets the
 * page scale, output format and wait window, and then FullPrint fills the shared text meshes.
 * FullPrint also computes every page rectangle and the budget table once, counts the pages, calls
 * CreatePage for each requested page and ends with FinishPrint. Each region of a page is drawn by
 * pointing a camera at a RenderTexture and copying the result into one page Texture2D through
 * CreateAbstract, so the rect fields must be set before any page is made. Scene state is borrowed
 * and given back around every snapshot: wall colours, layers, window and door visibility, unfolded
 * boxes and the main camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using Color = UnityEngine.Color;

/// <summary>
/// Attached to a scene object; ProcessStart must run before the first export because it sets the
/// version flag that LaunchExport branches on and the folder of the external print utility.
/// </summary>
public class Exporter : MonoBehaviour {
	/// <summary>
	/// Scene services used throughout: GUI mode, settings, budget data, room walls and items,
	/// camera manager and social byte buffers.
	/// </summary>
	public Links links;
	/// <summary>
	/// Holds the overlay cameras, text meshes, planes and budget table transforms that are
	/// photographed into the page.
	/// </summary>
	public ExportRoot exportRoot;

	/// <summary>
	/// Template cloned for every budget cell; SetFontSizes writes its characterSize, so every clone
	/// made afterwards inherits the scaled size.
	/// </summary>
	public GameObject budget_textMesh_prefab;
	/// <summary>
	/// Material for tile interval lines; CreatePage tints it with the print floor colour for wall
	/// and box pages and resets it to red at the end of every page.
	/// </summary>
	public Material intervalLineMat;
	public Material frameLineMat;

	/// <summary>
	/// Page currently being composed; CreateWhitePage makes a new one per page, and ClearMemory or
	/// ConvertTextureToImage destroys it.
	/// </summary>
	private Texture2D pageTexture;
	/// <summary>
	/// Target of the last snapshot; each CreateAbstract call replaces it, and FinishPrint destroys
	/// whichever one is left.
	/// </summary>
	private RenderTexture abstractRT;

	/// <summary>
	/// Size in pixels of the page now being built; Budget and Boxes pages swap the defaults to get
	/// a portrait page.
	/// </summary>
	private float pageWidth;
	private float pageHeight;
	/// <summary>
	/// Landscape page size at scale 1; every page is these values times pageSizePercent, e.g. 3508
	/// x 2480 at 0.5 gives 1754 x 1240.
	/// </summary>
	private float pageWidth_default = 3508f;
	private float pageHeight_default = 2480f;

	/// <summary>
	/// Snapshot cameras are created just before a capture and destroyed by CreateAbstract right
	/// after it, so these fields only hold a camera during one capture.
	/// </summary>
	private Camera camera_panoram;
	private Camera camera_floor;
	private Camera camera_wall;

	/// <summary>
	/// Regions in page pixels with the origin at the top-left and y growing downward;
	/// CreateAbstract flips y when it copies into the texture.
	/// </summary>
	private Rect rect_logo;
	private Rect rect_collectionName;
	private Rect rect_itemName;
	private Rect rect_panoram_left;
	private Rect rect_panoram_right;
	private Rect rect_remark;
	private Rect rect_remarkExtra;
	private Rect rect_pageIndex;
	private Rect rect_floor;
	private Rect rect_budget;
	private Rect rect_allWalls;
	private Rect rect_tableSizes;
	private Rect rect_advertisement;

	/// <summary>
	/// Chosen output of the current export: paper, file or mail bytes.
	/// </summary>
	private PrintTarget printTarget;
	/// <summary>
	/// When true, FinishPrint also destroys the budget table meshes through ClearMemory(true).
	/// </summary>
	private bool allowClearAfterFinish = false;

	/// <summary>
	/// True from LaunchExport until FinishPrint, so other code can tell that an export is running.
	/// </summary>
	[HideInInspector]
	public bool onPrint = false;
	/// <summary>
	/// Zero-based index of the page being built; it drives the page label, the file name and the
	/// slot in the byte arrays, and CreatePage advances it at its end.
	/// </summary>
	private int currentPageIndex;
	/// <summary>
	/// Stripe toggle for budget rows: 0 means the next row gets the light background, 1 the dark
	/// one.
	/// </summary>
	private int lastBackRowColor = 0;

	/// <summary>
	/// Starts at 3 fixed pages in LaunchExport; FullPrint adds one page per pair of boxes.
	/// </summary>
	private int countPages;

	/// <summary>
	/// Cell meshes and row backgrounds of the budget table; they survive between pages and are
	/// destroyed only by ClearMemory(true).
	/// </summary>
	private List<TextMesh> budget_textMeshes = new List<TextMesh>();
	private List<Transform> budget_back_middles_general = new List<Transform>();
	private List<Transform> budget_back_middles_also = new List<Transform>();

	/// <summary>
	/// Unclipped height of the whole table in page pixels, summed by CalcBudgetHeight.
	/// </summary>
	private float budgetHeight = 0f;

	/// <summary>
	/// Rows of the budget table: one per used tile (or one blank row), then the consumables.
	/// </summary>
	private List<BudgetItem> budgetItems_tiles = new List<BudgetItem>();
	private List<BudgetItem> budgetItems_also = new List<BudgetItem>();

	/// <summary>
	/// Column widths in page pixels, set by StartCalculateRects; a width of zero removes the column
	/// from the chain of x positions.
	/// </summary>
	private float columnIndexWidth;
	private float columnNameWidth;
	private float columnNameWidthDefault;
	private float columnCollectionIndexWidth;
	private float columnUnitsWidth;
	private float columnCountWithoutReserveWidth;
	private float columnCountReserveWidth;
	private float columnCountWithReserveWidth;
	private float columnPriceWidth;
	private float columnCostWidth;
	private float columnCostWithDiscountWidth;

	/// <summary>
	/// Timestamp used as the per-export folder name; LaunchExport overwrites it at every start.
	/// </summary>
	private string dateTime = "new folder";

	/// <summary>
	/// Chooses JPG over PNG when page bytes are stored for mail or upload.
	/// </summary>
	private bool onJPG = false;
	/// <summary>
	/// Set only in Online mode; the budget page is then cut off just below its content instead of
	/// keeping the full page height.
	/// </summary>
	private bool allowCropPageBottom = false;

	/// <summary>
	/// Horizontal gap between wall images, and the world height added above each wall for its
	/// letter label.
	/// </summary>
	private float offsetWallImages = 0f;
	private float heightWallLetter = 0.46f;

	/// <summary>
	/// Scale of the page and of every pixel offset, kept between 0.3 and 1 by LaunchExport.
	/// </summary>
	private float pageSizePercent = 1f;
	private float jpgQuality = 80f;

	/// <summary>
	/// Base text sizes; LaunchExport multiplies them by 4 and SetFontSizes by pageSizePercent.
	/// </summary>
	private float charactersize_01_default = 4f;
	private float charactersize_02_default = 3f;
	private float charactersize_03_default = 4.8f;
	private float charactersize_01;
	private float charactersize_02;
	private float charactersize_03;


	/// <summary>
	/// Edition flags; ProcessStart leaves only version_full set, so LaunchExport takes the
	/// FullPrint path.
	/// </summary>
	private  bool version_full;
	private  bool version_demo;
	private  bool version_vkz;

	/// <summary>
	/// Premade page images used by DemoPrint in place of rendered pages; the first two are rotated
	/// like the landscape pages.
	/// </summary>
	public Texture2D[] dummyPrints = new Texture2D[3];

	/// <summary>
	/// Printer used by PrintToPaper and the utility; when empty, UpdatePrinters fills in the system
	/// default printer name.
	/// </summary>
	[HideInInspector]
	public string currentPrinter = string.Empty;
	/// <summary>
	/// Names of installed printers offered in the printer window, rebuilt by UpdatePrinters.
	/// </summary>
	[HideInInspector]
	public string[] printers_printersWindow = new string[0];
	/// <summary>
	/// Folder of the external print utility and of its temp image folder; set only on the Windows
	/// editor and player, otherwise empty.
	/// </summary>
	private string printerFolderUri = string.Empty;
	/// <summary>
	/// Items whose tile layout is drawn on Boxes pages; currentBoxForPrint is the next one to draw
	/// and is advanced inside CreatePage, so each Boxes page continues where the previous one
	/// stopped.
	/// </summary>
	private List<Item> boxesForPrint = new List<Item>();

	private int currentBoxForPrint;

	private int countPagesForBoxes;
	/// <summary>
	/// Two boxes share one page; CreateBoxImage sizes each box to half the free height.
	/// </summary>
	private int countBoxesPerPage = 2;

	/// <summary>
	/// Marks a terminal export sent by mail: forces scale 0.5 and JPG, and FinishPrint clears it
	/// again.
	/// </summary>
	[HideInInspector]
	public bool isTerminalMailSend = false;

	/// <summary>
	/// FullPrint only chooses a logo when this is null, so a logo assigned beforehand is kept.
	/// </summary>
	public Texture2D logoForExport;

	/// <summary>
	/// Set by FullPrint and read by StartCalculateRects to decide how tall the remark block is.
	/// </summary>
	private bool glassBorderFounded = false;

	/// <summary>
	/// System.Drawing copy of the current page used for printing and saving; ClearMemory disposes
	/// whatever is left.
	/// </summary>
	private System.Drawing.Image pageImage;
	private PrintDocument printDocument;
	private MemoryStream memoryStream;
	//-------------------------------------------------------
	public void ProcessStart() {
		// All flags are cleared first and exactly one is set, so the export path is unambiguous.
		version_full = false;
		version_demo = false;
		version_vkz = false;

		version_full = true;

		// Loads the printer names so the printer window has entries before the first export.
		UpdatePrinters();

		FindPrinterFolder();
	}
	/// <summary>
	/// Locates the folder of the external print utility; other platforms leave the path empty.
	/// </summary>
	private void FindPrinterFolder() {
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			printerFolderUri = "C:" +General.directorySeparator +"Prinevel_Terminal" +General.directorySeparator +"Утилиты" +General.directorySeparator +"Принтер" +General.directorySeparator;
		} else if(Application.platform == RuntimePlatform.WindowsPlayer) {

			// In a built player this climbs three levels above the data folder, e.g. a data folder
			// at D:\Root\Sub\Build\Game_Data gives D:\Root as the base of the utility folder.
			printerFolderUri =  new DirectoryInfo(Application.dataPath).Parent.Parent.Parent.FullName +General.directorySeparator +"Утилиты" +General.directorySeparator +"Принтер" +General.directorySeparator;

		}
	
	}
	/// <summary>
	/// Coroutine entry for an export; it must be started with StartCoroutine, and everything after
	/// its single yield runs synchronously in one frame.
	/// </summary>
	public IEnumerator LaunchExport(PrintTarget _printTarget, string _pagesForPrint, bool _allowClearAfterFinish) {
		print("LaunchExport " +_printTarget);
		printTarget = _printTarget;
		allowClearAfterFinish = _allowClearAfterFinish;
		
		// Day-month-year_hour-minute-second with dashes and an underscore, so the stamp can be
		// used as a folder name.
		dateTime = System.DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");

		onPrint = true;

		// The extra print text is appended only in Terminal mode, for the Print target, and only
		// when the setting allows it; the same condition is repeated for every wait message.
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт создание дизайн-проекта") +(links.guiManager.guiMode == GUIMode.Terminal && printTarget == PrintTarget.Print && links.settingsManager.allowExtraTextForPrint ? "\n" +links.settingsManager.extraTextForPrint : string.Empty), false);

		// Lets one frame pass so the wait window can be drawn before the long blocking export
		// starts.
		yield return null;

		countPages = 3;
		currentPageIndex = 0;

		try {
			// The quality setting is a percentage, e.g. "75" gives 0.75; anything that fails to
			// convert falls back to full size.
			pageSizePercent = Convert.ToSingle(links.settingsManager.qualityDesignProject) * 0.01f;
		} catch {
			pageSizePercent = 1f;
		}

		// Keeps the page between 30% and 100%, e.g. a setting of 20 becomes 0.3 and 150 becomes 1.
		pageSizePercent = Mathf.Clamp(pageSizePercent, 0.3f, 1f);

		// Mobile caps the page at 60% to limit texture memory.
		if (links.guiManager.guiMode == GUIMode.Mobile) {
			pageSizePercent = Mathf.Clamp(pageSizePercent, 0.3f, 0.6f);
		}

		// These overrides come last and in this order, so a mail export on WebGL ends up at 0.4.
		if (isTerminalMailSend) {
			pageSizePercent = 0.5f;
		}
		if (links.general.isWebGL) {
			pageSizePercent = 0.4f;
		}

		// Base sizes are scaled by 4 here and by pageSizePercent in SetFontSizes.
		charactersize_01 = charactersize_01_default*4f;
		charactersize_02 = charactersize_02_default*4f;
		charactersize_03 = charactersize_03_default*4f;

		// JPG for online (non-WebGL), mobile and terminal mail; PNG for terminal and PC. An Online
		// export under WebGL matches neither branch and keeps the value from the previous export.
		if ((links.guiManager.guiMode == GUIMode.Online && !links.general.isWebGL) || links.guiManager.guiMode == GUIMode.Mobile || isTerminalMailSend) {
			onJPG = true;
		} else if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.PC) {
			onJPG = false;
		}

		// Terminal exports re-read the printer list so a printer connected since startup can be
		// used.
		if (links.guiManager.guiMode == GUIMode.Terminal) {
			UpdatePrinters();
		}

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт создание дизайн-проекта\n(подготовка)") +(links.guiManager.guiMode == GUIMode.Terminal && printTarget == PrintTarget.Print && links.settingsManager.allowExtraTextForPrint ? "\n" +links.settingsManager.extraTextForPrint : string.Empty), false);
		
		// The interactive camera is switched off for the export and switched back on in
		// FinishPrint.
		links.cameraManager.SetCameraInEnabled(false);

		// The utility is handed every PNG found in its temp folder, so old images are deleted
		// before new pages are written there.
		if (printTarget == PrintTarget.Print && links.settingsManager.alternativePrint) {
			string[] files = Tools.GetFilesFromDirectory(printerFolderUri +"images_temp" +General.directorySeparator, "*.png", SearchOption.TopDirectoryOnly);
			
			foreach(string file in files) {
				Tools.DeleteFile(file);
			}
		}

		if (this.version_full || this.version_vkz) {
			FullPrint(_pagesForPrint);
		} else if(this.version_demo) {
			DemoPrint();
		}

	}
//-------------------------------------------------------
	private void CreatePage(PageForPrintType _pageType) {
		// Budget and Boxes pages are portrait: at scale 0.5 the page becomes 1240 x 1754 instead
		// of 1754 x 1240.
		if (_pageType == PageForPrintType.Budget || _pageType == PageForPrintType.Boxes) {
			pageWidth = pageHeight_default*pageSizePercent;
			pageHeight = pageWidth_default*pageSizePercent;
		}

		// The logo is left out only in Online mode when the parser found no logo and the flag
		// checked here is off.
		bool allowLogo = (links.guiManager.guiMode != GUIMode.Online || links.parser.logoFounded || links.settingsManager.isbelletroVersion);

		// Frees the previous page texture and drawing objects but keeps the budget table, which
		// all pages share.
		ClearMemory(false);

		// Page label such as "page 2 of 5" in the translated wording, drawn later by the page
		// index camera.
		exportRoot.pageIndex_textMesh.text = Translator.GetString("Лист ") +(currentPageIndex+1) +Translator.GetString(" из ") +countPages;
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт создание дизайн-проекта\nстраница ") +(currentPageIndex+1) +Translator.GetString(" из ") +countPages +Translator.GetString("\nЭто может занять до 2 минут.") +(links.guiManager.guiMode == GUIMode.Terminal && printTarget == PrintTarget.Print && links.settingsManager.allowExtraTextForPrint ? "\n" +links.settingsManager.extraTextForPrint : string.Empty), false);

		// Panorama page: two perspective views of the room side by side plus header and
		// advertisement.
		if (_pageType == PageForPrintType.Panoram) {
			CreateWhitePage();

			// Walls with almost no tile gap get thin 0.01 interval lines for the export; the lines
			// of mini walls are rebuilt with their own interval at the end of the page.
			if (links.graphicsSettingsManager.intervalsAsTexture) {
				foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini)) {
					if (wall.tilesInterval < 0.01f) {
						wall.CalcIntervalPoints(true);
						wall.CreateIntervalLinesForWall(intervalLineMat, 0.01f);
					}
				}
			}

			// The left image is taken from the current view; the camera is then turned 180 degrees
			// for the right image and turned back, so the user's view is unchanged.
			CreateCameraForPanoram(ref camera_panoram, 0);
			CreateAbstract(camera_panoram, rect_panoram_left, true, true);

			links.cameraManager.RotateCameraAnAngle_Old(180);

			CreateCameraForPanoram(ref camera_panoram, 1);
			CreateAbstract(camera_panoram, rect_panoram_right, true, true);

			links.cameraManager.RotateCameraAnAngle_Old(180);
			
			// Overlay cameras are rendered with a free orthographic size, which CreateAbstract
			// sets to half the rect height, so one world unit maps to one page pixel.
			if (allowLogo) {
				CreateAbstract(exportRoot.camera_logo, rect_logo, false, false);
			}
			CreateAbstract(exportRoot.camera_collectionName, rect_collectionName, false, false);
			if (!links.settingsManager.isPelroRoOnlineVersion) {
				CreateAbstract(exportRoot.camera_pageIndex, rect_pageIndex, false, false);
			}
			
			CreateAbstract(exportRoot.camera_advertisement, rect_advertisement, false, false);

		} else if (_pageType == PageForPrintType.WallsAndFloor) {
			// Interval lines are drawn in the print floor colour on this page; the colour goes
			// back to red at the end of CreatePage.
			intervalLineMat.color = links.general.floorColor_print;

			CreateWhitePage();

			if (links.graphicsSettingsManager.intervalsAsTexture) {
				foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini)) {
					if (wall.tilesInterval < 0.01f) {
						wall.CalcIntervalPoints(true);
						wall.CreateIntervalLinesForWall(intervalLineMat, 0.01f);
					}
				}
			}

			// Wall strips come first because CreateFloorImage places the floor below the final
			// height of rect_allWalls.
			CreateWallsImages();

			if (links.roomCreator.floor) {
				//переключаем пол на слой CurrentWall для развёртки пола
				links.general.SetLayerForWall(links.roomCreator.floor, "CurrentWall");
				CreateFloorImage();
				//включаем опять обычный слой
				links.general.SetLayerForWall(links.roomCreator.floor, "Floor", true);
			}
			
			if (allowLogo) {
				CreateAbstract(exportRoot.camera_logo, rect_logo, false, false);
			}
			CreateAbstract(exportRoot.camera_collectionName, rect_collectionName, false, false);
			if (!links.settingsManager.isPelroRoOnlineVersion) {
				CreateAbstract(exportRoot.camera_pageIndex, rect_pageIndex, false, false);
			}
			CreateAbstract(exportRoot.camera_tableSizes, rect_tableSizes, false, false);

		} else if (_pageType == PageForPrintType.Boxes) {
			// Moves header and page index up for the portrait page before any rect is read.
			ReCalculateRects(_pageType);

			intervalLineMat.color = links.general.floorColor_print;

			CreateWhitePage();

			if (links.graphicsSettingsManager.intervalsAsTexture) {
				// Only mini walls are touched here, since only the box walls appear on this page.
				foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Mini)) {
					if (wall.tilesInterval < 0.01f) {
						wall.CalcIntervalPoints(true);
						wall.CreateIntervalLinesForWall(intervalLineMat, 0.01f);
					}
				}
			}



			// Boxes are stacked from the bottom of the header down, and the space left above the
			// page index is split between the boxes on this page.
			float yMin = rect_collectionName.yMax;
			float totalHeightLimit = rect_pageIndex.yMin-yMin;

			int index1 = currentBoxForPrint;
			// Index range of boxes for this page, e.g. currentBoxForPrint 4 with 5 boxes draws
			// only box 4.
			int index2 = Mathf.Min(boxesForPrint.Count, index1+countBoxesPerPage);

			for (int i = index1; i < index2; i++) {
				Item box = boxesForPrint[i];
				// The box is unfolded flat for the snapshot and folded back by PackBox right
				// after; the two calls must stay paired or the item stays deformed in the scene.
				UnpackBox(box);

				CreateBoxImage(box, ref yMin, totalHeightLimit);

				exportRoot.itemName_textMesh.text = "Раскладка плитки для предмета " +(i+1) +". " +box.roomItem_01.name;
				// The item name goes directly under the box image, at the y that CreateBoxImage
				// advanced.
				rect_itemName = new Rect(rect_itemName.xMin, yMin, rect_itemName.width, rect_itemName.height);
				CreateAbstract(exportRoot.camera_itemName, rect_itemName, false, false);

				// The next box starts 40 scaled pixels below this item's name.
				yMin = rect_itemName.yMax;
				yMin += 40f*pageSizePercent;

				currentBoxForPrint++;
				PackBox(box);
			}

			if (allowLogo) {
				CreateAbstract(exportRoot.camera_logo, rect_logo, false, false);
			}
			CreateAbstract(exportRoot.camera_collectionName, rect_collectionName, false, false);
			if (!links.settingsManager.isPelroRoOnlineVersion) {
				CreateAbstract(exportRoot.camera_pageIndex, rect_pageIndex, false, false);
			}

		
		} else if (_pageType == PageForPrintType.Budget) {
			// Lays out the portrait header, the remark blocks and, on a cropped page, the page
			// index before the page height is used.
			ReCalculateRects(_pageType);

			// The page height must be cut before CreateWhitePage, which sizes the texture from
			// pageHeight.
			if (allowCropPageBottom) {
				pageHeight = rect_pageIndex.yMax+50f*pageSizePercent;
			}

			CreateWhitePage();

			// Recomputes the table height against the rects just laid out; the table is skipped
			// when no tiles were used.
			if (links.budgeter.budgetTics.Count > 0) {
				CalcBudgetHeight();
				CreateAbstract(exportRoot.camera_budget, rect_budget, false, false);
			}

			if (allowLogo) {
				CreateAbstract(exportRoot.camera_logo, rect_logo, false, false);
			}
			CreateAbstract(exportRoot.camera_collectionName, rect_collectionName, false, false);
			if (!links.settingsManager.isPelroRoOnlineVersion) {
				CreateAbstract(exportRoot.camera_pageIndex, rect_pageIndex, false, false);
			}
			CreateAbstract(exportRoot.camera_remark, rect_remark, false, false);
			// The extra remark block is drawn only when the parser supplied text for it.
			if (links.parser.extraRemark != string.Empty) {
				CreateAbstract(exportRoot.camera_remarkExtra, rect_remarkExtra, false, false);
			}
		}





		// Rebuilds mini wall interval lines at their real width after the snapshots drew them
		// thin.
		if (links.graphicsSettingsManager.intervalsAsTexture) {
			foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Mini)) {
				if (wall.isMiniWall) {
					wall.CreateIntervalLinesForWall(intervalLineMat, wall.tilesInterval);
				}
			}
		}
		intervalLineMat.color = Color.red;

		// Pushes the pixels written by SetPixel and ReadPixels into the texture before it is
		// encoded or converted.
		pageTexture.Apply();

		// Print and File go through a System.Drawing image; the landscape pages (Panoram and
		// WallsAndFloor) are rotated 90 degrees so every page leaves in portrait, and the texture
		// is destroyed once converted.
		if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.PC) {
			if (printTarget == PrintTarget.Print || printTarget == PrintTarget.File) {
				ConvertTextureToImage(true, (_pageType == PageForPrintType.Panoram || _pageType == PageForPrintType.WallsAndFloor));
			}

			// With the alternative print setting, pages are written as PNGs to the utility folder
			// and printed together by PrintToUtility in FinishPrint.
			if (printTarget == PrintTarget.Print) {
				if (links.settingsManager.alternativePrint) {
					PrintToFile();
				} else {
					PrintToPaper();
				}
			} else if(printTarget == PrintTarget.File) {
				PrintToFile();
			} else if(printTarget == PrintTarget.Mail) {
				// Mail stores the encoded page at the slot of its page index; the array is sized
				// in FullPrint only for Mobile or terminal mail exports.
				if (onJPG) {
					JPGEncoder encoder = new JPGEncoder(pageTexture, jpgQuality);
					links.social.pagesBytes[currentPageIndex] = encoder.GetBytes();
				} else {
					links.social.pagesBytes[currentPageIndex] = pageTexture.EncodeToPNG();
				}
			}
		} else if(links.guiManager.guiMode == GUIMode.Online) {
			// Online exports store every page in the upload buffer, which FullPrint sized to
			// countPages.
			if (onJPG) {
				JPGEncoder encoder = new JPGEncoder(pageTexture, jpgQuality);
				links.social.designProjectPages_bytes[currentPageIndex] = encoder.GetBytes();
			} else {
				links.social.designProjectPages_bytes[currentPageIndex] = pageTexture.EncodeToPNG();
			}
		} else if(links.guiManager.guiMode == GUIMode.Mobile) {
			// Mobile writes PNGs straight from the texture; a Print target does nothing in this
			// mode.
			if (printTarget == PrintTarget.File) {
				PrintToFile_Mobile();
			}  else if(printTarget == PrintTarget.Mail) {
				if (onJPG) {
					JPGEncoder encoder = new JPGEncoder(pageTexture, jpgQuality);
					links.social.pagesBytes[currentPageIndex] = encoder.GetBytes();
				} else {
					links.social.pagesBytes[currentPageIndex] = pageTexture.EncodeToPNG();
				}
			}
		}

		currentPageIndex ++;
	}
//-------------------------------------------------------
	private void FullPrint(string _pagesForPrint) {

		// The selection highlight is removed so it does not show in the snapshots.
		if (links.layouter.selectedWall) {
			links.layouter.HighlightWall(links.layouter.selectedWall, false);
		}

		// Only Online exports crop the budget page to its content.
		allowCropPageBottom = (links.guiManager.guiMode == GUIMode.Online);

		// The logo plane is cleared first, so a missing logo in the branches below leaves it
		// empty.
		exportRoot.logo_plane.GetComponent<Renderer>().material.mainTexture = null;

		// The logo depends on GUI mode, language and edition; PC reads the online texture set
		// while Terminal and Mobile read the mobile set.
		if (logoForExport == null) {
			if (links.guiManager.guiMode == GUIMode.Online) {
				logoForExport = (Translator.language == Language.Ru ? links.guiManagerOnline.guitextures.ourstoreLogo_ru : links.guiManagerOnline.guitextures.ourstoreLogo_en);
			}
			
			if (links.guiManager.guiMode == GUIMode.PC) {
				if (Translator.language == Language.Ru) {
					logoForExport = links.guiManagerOnline.guitextures.sanvizLogo_ru;
				} else {
					logoForExport = links.guiManagerOnline.guitextures.sanvizLogo_en;
				}
				
			}

		
			if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.Mobile) {
				Texture2D tex = null;
				if (links.settingsManager.isEvnezoVersion) {
					tex = links.guiManagerMobile.guitextures.evnezoLogo_en;
				} else if (Translator.language == Language.Ru) {
					tex = links.guiManagerMobile.guitextures.sanvizLogo_ru;
				} else {
					tex = links.guiManagerMobile.guitextures.sanvizLogo_en;
				}
				logoForExport = tex;
			}

		}

		exportRoot.logo_plane.GetComponent<Renderer>().material.mainTexture = logoForExport;

		// FullPrint lays everything out on the landscape size; portrait pages reuse these numbers
		// with width and height swapped.
		pageWidth = pageWidth_default*pageSizePercent;
		pageHeight = pageHeight_default*pageSizePercent;

		// The header names the collection and brand of the dominant tile, or stays empty if no
		// tile is found.
		TileInCollection topTitleTic = GetTicForTopTitle();
		string colName = (topTitleTic != null ? topTitleTic.ticCollectionName : string.Empty);
		string brandName = (topTitleTic != null ? topTitleTic.ticBrandName : string.Empty);

		string colText = Translator.GetString("Коллекция") +" «" +colName +"»";
		if (!links.settingsManager.isPelroRoOnlineVersion) {
			colText += "\n" +Translator.GetString("фабрика") +" «" +brandName +"»";
		}
		if (links.budgeter.collectionsMixed) {
			colText += Translator.GetString("\n(смешано с другой коллекцией)");
		}
		exportRoot.collectionName_textMesh.text = colText;

		// Each wall line reads "letter = length units", e.g. "A = 320 cm"; lengths are in metres
		// and are multiplied by 100 before UnitsManager converts from centimetres.
		exportRoot.tableSizes_textMesh.text = Translator.GetString("Размеры стен:") +"\r\n";
		foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
			exportRoot.tableSizes_textMesh.text = exportRoot.tableSizes_textMesh.text +wall.letter_tm.text +" = " +UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_cm(wall.GetWallLength_base()*100f, Units.inch), 0, 1, 32) +" " +UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch) +"\r\n";
		}
		exportRoot.tableSizes_textMesh.text = exportRoot.tableSizes_textMesh.text +"\r\n" +Translator.GetString("высота потолка: ") +UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_cm(links.roomCreator.wallsHeight*100f, Units.inch), 0, 1, 32) +" " +UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch) +"\r\n";

		// After the loop this holds the interval of the last wall returned, or 0 when there are no
		// walls.
		float tileintervalUnits = 0f;
		foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.All)) {
			tileintervalUnits = wall.tilesInterval;
		}

		string remarkStr = string.Empty;

		List<string> remarksList_temp = new List<string>();

		// The consumables remark is left out under this edition flag, which also removes the
		// consumables rows and shrinks the remark block.
		if (!links.settingsManager.isWelrivexVersion) {
			string usualRemark = Translator.GetString("Расходные материалы расчитаны из расхода") +": " +Translator.GetString("грунтовки") +" " +links.settingsManager.primerExpense +" " +UnitsManager.ChangeUnitsBetween(Units.l, Units.gal) +"/" +UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) +"; " +Translator.GetString("затирки") +" " +links.settingsManager.groutExpense +" " +UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) +"/" +UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) +"; " +Translator.GetString("клея") +" " +links.settingsManager.glueExpense +" " +UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) +"/" +UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft);
			
			remarksList_temp.Add(usualRemark);
		}


		
		string remarkGlue_2component = Translator.GetString("При укладке не применять химические составы, содержащие растворители: грунт, обезжириватель и т.п.,\nа также тёмные и серые клея на основе цемента. Использовать светлый многоцелевой влагостойкий клей,\nне имеющий растворителей, например, гибридные герметики (Axton универс., Bison Polymax,\nPenosil Clearfix, \"Bau Master\" \"Hybrid Montage\"), силиконовые герметики (Axton для кухни и ванны,\nTytan санитарный UPG), клей Mapei Keracrete двухкомпонентный.");

		// The interval is in metres, so times 1000 gives millimetres, e.g. 0.002 prints as "2" mm
		// before any unit conversion.
		string remarkTileinterval = Translator.GetString("Ширина шва составляет") +" " +string.Format("{0:0.##}", UnitsManager.GetLength_from_mm(tileintervalUnits*1000f, Units.inch)) +" " +UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch);

		glassBorderFounded = false;


		// The glue warning is added only in this edition and only if a budget tile is a glass
		// border; the flag also makes the remark block taller.
		if (links.settingsManager.isPrivanixVersion) {
			for (int i = 0; i < links.budgeter.budgetTics.Count; i++) {
				if (links.budgeter.budgetTics[i].tic.IsGlassBorder) {
					glassBorderFounded = true;
					break;
				}
			}
			if (glassBorderFounded) {
				remarksList_temp.Add(remarkGlue_2component);
			}
		}

		string remarkPlitka = string.Empty;

		if (Translator.language == Language.En) {
			remarkPlitka += Translator.GetString("Программа рассчитала количество плитки с максимальной эффективностью укладки и без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nПри расчёте количества плитки не учитывается её рисунок. Рекомендуем вам перепроверить количество.");
		} else {
			// The bold diagonal-layout note is added only in the non-English text and only when
			// the layout is rotated.
			if (links.layouter.layoutRotated) {
				remarkPlitka += "<b> Для плиток, участвующих в диагональной раскладке, при расчёте количества на всех стенах каждый\nкусочек считается как отдельная плитка, обрезки не используются.\nПоэтому рассчитанное количество плиток может быть больше действительно необходимого.</b>\n";
			}
			remarkPlitka += Translator.GetString("Если для плитки указано \"Обрезки используются\", то программа пытается использовать остатки одних\nплиток для укладки других. В этом расчёте могут быть неточности. Рисунок при этом не учитывается.\nЕсли для плитки указано \"Обрезки не используются\", то каждый кусочек считается как отдельная плитка,\nобрезки не используются. Поэтому рассчитанное количество плиток может быть больше необходимого.\nТак же, расчёт идёт без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы\nрекомендуем делать запас в размере 5% на базовую плитку.\nРекомендуем вам перепроверить количество самостоятельно.");
		}

		// Rich text tags are removed where the text mesh would print them literally.
		if (links.settingsManager.isPelroRoOnlineVersion || links.general.isWebGL) {
			remarkPlitka = remarkPlitka.Replace("<b>", string.Empty).Replace("</b>", string.Empty);
		}

		remarksList_temp.Add(remarkPlitka);

		remarksList_temp.Add(remarkTileinterval);

		// Numbers the remarks and joins them with newlines without a trailing one, e.g. "1. a\n2.
		// b\n3. c".
		for (int i = 0; i < remarksList_temp.Count; i++) {
			remarkStr = remarkStr +(i+1).ToString() +". " +remarksList_temp[i];

			if (i != remarksList_temp.Count-1) {
				remarkStr = remarkStr + "\n";
			}
		}
	
			

		exportRoot.remark_textMesh.text = remarkStr;

		// The discounted total is the total times discountValue, e.g. 1000 x 0.9 prints 900.00.
		exportRoot.totalCost_textMesh.text = links.budgeter.GetTotalTilesCost().ToString("f2");
		
		if (links.budgeter.allowDiscount) {
			exportRoot.totalCostWithDiscount_textMesh.text = (links.budgeter.GetTotalTilesCost()*links.budgeter.discountValue).ToString("f2");
		}
		
		exportRoot.remarkExtra_textMesh.text = links.parser.extraRemark;
		exportRoot.advertisement_textMesh.text = links.parser.advertisement;

		//----------------------------------------
		SetFontSizes();

		StartCalculateRects();
		// Column labels need the widths from StartCalculateRects; the rows need the label
		// positions; the totals need the total bar placed by the rows; the camera needs
		// budgetHeight.
		SetLabelsForBudget();

		CreateBudgetItems();
		CalcBudgetHeight();

		SetTotalLabelsForBudget();
		SetBudgetCamera();


		// Only items with layout options enabled on both the item and its room item get a box
		// drawing.
		boxesForPrint.Clear();
		currentBoxForPrint = 0;
		foreach(Item item in links.roomCreator.items) {
			if (item.roomItem_01.allowLayoutOptions && item.allowLayoutForItem) {
				boxesForPrint.Add(item);
			}
		}
		// Two boxes per page rounded up, e.g. 5 boxes give ceil(2.5) = 3 extra pages and 6 pages
		// in total.
		countPagesForBoxes = Mathf.CeilToInt(boxesForPrint.Count/(float)countBoxesPerPage);
		countPages += countPagesForBoxes;

		// The byte arrays are sized to the full page count even when only some pages are selected,
		// so slots of skipped pages stay null.
		if (links.guiManager.guiMode == GUIMode.Online) {
			links.social.designProjectPages_bytes = new byte[countPages][];
		} else if (links.guiManager.guiMode == GUIMode.Mobile  || isTerminalMailSend) {
			links.social.pagesBytes = new byte[countPages][];
		}

		// The selection string is checked for digits, e.g. "13" builds the panorama and the budget
		// page; box pages come only with page "2".
		if (_pagesForPrint.Contains("1")) {
				
			CreatePage(PageForPrintType.Panoram);
		}
		if (_pagesForPrint.Contains("2")) {
				
			CreatePage(PageForPrintType.WallsAndFloor);


			for(int i = 0; i < countPagesForBoxes; i++) {
				CreatePage(PageForPrintType.Boxes);
			}
		}
		if (_pagesForPrint.Contains("3")) {
				
			CreatePage(PageForPrintType.Budget);
		}

		// File exports outside Online mode also get a tab-separated budget next to the page
		// images.
		if (printTarget == PrintTarget.File && links.guiManager.guiMode != GUIMode.Online) {
			PrintBudgetToTextFile();
		}
		
		FinishPrint();
	}
//-------------------------------------------------------
	private void PrintBudgetToTextFile() {
		string pathDir = links.parser.printsFolderUri +dateTime +General.directorySeparator;
		string pathFile = pathDir +"budget.txt";

		string writeText = string.Empty;
		writeText = writeText +Translator.GetString("Бренд") +"\t";
		writeText = writeText +Translator.GetString("Кол-ия") +"\t";
		writeText = writeText +Translator.GetString("Тип") +"\t";
		writeText = writeText +Translator.GetString("Плитка") +"\t";
		writeText = writeText +Translator.GetString("Ширина") +"\t";
		writeText = writeText +Translator.GetString("Высота") +"\t";
		writeText = writeText +Translator.GetString("Единицы измерения") +"\t";
		writeText = writeText +Translator.GetString("Кол-во без запаса") +"\t";
		writeText = writeText +Translator.GetString("Кол-во запаса") +"\t";
		writeText = writeText +Translator.GetString("Кол-во с запасом") +"\t";
		writeText = writeText +Translator.GetString("Площадь без запаса") +"\t";
		writeText = writeText +Translator.GetString("Площадь запаса") +"\t";
		writeText = writeText +Translator.GetString("Площадь с запасом") +"\t";
		writeText = writeText +Translator.GetString("Цена") +"\t";
		writeText = writeText +Translator.GetString("Ст-ть без запаса") +"\t";
		writeText = writeText +Translator.GetString("Ст-ть запаса") +"\t";
		writeText = writeText +Translator.GetString("Ст-ть с запасом") +"\t";
		writeText = writeText +"\r\n";
		foreach(UsedTic ut in links.budgeter.budgetTics) {
			writeText = writeText +ut.tic.ticBrandName +"\t";
			writeText = writeText +ut.tic.ticCollectionName +"\t";
			writeText = writeText +ut.tic.ticType_russianName +"\t";
			writeText = writeText +ut.tic.ticName +"\t";
			// Decimal points are turned into commas in every numeric field, e.g. 0.5 becomes 0,5.
			writeText = writeText +ut.tic.ticSize.x.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.tic.ticSize.y.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.tic.ticUnits +"\t";
			writeText = writeText +ut.countTiles_withoutReserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.countTiles_reserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.countTiles_withReserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.areaTiles_withoutReserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.areaTiles_reserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.areaTiles_withReserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.tic.ticPrice.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.costTiles_withoutReserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.costTiles_reserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +ut.costTiles_withReserve.ToString().Replace(".", ",") +"\t";
			writeText = writeText +"\r\n";
		}

		Tools.WriteAllText(pathFile, writeText);
	}
//-------------------------------------------------------
	private void StartCalculateRects() {
		offsetWallImages = 20f*pageSizePercent;

		columnIndexWidth			 		= 120f*pageSizePercent;
		columnNameWidthDefault				= 1170f*pageSizePercent;
		// Optional columns get width 0 so they take no space in the name column calculation.
		columnCollectionIndexWidth			= (links.budgeter.collectionsMixed ? 200f*pageSizePercent : 0);
		columnUnitsWidth			 		= 175f*pageSizePercent;
		columnCountWithoutReserveWidth		= 225f*pageSizePercent;
		columnCountReserveWidth		 		= (links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC ? 0 : 185f*pageSizePercent);
		columnCountWithReserveWidth			= 225f*pageSizePercent;
		columnPriceWidth			 		= 140f*pageSizePercent;
		columnCostWidth				 		= 180f*pageSizePercent;
		columnCostWithDiscountWidth			= (links.budgeter.allowDiscount ? 180f*pageSizePercent : 0);
		// The name column gets what is left of the portrait width (pageHeight here) after margins,
		// e.g. at scale 1 in Online mode: 2480 - 112 - 50 - 1065 = 1253.
		columnNameWidth				 		= pageHeight -(56+56)*pageSizePercent -50f*pageSizePercent -(columnIndexWidth
													+columnCollectionIndexWidth
													+columnUnitsWidth
													+columnCountWithoutReserveWidth
													+columnCountReserveWidth
													+columnCountWithReserveWidth
													+columnPriceWidth
													+columnCostWidth
													+columnCostWithDiscountWidth);



		float logoWidth = 0;
		float logoHeight = 0;
		// The logo is scaled to a height of 154 scaled pixels keeping its aspect, e.g. a 600 x 300
		// logo at scale 1 gives 308 x 154.
		float logoScaleY = 154f*pageSizePercent;
		if (logoForExport == null) {
			logoWidth = 454f*pageSizePercent;
			logoHeight = 154f*pageSizePercent;
		} else {
			logoWidth = logoForExport.width*pageSizePercent;
			logoHeight = logoForExport.height*pageSizePercent;
			float percWH = logoHeight/logoScaleY;
			logoHeight = logoHeight/percWH;
			logoWidth = logoWidth/percWH;
		}

		rect_logo								= new Rect(115f*pageSizePercent, 155f*pageSizePercent, logoWidth, logoHeight);
		// The collection rect is as wide as the rendered title, so the title text and its size
		// must be set before this runs.
		rect_collectionName						= new Rect(rect_logo.xMax+50f*pageSizePercent, rect_logo.yMin, exportRoot.collectionName_textMesh.GetComponent<Renderer>().bounds.size.x, 207f*pageSizePercent);
		// The item name rect spans the portrait width from the logo's left edge to 20 scaled
		// pixels before the right edge.
		rect_itemName							= new Rect(rect_logo.xMin, rect_logo.yMin, pageHeight-rect_logo.xMin-20f*pageSizePercent, 100f*pageSizePercent);

		float advertisementHeight				= exportRoot.advertisement_textMesh.GetComponent<Renderer>().bounds.size.y;
		float panoramIndent_left				= 120f*pageSizePercent;
		float panoramIndent_middle				= 150f*pageSizePercent;
		float panoramIndent_right				= 120f*pageSizePercent;
		// Two equal panoramas side by side, e.g. at scale 1: (3508 - 120 - 120 - 150) / 2 = 1559
		// pixels each.
		float panoramWidth							= (pageWidth_default*pageSizePercent-panoramIndent_left-panoramIndent_right-panoramIndent_middle)/2f;
		float panoramHeight_max					= 395f*pageSizePercent;
		// The panorama takes the height left below the header after the advertisement and gaps,
		// never less than 1 and never more than leaves 120 scaled pixels at the bottom.
		float panoramHeight							= Mathf.Clamp(pageHeight-panoramHeight_max-advertisementHeight -40f*pageSizePercent -25f*pageSizePercent, 1f, pageHeight-panoramHeight_max -120f*pageSizePercent);

		rect_panoram_left						= new Rect(panoramIndent_left, panoramHeight_max, panoramWidth, panoramHeight);
		rect_panoram_right						= new Rect(rect_panoram_left.xMax+panoramIndent_middle, rect_panoram_left.yMin, rect_panoram_left.width, rect_panoram_left.height);

		float tempYMax = rect_panoram_left.yMax+25f*pageSizePercent;
		// The advertisement fills the space from just under the panoramas to 40 scaled pixels
		// above the page bottom.
		rect_advertisement						= new Rect(400f*pageSizePercent, tempYMax, 2900f*pageSizePercent, pageHeight-tempYMax -40f*pageSizePercent);

		// Fixed strip for the wall images; CreateWallsImages may lower its height when the walls
		// are too wide.
		rect_allWalls							= new Rect(50f*pageSizePercent, 385f*pageSizePercent, 3320*pageSizePercent, 900f*pageSizePercent);
		// Only x and width are set here; CreateFloorImage fills in y and height from the final
		// wall strip.
		rect_floor								= new Rect(50f*pageSizePercent, 0, 2350f*pageSizePercent, 0);
		rect_tableSizes							= new Rect(2450f*pageSizePercent, 1380*pageSizePercent, 1000f*pageSizePercent, 1060*pageSizePercent);
		rect_pageIndex							= new Rect(50f*pageSizePercent, pageHeight-110*pageSizePercent, 300f*pageSizePercent, 55f*pageSizePercent);

		// The remark block shrinks for each remark that is absent, e.g. without glass border and
		// without rotated layout at scale 1: 1000 - 260 - 200 = 540.
		float remarkHeight = 1000f;
		if (links.settingsManager.isWelrivexVersion) {
			remarkHeight -= 50f;
		}
		if (!glassBorderFounded) {
			remarkHeight -= 260f;
		}
		if (!links.layouter.layoutRotated) {
			remarkHeight -= 200f;
		}
		remarkHeight *= pageSizePercent;

		// Only the size is fixed here; ReCalculateRects positions the remark blocks.
		rect_remark								= new Rect(0, 0, 2370f*pageSizePercent, remarkHeight);
		rect_remarkExtra						= new Rect(0, 0, rect_remark.width, exportRoot.remarkExtra_textMesh.GetComponent<Renderer>().bounds.size.y);
		
		// The table starts below the header and spans the portrait width minus 56 scaled pixels on
		// each side; its height is filled by CalcBudgetHeight.
		rect_budget								= new Rect(56f*pageSizePercent, 100f*pageSizePercent+rect_collectionName.height+10*pageSizePercent, pageHeight_default*pageSizePercent-56f*pageSizePercent*2f, 0);


		StartSetScales();
	}
	/// <summary>
	/// Moves rects for portrait pages and stacks the remark blocks; the changes persist, so
	/// FullPrint must build the landscape pages before any Boxes or Budget page.
	/// </summary>
	private void ReCalculateRects(PageForPrintType _pageType) {
		float offsetY = 40f*pageSizePercent;
		float offsetY2 = 20f*pageSizePercent;

		if (_pageType == PageForPrintType.Boxes || _pageType == PageForPrintType.Budget) {
			rect_logo						= new Rect(rect_logo.xMin, 100f*pageSizePercent, rect_logo.width, rect_logo.height);
			rect_collectionName				= new Rect(rect_collectionName.xMin, rect_logo.yMin, rect_collectionName.width, rect_collectionName.height);
			rect_itemName					= new Rect(rect_itemName.xMin, rect_logo.yMin, rect_itemName.width, rect_itemName.height);
			rect_pageIndex					= new Rect(rect_pageIndex.xMin, pageHeight-150*pageSizePercent, rect_pageIndex.width, rect_pageIndex.height);
		}

		//---------------------
		rect_budget						= new Rect(rect_budget.xMin, rect_budget.yMin, rect_budget.width, 0);
		//---------------------


		float remarkYMin = 0f;
		// Cropped pages put the remarks right under the table; full pages stack them upward from
		// the page index, e.g. 3358 - 40 - 0 - 20 - 540 = 2758 at scale 1 with no extra remark.
		if (allowCropPageBottom) {
			remarkYMin = rect_budget.yMin +budgetHeight +offsetY;//обрезанный низ, высчитывается снизу нумерация листов, поэтому шаг расчёта - выше начинает резко
		} else {
			remarkYMin = rect_pageIndex.yMin -offsetY -rect_remarkExtra.height -offsetY2 -rect_remark.height;
		}
		rect_remark							= new Rect(rect_budget.xMin, remarkYMin, rect_remark.width, rect_remark.height);
		// The extra remark sits 20 scaled pixels below the main remark.
		rect_remarkExtra					= new Rect(rect_remark.xMin, rect_remark.yMax+offsetY2, rect_remark.width, rect_remarkExtra.height);

		// On a cropped budget page the page index follows the extra remark, and CreatePage then
		// cuts the page 50 scaled pixels below it.
		if (_pageType == PageForPrintType.Budget && allowCropPageBottom) {
			rect_pageIndex					= new Rect(rect_pageIndex.xMin, rect_remarkExtra.yMax+30*pageSizePercent, rect_pageIndex.width, rect_pageIndex.height);
		}
	}

	/// <summary>
	/// Applies the three scaled text sizes; the template's size must be set before
	/// CreateBudgetItems clones it.
	/// </summary>
	private void SetFontSizes() {
		exportRoot.pageIndex_textMesh.characterSize = charactersize_01*pageSizePercent;
		exportRoot.advertisement_textMesh.characterSize = charactersize_01*pageSizePercent;
		exportRoot.collectionName_textMesh.characterSize = charactersize_03*pageSizePercent;
		exportRoot.itemName_textMesh.characterSize = charactersize_03*pageSizePercent;
		exportRoot.tableSizes_textMesh.characterSize = charactersize_01*pageSizePercent;
		exportRoot.totalCost_textMesh.characterSize =  charactersize_02*pageSizePercent;
		exportRoot.totalCostWithDiscount_textMesh.characterSize =  charactersize_02*pageSizePercent;
		exportRoot.remark_textMesh.characterSize = charactersize_01*pageSizePercent;
		exportRoot.remarkExtra_textMesh.characterSize = charactersize_03*pageSizePercent;
		
		exportRoot.budgetLabel_indexColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_nameColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_total.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_also.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;

		exportRoot.budgetLabel_collectionIndexColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_unitsColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_countWithoutReserveColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_countReserveColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_countWithReserveColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_priceColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_costColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
		exportRoot.budgetLabel_costWithDiscountColumn.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;

		budget_textMesh_prefab.GetComponent<TextMesh>().characterSize = charactersize_02*pageSizePercent;
	}
	/// <summary>
	/// Sizes overlay planes to their rects in world units, which equal page pixels once
	/// CreateAbstract sets the orthographic size; text is anchored at the plane's upper edge.
	/// </summary>
	private void StartSetScales() {
		exportRoot.logo_plane.localScale					= new Vector3(rect_logo.width, rect_logo.height, 1);
		exportRoot.logo_backplane.localScale				= new Vector3(rect_logo.width, rect_logo.height, 1);
		exportRoot.pageIndex_textMesh.transform.localPosition				= new Vector3(0, 25f*pageSizePercent, 0);
		exportRoot.pageIndex_plane.localScale				= new Vector3(rect_pageIndex.width, rect_pageIndex.height, 1);
		exportRoot.advertisement_plane.localScale				= new Vector3(rect_advertisement.width, rect_advertisement.height, 1);
		exportRoot.advertisement_textMesh.transform.localPosition				= new Vector3(rect_advertisement.width/2f*-1, rect_advertisement.height/2f, 0);
		exportRoot.collectionName_plane.localScale			= new Vector3(rect_collectionName.width, rect_collectionName.height, 1);
		exportRoot.collectionName_textMesh.transform.localPosition			= new Vector3(0, rect_collectionName.height/2f, 0);
		exportRoot.itemName_plane.localScale			= new Vector3(rect_itemName.width, rect_itemName.height, 1);
		exportRoot.itemName_textMesh.transform.localPosition			= new Vector3(0, rect_itemName.height/2f, 0);
		exportRoot.tableSizes_plane.localScale				= new Vector3(rect_tableSizes.width, rect_tableSizes.height, 1);
		exportRoot.tableSizes_textMesh.transform.localPosition				= new Vector3(rect_tableSizes.width/2f*-1, rect_tableSizes.height/2f, 0);
		
		Vector3 tempVector;
		// Fixed heights of the "also", total and header bars of the table, in scaled pixels.
		tempVector = exportRoot.budget_back_also.localScale;
		tempVector.y = 86*pageSizePercent;
		exportRoot.budget_back_also.localScale = tempVector;
	
		tempVector = exportRoot.budget_back_total.localScale;
		tempVector.y = 68*pageSizePercent;
		exportRoot.budget_back_total.localScale = tempVector;

		tempVector = exportRoot.budget_back_top.localScale;
		tempVector.y = 136*pageSizePercent;
		exportRoot.budget_back_top.localScale = tempVector;

		exportRoot.remark_plane.localScale					= new Vector3(rect_remark.width, rect_remark.height, 1);
		exportRoot.remark_textMesh.transform.localPosition					= new Vector3(rect_remark.width/2f*-1, rect_remark.height/2f, 0);

		// The extra remark plane is resized only when its text has height, which avoids a zero
		// scale.
		if (rect_remarkExtra.height > 0) {
			exportRoot.remarkExtra_plane.localScale				= new Vector3(rect_remarkExtra.width, rect_remarkExtra.height, 1);
			exportRoot.remarkExtra_textMesh.transform.localPosition				= new Vector3(rect_remarkExtra.width/2f*-1, rect_remarkExtra.height/2f, 0);
		}

		// All bars and both row prefabs take the table width, so rows cloned later match it.
		tempVector = exportRoot.budget_back_also.localScale;
		tempVector.x = rect_budget.width;
		exportRoot.budget_back_also.localScale = tempVector;

		tempVector = exportRoot.budget_back_total.localScale;
		tempVector.x = rect_budget.width;
		exportRoot.budget_back_total.localScale = tempVector;

		tempVector = exportRoot.budget_back_middle_dark_prefab.localScale;
		tempVector.x = rect_budget.width;
		exportRoot.budget_back_middle_dark_prefab.localScale = tempVector;

		tempVector = exportRoot.budget_back_middle_light_prefab.localScale;
		tempVector.x = rect_budget.width;
		exportRoot.budget_back_middle_light_prefab.localScale = tempVector;

		tempVector = exportRoot.budget_back_top.localScale;
		tempVector.x = rect_budget.width;
		exportRoot.budget_back_top.localScale = tempVector;
	}
	/// <summary>
	/// Table height is the header, total and "also" bars plus all row backgrounds; it is then
	/// capped so the remark blocks still fit above the page index.
	/// </summary>
	private void CalcBudgetHeight() {
		float backRowsSumHeight = 0;
		foreach(Transform back_middle in budget_back_middles_general) {
			backRowsSumHeight = backRowsSumHeight +back_middle.localScale.y;
		}
		foreach(Transform back_middle in budget_back_middles_also) {
			backRowsSumHeight = backRowsSumHeight +back_middle.localScale.y;
		}
		
		budgetHeight = exportRoot.budget_back_top.localScale.y +exportRoot.budget_back_total.localScale.y +exportRoot.budget_back_also.localScale.y +backRowsSumHeight;

		rect_budget.height = budgetHeight;

		// The cap leaves room for the 150 scaled pixel footer, both remark blocks and a 40 scaled
		// pixel gap.
		float budgetHeightLimit = pageHeight-rect_budget.yMin-150*pageSizePercent-rect_remark.height-rect_remarkExtra.height-40f*pageSizePercent;
		if (rect_budget.height > budgetHeightLimit) {
			rect_budget.height = budgetHeightLimit;
		}
	}
	/// <summary>
	/// Places the column headings left to right, each at the previous column's x plus its width,
	/// and puts the cell root of each column under its heading.
	/// </summary>
	private void SetLabelsForBudget() {
		Vector3 tempV = Vector3.zero;
		
		// Headings are aligned to the top of the count column label, measured from the header
		// bar's centre.
		float column_countWithoutReserve_textMeshYMax = exportRoot.budget_back_top.localPosition.y+exportRoot.budgetLabel_countWithoutReserveColumn.GetComponent<Renderer>().bounds.size.y/2f;
		//колонка №
		tempV = exportRoot.budgetLabel_indexColumn.localPosition;
		tempV.x = 36f*pageSizePercent;
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_indexColumn.localPosition = tempV;
		//колонка наименование
		tempV = exportRoot.budgetLabel_nameColumn.localPosition;
		tempV.x = columnIndexWidth;
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_nameColumn.localPosition = tempV;
		//колонка коллекционный индекс
		if (links.budgeter.collectionsMixed) {
			tempV = exportRoot.budgetLabel_collectionIndexColumn.localPosition;
			// At scale 1 in Online mode without optional columns the chain gives x = 36, 120,
			// 1373, 1548, 1773, 1998, 2138 and 2318.
			tempV.x = exportRoot.budgetLabel_nameColumn.localPosition.x+columnNameWidth;
			tempV.y = column_countWithoutReserve_textMeshYMax;
			exportRoot.budgetLabel_collectionIndexColumn.localPosition = tempV;
			exportRoot.budgetLabel_collectionIndexColumn.GetComponent<Renderer>().enabled = true;
		} else {
			exportRoot.budgetLabel_collectionIndexColumn.GetComponent<Renderer>().enabled = false;
		}
	
		//колонка единицы измерения
		tempV = exportRoot.budgetLabel_unitsColumn.localPosition;
		if (links.budgeter.collectionsMixed) {
			tempV.x = exportRoot.budgetLabel_collectionIndexColumn.localPosition.x+columnCollectionIndexWidth;
		} else {
			tempV.x = exportRoot.budgetLabel_nameColumn.localPosition.x+columnNameWidth;
		}
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_unitsColumn.localPosition = tempV;
		//колонка количество без запаса
		tempV = exportRoot.budgetLabel_countWithoutReserveColumn.localPosition;
		tempV.x = exportRoot.budgetLabel_unitsColumn.localPosition.x+columnUnitsWidth;
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_countWithoutReserveColumn.localPosition = tempV;
		//колонка запаса
		tempV = exportRoot.budgetLabel_countReserveColumn.localPosition;
		tempV.x = exportRoot.budgetLabel_countWithoutReserveColumn.localPosition.x+columnCountWithoutReserveWidth;
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_countReserveColumn.localPosition = tempV;
	
		// The reserve column is hidden in Online and PC modes, and the next column then follows
		// the count column directly.
		if (links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC) {
			exportRoot.budgetLabel_countReserveColumn.GetComponent<Renderer>().enabled = false;
		} else {
			exportRoot.budgetLabel_countReserveColumn.GetComponent<Renderer>().enabled = true;
		}
		//колонка количество с запасом
		tempV = exportRoot.budgetLabel_countWithReserveColumn.localPosition;
		if (links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC) {
			tempV.x = exportRoot.budgetLabel_countWithoutReserveColumn.localPosition.x+columnCountWithoutReserveWidth;
		} else {
			tempV.x = exportRoot.budgetLabel_countReserveColumn.localPosition.x+columnCountReserveWidth;
		}
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_countWithReserveColumn.localPosition = tempV;
		//колонка цена
		tempV = exportRoot.budgetLabel_priceColumn.localPosition;
		tempV.x = exportRoot.budgetLabel_countWithReserveColumn.localPosition.x+columnCountWithReserveWidth;
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_priceColumn.localPosition = tempV;
		// The price heading carries the currency string with its spaces removed.
		exportRoot.budgetLabel_priceColumn.GetComponent<TextMesh>().text = Translator.GetString("Цена") +"\n(" +UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language).Replace(" ", string.Empty) +")";
		//колонка стоимость
		tempV = exportRoot.budgetLabel_costColumn.localPosition;
		tempV.x = exportRoot.budgetLabel_priceColumn.localPosition.x+columnPriceWidth;
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_costColumn.localPosition = tempV;
		//колонка стоимость со скидкой
		tempV = exportRoot.budgetLabel_costWithDiscountColumn.localPosition;
		tempV.x = exportRoot.budgetLabel_costColumn.localPosition.x+columnCostWidth;
		tempV.y = column_countWithoutReserve_textMeshYMax;
		exportRoot.budgetLabel_costWithDiscountColumn.localPosition = tempV;
		
		if (!links.budgeter.allowDiscount) {
			exportRoot.budgetLabel_costWithDiscountColumn.GetComponent<MeshRenderer>().enabled = false;
		}
		//-----------------------------
		float rootToBottomOffset = exportRoot.budget_back_top.localScale.y/2f*(-1);

		tempV = exportRoot.indexRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_indexColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.indexRoot.localPosition = tempV;

		tempV = exportRoot.nameRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_nameColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.nameRoot.localPosition = tempV;

		if (links.budgeter.collectionsMixed) {
			tempV = exportRoot.collectionIndexRoot.localPosition;
			tempV.x = exportRoot.budgetLabel_collectionIndexColumn.localPosition.x;
			tempV.y = rootToBottomOffset;
			exportRoot.collectionIndexRoot.localPosition = tempV;
		}

		tempV = exportRoot.unitsRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_unitsColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.unitsRoot.localPosition = tempV;
		
		tempV = exportRoot.countWithoutReserveRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_countWithoutReserveColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.countWithoutReserveRoot.localPosition = tempV;

		tempV = exportRoot.countReserveRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_countReserveColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.countReserveRoot.localPosition = tempV;

		tempV = exportRoot.countWithReserveRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_countWithReserveColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.countWithReserveRoot.localPosition = tempV;

		tempV = exportRoot.priceRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_priceColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.priceRoot.localPosition = tempV;

		tempV = exportRoot.costRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_costColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.costRoot.localPosition = tempV;

		tempV = exportRoot.costWithDiscountRoot.localPosition;
		tempV.x = exportRoot.budgetLabel_costWithDiscountColumn.localPosition.x;
		tempV.y = rootToBottomOffset;
		exportRoot.costWithDiscountRoot.localPosition = tempV;

		//подписи колонок----------------------------------------
		if (links.guiManager.guiMode == GUIMode.Online) {
			exportRoot.budgetLabel_countWithoutReserveColumn.GetComponent<TextMesh>().text = Translator.GetString("Кол-во\nрасчётное");
			exportRoot.budgetLabel_countWithReserveColumn.GetComponent<TextMesh>().text = Translator.GetString("Кол-во\nваше");
			exportRoot.budgetLabel_collectionIndexColumn.GetComponent<TextMesh>().text = Translator.GetString("ID плитки");
		} else {
			exportRoot.budgetLabel_indexColumn.GetComponent<TextMesh>().text = Translator.GetString("№");
			exportRoot.budgetLabel_nameColumn.GetComponent<TextMesh>().text = Translator.GetString("Наименование");
			exportRoot.budgetLabel_unitsColumn.GetComponent<TextMesh>().text = Translator.GetString("Ед.изм.");
			
			exportRoot.budgetLabel_countReserveColumn.GetComponent<TextMesh>().text = Translator.GetString("Запас");
			exportRoot.budgetLabel_countWithoutReserveColumn.GetComponent<TextMesh>().text = Translator.GetString("Кол-во\nбез запаса");
			exportRoot.budgetLabel_countWithReserveColumn.GetComponent<TextMesh>().text = Translator.GetString("Кол-во\nс запасом");
			
			exportRoot.budgetLabel_collectionIndexColumn.GetComponent<TextMesh>().text = Translator.GetString("Номер\nколлекции");
			
			exportRoot.budgetLabel_costColumn.GetComponent<TextMesh>().text = Translator.GetString("Стоимость");

			exportRoot.budgetLabel_costWithDiscountColumn.GetComponent<TextMesh>().text = (links.budgeter.allowDiscount ? Translator.GetString("Стоимость\n(со скидкой)") : string.Empty);

			exportRoot.budgetLabel_total.GetComponent<TextMesh>().text = Translator.GetString("Итого");
			exportRoot.budgetLabel_also.GetComponent<TextMesh>().text = Translator.GetString("Так же вам может понадобиться") +":";
		}
	}
	/// <summary>
	/// Places the totals and the "also" heading relative to the total and "also" bars, which must
	/// already be positioned by CreateTextMeshesForBudgetItems.
	/// </summary>
	private void SetTotalLabelsForBudget() {
		Vector3 tempV;

		tempV = exportRoot.budget_back_total.position;
		tempV.x = exportRoot.costRoot.position.x;
		// Total texts are moved in world space to the cost columns and half their height up, with
		// a 5 unit nudge down.
		tempV.y = exportRoot.budget_back_total.position.y +exportRoot.totalCost_textMesh.GetComponent<Renderer>().bounds.size.y/2f-5;
		exportRoot.totalCost_textMesh.transform.position = tempV;

		tempV = exportRoot.budget_back_total.position;
		tempV.x = exportRoot.costWithDiscountRoot.position.x;
		tempV.y = exportRoot.budget_back_total.position.y +exportRoot.totalCostWithDiscount_textMesh.GetComponent<Renderer>().bounds.size.y/2f-5;
		exportRoot.totalCostWithDiscount_textMesh.transform.position = tempV;

		if (!links.budgeter.allowDiscount) {
			exportRoot.totalCostWithDiscount_textMesh.GetComponent<MeshRenderer>().enabled = false;
		}

		tempV = exportRoot.budgetLabel_total.localPosition;
		tempV.x = exportRoot.budgetLabel_nameColumn.localPosition.x;
		tempV.y = exportRoot.budget_back_total.localPosition.y +exportRoot.budgetLabel_total.GetComponent<Renderer>().bounds.size.y/2f-5;
		exportRoot.budgetLabel_total.localPosition = tempV;

		tempV = exportRoot.budgetLabel_also.localPosition;
		tempV.x = exportRoot.budgetLabel_nameColumn.localPosition.x;
		tempV.y = exportRoot.budget_back_also.localPosition.y+10;
		exportRoot.budgetLabel_also.localPosition = tempV;


	}
	//-------------------------------------------------------
	private int GetWidthRenderTextureWall(float _height, Wall _wall) {
		float wallHeight = _wall.GetWallHeight_full()+heightWallLetter;
		float wallToColliderAspect = _wall.GetWallLength_base()/wallHeight;

		float height = _height;
		float width = height*wallToColliderAspect;
	

		return (int)width;
	}
//-------------------------------------------------------
	private void CreateBudgetItems() {
		budgetItems_tiles.Clear();
		budgetItems_also.Clear();
		foreach(UsedTic usedTileInCollection in links.budgeter.budgetTics) {
			string index = (budgetItems_tiles.Count+1).ToString();
			// The name cell holds the tile size divided by sizeScale and the tile name, then on a
			// second line whether scraps are used and the price unit.
			string name = usedTileInCollection.tic.ticSize.x/links.parser.sizeScale +"x" +usedTileInCollection.tic.ticSize.y/links.parser.sizeScale +" «" +usedTileInCollection.tic.ticName +"»" +"\n" +(usedTileInCollection.scraps.Count == 0 ? Translator.GetString("Обрезки не используются") : Translator.GetString("Обрезки используются")) +". " +Translator.GetString("Цена") +" " +Translator.GetString("за") +" " +UnitsManager.GetUnitsSquareForTile(usedTileInCollection.tic);
			string tileIndex = string.Empty;
			if (links.guiManager.guiMode == GUIMode.Online) {
				tileIndex = usedTileInCollection.tic.ticID;
			} else {
				tileIndex = usedTileInCollection.tic.ticCollectionIndex;
			}
			
			string units = string.Empty;
			// Units are compared by their unit string; box tiles show boxes with pieces in
			// brackets, others area with pieces.
			if (usedTileInCollection.tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.box)) {
				units = UnitsManager.GetUnitStringByEnum(Units.box) +"(" +UnitsManager.GetUnitStringByEnum(Units.pcs) +")";
			} else {
				units = UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) +"(" +UnitsManager.GetUnitStringByEnum(Units.pcs) +")";
			}

			string countString = string.Empty;
			string reserveCountString = string.Empty;
			string countString_withReserve = string.Empty;

			if (usedTileInCollection.tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.box)) {
				float value = 0;
				if(usedTileInCollection.tic.ticCountInBox != 0) {
					// Boxes without reserve are rounded up from pieces or from area, e.g. 53
					// pieces with 5 reserve and 12 per box gives ceil(48 / 12) = 4 and prints
					// "4(48)".
					value = Mathf.CeilToInt((usedTileInCollection.countTiles_withReserve-usedTileInCollection.tic.ticReserveCountTiles)/(float)usedTileInCollection.tic.ticCountInBox);
				} else if(usedTileInCollection.tic.ticAreaInBox != 0) {
					value = Mathf.CeilToInt((usedTileInCollection.areaTiles_withReserve-usedTileInCollection.areaTiles_reserve)/usedTileInCollection.tic.ticAreaInBox);
				}
				countString = value.ToString("f0");

				value = 0;
				if(usedTileInCollection.tic.ticCountInBox != 0) {
					// Reserve boxes are rounded up on their own, e.g. 5 reserve pieces at 12 per
					// box give 1 box, printed "1(5)".
					value = Mathf.CeilToInt((usedTileInCollection.tic.ticReserveCountTiles)/(float)usedTileInCollection.tic.ticCountInBox);
				} else if(usedTileInCollection.tic.ticAreaInBox != 0) {
					value = Mathf.CeilToInt(usedTileInCollection.areaTiles_reserve/usedTileInCollection.tic.ticAreaInBox);
				}
				reserveCountString = value.ToString("f0");

				countString_withReserve = usedTileInCollection.countBoxes_withReserve.ToString("f0");
				
				countString = countString +"(" +(usedTileInCollection.countTiles_withReserve-usedTileInCollection.tic.ticReserveCountTiles).ToString() +")";
				reserveCountString = reserveCountString +"(" +usedTileInCollection.tic.ticReserveCountTiles.ToString() +")";
				countString_withReserve = countString_withReserve +"(" +usedTileInCollection.countTiles_withReserve.ToString()  +")";
			} else {
				// Area counts are converted from square metres and followed by the piece count in
				// brackets.
				float value = UnitsManager.GetSquare_from_sqm(usedTileInCollection.areaTiles_withReserve-usedTileInCollection.areaTiles_reserve, Units.sqft);
				countString = UnitsManager.GetStringFromFloat(value, 1, 1, 32);
				
				value = UnitsManager.GetSquare_from_sqm(usedTileInCollection.areaTiles_reserve, Units.sqft);
				reserveCountString = UnitsManager.GetStringFromFloat(value, 1, 1, 32);

				value = UnitsManager.GetSquare_from_sqm(usedTileInCollection.areaTiles_withReserve, Units.sqft);
				countString_withReserve = UnitsManager.GetStringFromFloat(value, 1, 1, 32);

				countString = countString +"(" +(usedTileInCollection.countTiles_withReserve-usedTileInCollection.tic.ticReserveCountTiles).ToString() +")";
				reserveCountString = reserveCountString +"(" +usedTileInCollection.tic.ticReserveCountTiles.ToString() +")";
				countString_withReserve = countString_withReserve +"(" +usedTileInCollection.countTiles_withReserve.ToString()  +")";
			}
			string price = usedTileInCollection.tic.ticPrice.ToString("f2");
			string cost = usedTileInCollection.costTiles_withReserve.ToString("f2");
			string costWithDiscount = (links.budgeter.allowDiscount ? (usedTileInCollection.costTiles_withReserve*links.budgeter.discountValue).ToString("f2") : string.Empty);
				
			// The reserve cell is blank in Online and PC modes, matching the hidden column.
			budgetItems_tiles.Add(new BudgetItem(index, name, tileIndex, units, countString, links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC ? string.Empty : reserveCountString, countString_withReserve, price, cost, costWithDiscount, BudgetItemType.Tile));
		}
		// A blank row keeps the table with at least one row, since CreateTextMeshesForBudgetItems
		// reads the last row background.
		if (links.budgeter.budgetTics.Count == 0) {
			budgetItems_tiles.Add(new BudgetItem(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, BudgetItemType.Tile));
		}

		//---------------------------------------------------
		if (!links.settingsManager.isWelrivexVersion) {
			// Each consumable is total tile area times its expense per unit area, e.g. 20 square
			// metres at 0.2 gives 4 before unit conversion.
			float tilesAreaWithReserve = links.budgeter.GetTotalTilesArea();

			string prsString = UnitsManager.GetStringFromFloat(UnitsManager.GetVolume_from_l(tilesAreaWithReserve*Convert.ToSingle(links.settingsManager.primerExpense), Units.gal), 1, 2, 32);
			string gtrString = UnitsManager.GetStringFromFloat(UnitsManager.GetWeight_from_kg(tilesAreaWithReserve*Convert.ToSingle(links.settingsManager.groutExpense), Units.lb), 1, 2, 32);
			string klString = UnitsManager.GetStringFromFloat(UnitsManager.GetWeight_from_kg(tilesAreaWithReserve*Convert.ToSingle(links.settingsManager.glueExpense), Units.lb), 1, 2, 32);

			string klSSRString = UnitsManager.GetStringFromFloat(UnitsManager.GetWeight_from_kg(tilesAreaWithReserve*Convert.ToSingle(links.settingsManager.glueExpense), Units.lb), 1, 2, 32);

			budgetItems_also.Add(new BudgetItem(string.Empty, Translator.GetString("Грунтовка"), string.Empty, UnitsManager.ChangeUnitsBetween(Units.l, Units.gal), string.Empty, string.Empty, prsString, string.Empty, string.Empty, string.Empty, BudgetItemType.Also));
			budgetItems_also.Add(new BudgetItem(string.Empty, Translator.GetString("Затирка"), string.Empty, UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb), string.Empty, string.Empty, gtrString, string.Empty, string.Empty, string.Empty, BudgetItemType.Also));
			budgetItems_also.Add(new BudgetItem(string.Empty, Translator.GetString("Клей"), string.Empty, UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb), string.Empty, string.Empty, klString, string.Empty, string.Empty, string.Empty, BudgetItemType.Also));



			if (links.settingsManager.isCallaTixVersion) {
				budgetItems_also.Add(new BudgetItem(string.Empty, Translator.GetString("Специальный клей"), string.Empty, UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb), string.Empty, string.Empty, klSSRString, string.Empty, string.Empty, string.Empty, BudgetItemType.Also));
			}
		}

		CreateTextMeshesForBudgetItems();
	}
	/// <summary>
	/// Stacks tile rows from y = 0 downward, then the total bar, the "also" bar and the consumable
	/// rows beneath them.
	/// </summary>
	private void CreateTextMeshesForBudgetItems() {
		float yMin = 0f;
		for (int i = 0; i < budgetItems_tiles.Count; i++) {
			yMin = CreateTextMeshesForOneBudgetItem(budgetItems_tiles[i], yMin);
		}
		
		Vector3 tempV;

		tempV = exportRoot.budget_back_total.position;
		// The total bar is placed flush under the last tile row: the row's centre minus half its
		// height minus half the bar height.
		float lastTopPointMiddle1 = budget_back_middles_general[budget_back_middles_general.Count-1].position.y;
		float lastHeightMiddle1 = budget_back_middles_general[budget_back_middles_general.Count-1].localScale.y;
		tempV.y = lastTopPointMiddle1-lastHeightMiddle1/2f-exportRoot.budget_back_total.localScale.y/2f;
		exportRoot.budget_back_total.position = tempV;

		if (!links.settingsManager.isWelrivexVersion) {
			exportRoot.budget_back_also.GetComponent<Renderer>().enabled = true;
			exportRoot.budgetLabel_also.GetComponent<Renderer>().enabled = true;
			tempV = exportRoot.budget_back_also.position;
			tempV.y = exportRoot.budget_back_total.position.y-exportRoot.budget_back_total.localScale.y/2f-exportRoot.budget_back_also.localScale.y/2f;
			exportRoot.budget_back_also.position = tempV;
		} else {
				exportRoot.budget_back_also.GetComponent<Renderer>().enabled = false;
				exportRoot.budgetLabel_also.GetComponent<Renderer>().enabled = false;
		}

		// The consumables stripe restarts at light, and their first row begins below both bars.
		lastBackRowColor = 0;
		yMin = yMin-exportRoot.budget_back_total.localScale.y;
		if (!links.settingsManager.isWelrivexVersion) {
			yMin = yMin-exportRoot.budget_back_also.localScale.y;
			for (int i = 0; i < budgetItems_also.Count; i++) {
				yMin = CreateTextMeshesForOneBudgetItem(budgetItems_also[i], yMin);
			}
		}
	
	}
	/// <summary>
	/// Creates every cell of one row at the same top; only the name cell's bottom is returned, so
	/// the name column alone decides the row height.
	/// </summary>
	private float CreateTextMeshesForOneBudgetItem(BudgetItem _bi, float _prevBottomPoint) {
		float top = _prevBottomPoint;

		float bottom = Mathf.Infinity;

		bottom = CreateOneTextMeshForOneBudgetItem(_bi, _bi.tileName, exportRoot.nameRoot, top);
		CreateOneTextMeshForOneBudgetItem(_bi, _bi.index, exportRoot.indexRoot, top);
		if (links.budgeter.collectionsMixed) {
			CreateOneTextMeshForOneBudgetItem(_bi, _bi.collectionIndex, exportRoot.collectionIndexRoot, top);
		}
		CreateOneTextMeshForOneBudgetItem(_bi, _bi.units, exportRoot.unitsRoot, top);
		
		CreateOneTextMeshForOneBudgetItem(_bi, _bi.countWithoutReserve, exportRoot.countWithoutReserveRoot, top);
		CreateOneTextMeshForOneBudgetItem(_bi, _bi.countReserve, exportRoot.countReserveRoot, top);
		CreateOneTextMeshForOneBudgetItem(_bi, _bi.countWithReserve, exportRoot.countWithReserveRoot, top);
		
		CreateOneTextMeshForOneBudgetItem(_bi, _bi.price, exportRoot.priceRoot, top);
		
		CreateOneTextMeshForOneBudgetItem(_bi, _bi.cost, exportRoot.costRoot, top);
		if (links.budgeter.allowDiscount) {
			CreateOneTextMeshForOneBudgetItem(_bi, _bi.costWithDiscount, exportRoot.costWithDiscountRoot, top);
		}
		
		return bottom;
	}
	/// <summary>
	/// Clones a cell mesh under the column root and types the text one character at a time so it
	/// can wrap once; it returns the row bottom for the name column and 0 for the others.
	/// </summary>
	private float CreateOneTextMeshForOneBudgetItem(BudgetItem _bi, string _content, Transform _root, float _topPoint) {
		float offsetBetweenTopPointAndText = 5*pageSizePercent;

		TextMesh newTextMesh = ((GameObject)Instantiate(budget_textMesh_prefab)).GetComponent<TextMesh>();
		MeshRenderer meshRenderer = newTextMesh.GetComponent<MeshRenderer>();
		_bi.textMesh = newTextMesh;
		budget_textMeshes.Add(newTextMesh);

		newTextMesh.transform.parent = _root;
		newTextMesh.text = string.Empty;

		Vector3 tempV = Vector3.zero;
		tempV.y = _topPoint-offsetBetweenTopPointAndText;
		newTextMesh.transform.localPosition = tempV;

		bool hasNewLine = false;

		for (int i = 0; i < _content.Length; i++) {
			// After one wrap, adding stops as soon as the text is wider than the name column;
			// every column uses the name column width as its limit.
			if (meshRenderer.bounds.size.x > columnNameWidth && hasNewLine) {
				break;
			}
			
			newTextMesh.text = newTextMesh.text +_content[i];
					
			if (meshRenderer.bounds.size.x > columnNameWidth && !hasNewLine) {
				// The first overflow breaks the line after the last space, e.g. "30x60 «Stone
				// Grey»" becomes "30x60 «Stone\nGrey»"; with no space yet the whole text moves to
				// the second line.
				int lastIndexOfSpace = newTextMesh.text.LastIndexOf(" ");
				string textPart01 = newTextMesh.text.Substring(0, lastIndexOfSpace+1);
				string textPart02 = newTextMesh.text.Substring(lastIndexOfSpace+1, newTextMesh.text.Length-(lastIndexOfSpace+1));
				newTextMesh.text = textPart01 +"\n" +textPart02;
				
				_bi.countWrapLinesInText++;
				newTextMesh.lineSpacing = 0.85f;
				hasNewLine = true;
			}
		}
		
		// A background is made only for the name cell, alternating light and dark by
		// lastBackRowColor.
		if (_root == exportRoot.nameRoot) {
			GameObject prefabToInstantiate = null;
			if (lastBackRowColor == 0) {
				prefabToInstantiate = exportRoot.budget_back_middle_light_prefab.gameObject;
				lastBackRowColor = 1;
			} else {
				prefabToInstantiate = exportRoot.budget_back_middle_dark_prefab.gameObject;	
				lastBackRowColor = 0;
			}

			GameObject newBackPlane = ((GameObject)Instantiate(prefabToInstantiate));
			newBackPlane.transform.parent = exportRoot.rowsRoot;

			newBackPlane.name = "Row_dark_"; 
			// Row height is the rendered text height plus the 5 scaled pixel top gap, and the
			// width is the table width.
			Vector3 tempV_localScale = exportRoot.budget_back_middle_dark_prefab.localScale*pageSizePercent;
			
			tempV_localScale.x = rect_budget.width;
			tempV_localScale.y = meshRenderer.bounds.size.y+offsetBetweenTopPointAndText;
			newBackPlane.transform.localScale = tempV_localScale;
			
			Vector3 tempV_position = exportRoot.budget_back_middle_dark_prefab.position;
			// Adds the top gap back to the text's world y to get the row top, then moves down by
			// half the height to centre the background.
			tempV_position.y = newTextMesh.transform.position.y+(_topPoint-newTextMesh.transform.localPosition.y);
			tempV_position.y = tempV_position.y-tempV_localScale.y/2f;
			newBackPlane.transform.position = tempV_position;

			_bi.backPlane = newBackPlane.transform;

			budget_back_middles_general.Add(newBackPlane.transform);
			
			float bottomPoint = _topPoint-newBackPlane.transform.localScale.y;
			return bottomPoint;
		} 
		return 0;
	}
//-------------------------------------------------------
	private void CreateWhitePage() {
		int offsetBorderForBlank = Mathf.CeilToInt(8*pageSizePercent);
		pageTexture = new Texture2D(Mathf.RoundToInt(pageWidth), Mathf.RoundToInt(pageHeight), TextureFormat.RGB24, false);
		for(int x = 0; x < pageTexture.width; x++) {
			for(int y = 0; y < pageTexture.height; y++) {
				if (links.guiManager.guiMode == GUIMode.Online) {
					if (x < offsetBorderForBlank || x >= pageTexture.width-offsetBorderForBlank || y < offsetBorderForBlank || y >= pageTexture.height-offsetBorderForBlank) {
						pageTexture.SetPixel(x, y, Color.gray);
						continue;
					}
				}
				pageTexture.SetPixel(x, y, Color.white);
			}
		}
	}
//-------------------------------------------------------
	private void CreateWallsImages() {
		List<Wall> tempWallsList = links.roomCreator.GetWalls(GetWallsMode.Walls);

		foreach(Wall wall in tempWallsList) {
			// Walls are drawn in the print colour and get their interval colour back after the
			// last capture.
			wall.SetWallColor(links.general.floorColor_print);
		}


		int sumWidths = 0;
		foreach (Wall wall in tempWallsList) {
			int newWidth = GetWidthRenderTextureWall(rect_allWalls.height, wall);
			sumWidths = sumWidths+newWidth;
		}
		sumWidths = sumWidths+(int)offsetWallImages*(tempWallsList.Count-1);

		// When the walls are too wide, the height shrinks by the overflow ratio, e.g. 680 too wide
		// out of 4000 with 4 walls gives 680 / 3940, so 900 becomes about 745.
		int sumWidths_overflow = sumWidths-(int)rect_allWalls.width;
		if (sumWidths_overflow > 0) {
			float percent_widthOverflow = sumWidths_overflow/(float)(sumWidths-20*(tempWallsList.Count-1));
			float rect_allWalls_height_offset = rect_allWalls.height*percent_widthOverflow;

			rect_allWalls.height = rect_allWalls.height-rect_allWalls_height_offset;
		}

		// Widths are summed again with the new height because the images are placed with these
		// values.
		sumWidths = 0;
		foreach (Wall wall in tempWallsList) {
			int newWidth = GetWidthRenderTextureWall(rect_allWalls.height, wall);
			sumWidths = sumWidths+newWidth;
		}
		sumWidths = sumWidths+(int)offsetWallImages*(tempWallsList.Count-1);



		// The row of wall images is centred horizontally in the strip.
		int currentX = (int)rect_allWalls.xMin+(int)rect_allWalls.width/2-sumWidths/2;

		for (int i = 0; i < tempWallsList.Count; i++) {
			Wall wall = tempWallsList[i];

			// The camera only sees the wall's own layer, so the wall is moved to a private layer
			// for its capture and back afterwards.
			links.general.SetLayerForWall(wall, "CurrentWall");

			wall.letter_tm.gameObject.SetActive(true);

			CreateCameraForWall(wall, ref camera_wall);

			// Windows and doors are forced visible for the drawing, and each one's earlier
			// visibility is restored after the capture.
			bool[] startWindowsVisibility = new bool[wall.windows.Count];
			bool[] startDoorsVisibility = new bool[wall.doors.Count];

			for (int j = 0; j < wall.windows.Count; j++) {
				startWindowsVisibility[j] = wall.windows[j].GetVisibility_item();
				wall.windows[j].SetVisibility_item(true);
			}
			for (int j = 0; j < wall.doors.Count; j++) {
				startDoorsVisibility[j] = wall.doors[j].GetVisibility_item();
				wall.doors[j].SetVisibility_item(true);
			}
			if (!wall.isFloor) {
				wall.SetWallLetter(false);
				// The letter is moved to the wall's current layer so the wall camera captures it.
				wall.letter_tm.gameObject.layer = wall.gameObject.layer;
				wall.letter_tm.transform.GetChild(0).gameObject.layer = wall.gameObject.layer;
			}
			float wallHeight = wall.GetWallHeight_full()+heightWallLetter;
			float wallToColliderAspect = wall.GetWallLength_base()/wallHeight;

			float height = rect_allWalls.height;
			float width = height*wallToColliderAspect;
		
			// Half the wall height plus the letter band, so the full height fills the image and
			// the width follows the aspect.
			camera_wall.orthographicSize = wallHeight/2f;

			Rect newWallRect = new Rect(currentX, rect_allWalls.yMin, width, height);
			currentX = currentX+(int)width+(int)offsetWallImages;

			CreateAbstract(camera_wall, newWallRect, true, true);

			for (int j = 0; j < wall.windows.Count; j++) {
				wall.windows[j].SetVisibility_item(startWindowsVisibility[j]);
			}
			for (int j = 0; j < wall.doors.Count; j++) {
				wall.doors[j].SetVisibility_item(startDoorsVisibility[j]);
			}
			links.general.SetLayerForWall(wall, "Wall", true);
			wall.letter_tm.gameObject.SetActive(false);
		}
		foreach(Wall wall in tempWallsList) {
			wall.SetWallColor(wall.tilesIntervalColor);
		}
	}
//-------------------------------------------------------
	private void CreateFloorImage() {
		//делаем пол белым
		links.roomCreator.floor.SetWallColor(links.general.floorColor_print);

		//интервальные линии тоже делаем белыми
		foreach (Wall miniWall in links.roomCreator.GetWalls(GetWallsMode.Mini)) {
			miniWall.SetWallColor(links.general.floorColor_print);	
		}
		
		//считаем положение и размеры для камеры - линейка и пол
		rect_floor.yMin										= rect_allWalls.yMax+15f;
		// This reduces to the page index top minus the floor top minus 30, e.g. 2370 - 1300 - 30 =
		// 1040 at scale 1.
		rect_floor.height									= pageHeight-rect_floor.yMin-(pageHeight-rect_pageIndex.yMin)-30f;
		
		//настраиваем камеру
		CreateCameraForWall(links.roomCreator.floor, ref camera_floor);

		//включаем буковки на стенках
		foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
			wall.SetWallLetter(true);
			wall.letter_tm.gameObject.SetActive(true);
		}
		
		//переключаем слои для иконок двери - они должны рендериться вместе с полом
		foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
			foreach(Item door in wall.doors) {
				// The door's layer is stored before the icon is moved to the floor layer, and the
				// icon gets the stored layer back after the capture.
				door.startDoorLayer = door.gameObject.layer;
				door.SetVisibilityTopIcon_item(true);
				door.topIcon.layer = links.roomCreator.floor.gameObject.layer;
			}
		}

		BoxCollider floorCollider = links.roomCreator.floor.wallCollider;

		// The gap is added to the depth only, and the camera is moved back by half of it, so the
		// extra margin goes to one side.
		float gap = 0.7f; //запас отступа, чтобы буквы и иконки дверей не были у края

		float sizeX = floorCollider.size.x;
		float sizeZ = floorCollider.size.z+gap;
		
		float aspect = sizeX/sizeZ;

		float startWidth = rect_floor.width;
		// Fits the floor into the rect keeping its aspect: the height is kept when the width fits,
		// otherwise the width is capped and the height shrinks.
		rect_floor.width = rect_floor.height*aspect;
		if (rect_floor.width > startWidth) {
			rect_floor.width = startWidth;
			rect_floor.height = rect_floor.width/aspect;
		}
		
		//применяем размеры для камеры пола
		camera_floor.orthographicSize = sizeZ/2f;
		camera_floor.transform.position = camera_floor.transform.position-new Vector3(0, 0, gap/2f);


		//делаем снимок
		CreateAbstract(camera_floor, rect_floor, true, true);

		//восстанавливаем полу цвет
		links.roomCreator.floor.SetWallColor(links.roomCreator.floor.tilesIntervalColor);
		
		//интервальные линии восстанавливаем
		foreach (Wall miniWall in links.roomCreator.GetWalls(GetWallsMode.Mini)) {
			miniWall.SetWallColor(miniWall.tilesIntervalColor);	
		}

		//возвращаем иконки двери
		foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
			foreach(Item door in wall.doors) {
				door.SetVisibilityTopIcon_item(false);
				door.topIcon.layer = door.startDoorLayer;
			}
		}
		
		//выключаем написания букв на стенах
		foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
			wall.letter_tm.gameObject.SetActive(false);
		}
	}
//-------------------------------------------------------
	public void PackBox(Item _item) {
		for (int i = 0; i < _item.miniWalls.Count; i++) {
			if (i == 5) {
				continue;
			}
			Transform root = _item.miniWalls[i].tilesRoot;
			if (i == 4) {
				root.Translate(Vector3.up*1*_item.miniWalls[i].GetWallHeight_full(), Space.Self);
				root.Translate(Vector3.forward*1*_item.itemSize.y, Space.Self);
				
				Vector3 rotationPoint = root.position+root.up*_item.miniWalls[i].GetWallHeight_full()/2;
				root.RotateAround(rotationPoint, root.right, -180);
			} else {
				Vector3 rotationPoint = root.position+root.up*_item.miniWalls[i].GetWallHeight_full()/2;
				root.RotateAround(rotationPoint, root.right, -90);
			}
		}
	}
//-------------------------------------------------------
	public void UnpackBox(Item _item) {
		for (int i = 0; i < _item.miniWalls.Count; i++) {
			if (i == 5) {
				continue;
			}
			Transform root = _item.miniWalls[i].tilesRoot;
			if (i == 4) {
				Vector3 rotationPoint = root.position+root.up*_item.miniWalls[i].GetWallHeight_full()/2;
				root.RotateAround(rotationPoint, root.right, 180);
				root.Translate(Vector3.up*-1*_item.miniWalls[i].transform.localScale.y, Space.Self);
				root.Translate(Vector3.forward*-1*_item.itemSize.y, Space.Self);
			} else {
				Vector3 rotationPoint = root.position+root.up*_item.miniWalls[i].GetWallHeight_full()/2;
				root.RotateAround(rotationPoint, root.right, 90);
			}
		}
	}
	/// <summary>
	/// Draws one unfolded box in the left margin at _yMin and advances _yMin by the image height.
	/// </summary>
	private void CreateBoxImage(Item _item, ref float _yMin, float _totalHeightLimit) {
		foreach(Wall miniWall in _item.miniWalls) {
			links.general.SetLayerForWall(miniWall, "CurrentWall");
		}

		CreateCameraForBox(_item, ref camera_wall);

		// The unfolded pattern is 2 x depth plus width tall and 2 x (z + y) wide, e.g. x 0.8, y
		// 0.6, z 0.5 gives 2.0 tall and an aspect of 1.1.
		float wallHeight = _item.itemSize.y*2+_item.itemSize.x;
		float wallToColliderAspect = (_item.itemSize.z*2+_item.itemSize.y*2)/wallHeight;

		// Each box gets half the free height minus its name and a gap, so two boxes fit on one
		// page.
		float height = _totalHeightLimit/2f-40f*pageSizePercent-rect_itemName.height;
		float width = height*wallToColliderAspect;

		width = Mathf.Clamp(width, 0, pageWidth-50f*pageSizePercent*2f);
		
		camera_wall.orthographicSize = wallHeight/2f;

		Rect newWallRect = new Rect(50f*pageSizePercent, _yMin, width, height);
		_yMin = _yMin+newWallRect.height;

		CreateAbstract(camera_wall, newWallRect, true, true);

		foreach(Wall wall in _item.miniWalls) {
			links.general.SetLayerForWall(wall, "BoxWall", true);
		}
	}
//-------------------------------------------------------
	private void CreateAbstract(Camera _camera, Rect _rect, bool _allowDestroyCamera, bool _fixedOrthosize) {
		abstractRT = new RenderTexture((int)_rect.width, (int)_rect.height, 24, RenderTextureFormat.Default);
		abstractRT.Create();

		_camera.enabled = true;
		// Overlay cameras get half the pixel height as their size, making one world unit one
		// pixel; wall, floor and box cameras keep the size set by the caller.
		if(_camera.orthographic && !_fixedOrthosize) {
			_camera.orthographicSize = abstractRT.height*0.5f;
		}

		_camera.targetTexture = abstractRT;
		_camera.Render();

		RenderTexture.active = abstractRT;
		pageTexture.ReadPixels(new Rect(0, 0, abstractRT.width, abstractRT.height), (int)_rect.xMin, Mathf.RoundToInt(pageHeight)-(int)_rect.yMax);
		

		_camera.targetTexture = null;
		_camera.enabled = false;
		RenderTexture.active = null;
		// Throwaway snapshot cameras are destroyed here; setting the parameter to null does not
		// clear the caller's field.
		if (_allowDestroyCamera) {
			GameObject.Destroy(_camera.gameObject);
			_camera = null;
		}

		Resources.UnloadUnusedAssets();
	}
//-------------------------------------------------------
	private void CreateCameraForWall(Wall _wall, ref Camera _camera) {
		Transform mainWallTransform = _wall.wall_tr;

		GameObject newObject = new GameObject();
		newObject.name = "CameraFor_" +_wall.name;

		Camera tempCamera = newObject.AddComponent<Camera>();
		tempCamera.clearFlags = CameraClearFlags.SolidColor;
		tempCamera.backgroundColor = Color.white;
		tempCamera.orthographic = true;

		Vector3 cameraPosition = mainWallTransform.position;
		
		if (_wall.isFloor) {
			cameraPosition = cameraPosition+_wall.GetComponent<Floor>().wallCollider.center;
			cameraPosition = cameraPosition+Vector3.up*6;
		} else {
			// The camera is centred on the wall's length and height, lowered by half the letter
			// band, 10 units away along the wall's right axis.
			cameraPosition.y = mainWallTransform.position.y+_wall.GetWallHeight_full()/2f-heightWallLetter/2f;
			cameraPosition = cameraPosition+mainWallTransform.forward*_wall.GetWallLength_full()/2f;
			cameraPosition = cameraPosition+mainWallTransform.right*10;
		}
		
		newObject.transform.position = cameraPosition;

		if (_wall.isFloor) {
			newObject.transform.eulerAngles = new Vector3(90, 0, 0);
		} else {
			newObject.transform.LookAt(newObject.transform.position-mainWallTransform.right);
		}

		links.cameraManager.SetCullingMaskForCamera(newObject.GetComponent<Camera>(), 1<<_wall.gameObject.layer);

		// Depth -2 together with manual Render calls means these cameras only draw when
		// CreateAbstract asks.
		newObject.GetComponent<Camera>().depth = -2;

		_camera = newObject.GetComponent<Camera>();
	}
	/// <summary>
	/// Places a camera above the item, half its depth forward, turned to look down on the unfolded
	/// walls in the CurrentWall layer.
	/// </summary>
	private void CreateCameraForBox(Item _item, ref Camera _camera) {
		Transform mainItemTransform = _item.transform;

		GameObject newObject = new GameObject();
		newObject.name = "CameraFor_" +_item.name;

		Camera tempCamera = newObject.AddComponent<Camera>();
		tempCamera.clearFlags = CameraClearFlags.SolidColor;
		tempCamera.backgroundColor = Color.white;
		tempCamera.orthographic = true;

		newObject.transform.position = mainItemTransform.position+Vector3.up*6+mainItemTransform.forward*_item.itemSize.z/2f;
		newObject.transform.eulerAngles = _item.transform.eulerAngles;

		newObject.transform.Rotate(Vector3.right, 90, Space.Self);
		newObject.transform.Rotate(Vector3.forward, 90, Space.Self);

		GameObject forCalculateTransform = new GameObject();
		forCalculateTransform.name = _item.name;
		forCalculateTransform.transform.position = newObject.transform.position;
		forCalculateTransform.transform.eulerAngles = newObject.transform.eulerAngles;
		

		links.cameraManager.SetCullingMaskForCamera(newObject.GetComponent<Camera>(), 1<<LayerMask.NameToLayer("CurrentWall"));

		newObject.GetComponent<Camera>().depth = -2;

		_camera = newObject.GetComponent<Camera>();
	}
	/// <summary>
	/// Copies the pose and field of view of the interior camera into a perspective camera that uses
	/// the export culling mask.
	/// </summary>
	private void CreateCameraForPanoram(ref Camera _camera, int index) {
		GameObject newObject = new GameObject();
		newObject.name = "CameraForPanoram";
		
		newObject.transform.position = links.cameraManager.camera_in.transform.position;
		newObject.transform.eulerAngles = links.cameraManager.camera_in.transform.eulerAngles;
		
		_camera = newObject.AddComponent<Camera>();
		
		links.cameraManager.SetCullingMaskForCamera(_camera, links.cameraManager.layerMask_forCamera_export);
		
		_camera.depth = -2;
		_camera.clearFlags = CameraClearFlags.SolidColor;
		_camera.backgroundColor = Color.white;
		_camera.fieldOfView = links.cameraManager.camera_in.fieldOfView;
	}
	//-------------------------------------------------------
	private void SetBudgetCamera() {
		Vector3 cameraPosition = exportRoot.camera_budget.transform.localPosition;
		cameraPosition.x = exportRoot.budget_back_top.transform.localScale.x/2f;
		cameraPosition.y = 0-budgetHeight/2f+exportRoot.budget_back_top.localScale.y/2f;
		exportRoot.camera_budget.transform.localPosition = cameraPosition;
	}
	//-------------------------------------------------------
	private void FinishPrint() {

		// Pages written to the utility folder are sent to the printer together, after the last
		// page exists.
		if (printTarget == PrintTarget.Print && links.settingsManager.alternativePrint) {
			PrintToUtility();
		}

		onPrint = false;
		
		links.guiManager.CloseWaitWindow();
		
		if (allowClearAfterFinish) {
			ClearMemory(true);
		}
		
		links.cameraManager.SetCameraInEnabled(true);
		links.cameraManager.UpdateCameraView(false);
		
		if (printTarget == PrintTarget.File) {

			if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Terminal) {
				print("FinishPrint");
				links.guiManager.OpenCloseSaveDesignProjectPostInfo(true);
			}
		}
		
		// Destroys the last snapshot texture, which CreateAbstract leaves alive.
		if (abstractRT != null) {
			Destroy(abstractRT);
			abstractRT = null;
		}

		isTerminalMailSend = false;


		if (links.guiManager.guiMode == GUIMode.Terminal && links.settingsManager.allowSaveStatistics) {
			links.statisticsManager.IncreaseCounterForGeneral(1);
		}
		// Collects each collection used in the layout once, so the terminal statistics count one
		// print per collection.
		List<Collection> usedCollections = new List<Collection>();
		List<Collection> allCollections = Parser.GetAllCollectionsForBrands(links.parser.brands);
		foreach(UsedTic ut_temp in links.layouter.usedTics) {
			Collection col = links.parser.GetCollectionByNameAndBrand(ut_temp.tic.ticCollectionName, ut_temp.tic.ticBrandName, allCollections);
			if (col != null) {
				if (!usedCollections.Contains(col)) {
					usedCollections.Add(col);
				}
			}
		}

		if (links.guiManager.guiMode == GUIMode.Terminal && links.settingsManager.allowSaveStatistics) {
			foreach(Collection col in usedCollections) {
				links.statisticsManager.IncreaseCounterForCollection(col, 1, 0);
			}
		}

		print("Печать завершена" +" " +Time.realtimeSinceStartup);

		if (links.guiManager.guiMode == GUIMode.Terminal && printTarget == PrintTarget.Print && links.settingsManager.allowExtraTextForPrint) {
			links.guiManager.OpenClosePrintWarningWindow(true);
		}
	}
	/// <summary>
	/// Frees the page texture and System.Drawing objects; with _finish it also destroys the budget
	/// cell meshes and row backgrounds and clears the row lists.
	/// </summary>
	public void ClearMemory(bool _finish) {
		RenderTexture.active = null;

		lastBackRowColor = 0;

		if (pageTexture) {
			Destroy(pageTexture);
		}
		pageTexture = null;

		if (_finish) {
			for (int i = 0; i < budget_textMeshes.Count; i++) {
				Destroy(budget_textMeshes[i].gameObject);
			}
			budget_textMeshes.Clear();
			
			for (int i = 0; i < budget_back_middles_general.Count; i++) {
				Destroy(budget_back_middles_general[i].gameObject);
			}
			budget_back_middles_general.Clear();
			
			for (int i = 0; i < budget_back_middles_also.Count; i++) {
				Destroy(budget_back_middles_also[i].gameObject);
			}
			budget_back_middles_also.Clear();

			budgetItems_tiles.Clear();
			budgetItems_also.Clear();
		}
		
		if (pageImage != null) {
			pageImage.Dispose();
			pageImage = null;
		}
		if (printDocument != null) {
			printDocument.Dispose();
			printDocument = null;
		}
		if (memoryStream != null) {
			memoryStream.Close();
			memoryStream.Dispose();
			memoryStream = null;
		}

		Resources.UnloadUnusedAssets();
	}
	//-------------------------------------------------------
	public TileInCollection GetTicForTopTitle() {
		TileInCollection ticForTopTitle = null;
		if (links.budgeter.budgetTics.Count > 0) {
			ticForTopTitle = links.budgeter.budgetTics[0].tic;
		} else if (links.parser.selectedCollection.tics.Count > 0) {
			ticForTopTitle = links.parser.selectedCollection.tics[0];
		}

		int maxTilesCount = 0;

		foreach(UsedTic ut_temp in links.budgeter.budgetTics) {
			if (ut_temp.tic.ticType != TicType.Face && ut_temp.tic.ticType != TicType.Floor) {
				continue;
			}

			// Pieces without reserve, e.g. 120 with reserve and 6 reserve count as 114; a larger
			// count replaces the choice only when the current choice or the new tile is Face or
			// Floor.
			int currentCountTiles = ut_temp.countTiles_withReserve-ut_temp.tic.ticReserveCountTiles;
			if (currentCountTiles > maxTilesCount) {
				if (ticForTopTitle != null) {
					if (ticForTopTitle.ticType == TicType.Face || ticForTopTitle.ticType == TicType.Floor) {
						if (ut_temp.tic.ticType == TicType.Face || ut_temp.tic.ticType == TicType.Floor) {
							maxTilesCount = currentCountTiles;
							ticForTopTitle = ut_temp.tic;
						}
					} else {
						maxTilesCount = currentCountTiles;
						ticForTopTitle = ut_temp.tic;
					}
				} else {
					maxTilesCount = currentCountTiles;
					ticForTopTitle = ut_temp.tic;
				}
			}
		}
		return ticForTopTitle;
	}
	//-------------------------------------------------------
	public void UpdatePrinters() {
		List<string> printers = new List<string>();
		try {
			foreach (string printer in PrinterSettings.InstalledPrinters) {
				printers.Add(printer);
			}
			if (currentPrinter == string.Empty) {
				currentPrinter = new PrinterSettings().PrinterName ?? string.Empty;
			}
		} catch (Exception e) {
			print("UpdatePrinters: " +e.Message);
		}
		printers_printersWindow = printers.ToArray();
	}
//-------------------------------------------------------
	public void DemoPrint() {

		if (links.guiManager.guiMode == GUIMode.Online) {
			links.social.designProjectPages_bytes = new byte[countPages][];
		} else if (links.guiManager.guiMode == GUIMode.Mobile  || isTerminalMailSend) {
			links.social.pagesBytes = new byte[countPages][];
		}

		for(int i = 0; i < dummyPrints.Length; i++) {
			currentPageIndex = i;

			pageTexture = dummyPrints[i];
			// The premade textures are not destroyed, and pageTexture is set to null afterwards,
			// so ClearMemory cannot destroy them.
			ConvertTextureToImage(false, (i == 0 || i == 1));

			if (printTarget == PrintTarget.Print) {
				PrintToPaper();
			} else if(printTarget == PrintTarget.File) {
				PrintToFile();
			} else if(printTarget == PrintTarget.Mail) {
				if (onJPG) {
					JPGEncoder encoder = new JPGEncoder(pageTexture, jpgQuality);
					links.social.pagesBytes[currentPageIndex] = encoder.GetBytes();
				} else {
					links.social.pagesBytes[currentPageIndex] = pageTexture.EncodeToPNG();
				}
			}
		}
		pageTexture = null;

		FinishPrint();
	}
//-------------------------------------------------------
	private void printDoc_PrintPage(object sender, PrintPageEventArgs e) {
		
		float l_coef = 39.37008f;//перевод сантиметров в сотые доли дюйма
		float l_x = 21f*l_coef;//размеры бумаги
		float l_y = 29.7f*l_coef;
		
		e.Graphics.DrawImage(pageImage, 0, 0, l_x, l_y);
		pageImage.Dispose();
	}

	/// <summary>
	/// Converts the page texture to a Bitmap through PNG bytes; the Bitmap copy lets the stream and
	/// the decoded image be closed right away.
	/// </summary>
	private void ConvertTextureToImage(bool _allowDestroyTexture, bool _allowRotate) {
		memoryStream = new MemoryStream(pageTexture.EncodeToPNG());
		using (System.Drawing.Image streamImage = System.Drawing.Image.FromStream(memoryStream, true, true)) {
			pageImage = new Bitmap(streamImage);
		}
		memoryStream.Close();
		memoryStream = null;

		if (_allowDestroyTexture) {
			Destroy(pageTexture);
			pageTexture = null;
		}

		if (_allowRotate) {
			pageImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
		}

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Saves the current page as printN.png, e.g. print0.png, either in the utility temp folder or
	/// in this export's timestamp folder, replacing any file with that name.
	/// </summary>
	private void PrintToFile() {
		string pathDir = string.Empty;
		if (printTarget == PrintTarget.Print && links.settingsManager.alternativePrint) {
			pathDir = printerFolderUri +"images_temp" +General.directorySeparator;
		} else {
			pathDir = links.parser.printsFolderUri +dateTime +General.directorySeparator;
		}
	
		string pathFile = pathDir +"print" +currentPageIndex +".png";

		Tools.CreateDirectory(pathDir);
		Tools.DeleteFile(pathFile);
		
		pageImage.Save(pathFile, ImageFormat.Png);
		pageImage.Dispose();

		links.general.lastAnyKeyDownTime = Time.realtimeSinceStartup;	
	}
	/// <summary>
	/// Mobile variant that writes PNG bytes straight from the texture; file names carry the
	/// timestamp and page index.
	/// </summary>
	private void PrintToFile_Mobile() {
		print("PrintToFile_Mobile");
		string pathDir = links.parser.printsFolderUri +dateTime +General.directorySeparator;
		string pathFile = pathDir +"print_" +dateTime +"-" +currentPageIndex +".png";
		print(pathFile);
		Tools.CreateDirectory(pathDir);
		Tools.DeleteFile(pathFile);

		Tools.WriteAllBytes(pathFile, pageTexture.EncodeToPNG());
		links.general.lastAnyKeyDownTime = Time.realtimeSinceStartup;	
	}
	/// <summary>
	/// Sends the current page to the selected printer as its own document; when no printer is
	/// selected, the document keeps the system default.
	/// </summary>
	private void PrintToPaper() {
		printDocument = new PrintDocument();
		
		printDocument.DocumentName = "prinevel_" +currentPageIndex;
		printDocument.OriginAtMargins = false;
		printDocument.PrintPage += new PrintPageEventHandler(this.printDoc_PrintPage);

		if (currentPrinter != string.Empty) {
			printDocument.PrinterSettings.PrinterName = currentPrinter;
		}

		printDocument.Print();

		links.general.lastAnyKeyDownTime = Time.realtimeSinceStartup;	
	}

	/// <summary>
	/// Starts the external print utility, hidden and without waiting for it, with every PNG in its
	/// temp folder.
	/// </summary>
	private void PrintToUtility() {

		string[] printImagesTemp = Tools.GetFilesFromDirectory(printerFolderUri +"images_temp" +General.directorySeparator, "*.png", SearchOption.TopDirectoryOnly);
		string printImageUri = string.Empty;
		for (int i = 0; i < printImagesTemp.Length; i++) {
			printImageUri = printImageUri +"\"" +printImagesTemp[i].Replace("\"", string.Empty) +"\";";
		}
		// Arguments look like imageUri:"<dir>print0.png";"<dir>print1.png"; printerName:"<name>",
		// with any double quotes removed from paths and name.
		string arguments = "imageUri:" +printImageUri +" printerName:\"" +(currentPrinter ?? string.Empty).Replace("\"", string.Empty) +"\"";
		string printerFileUri = printerFolderUri +"Prinevel_Printer.exe";
		print(printerFileUri);


		ProcessStartInfo info = new ProcessStartInfo(printerFileUri, arguments);
		info.WindowStyle = ProcessWindowStyle.Hidden;
		Process.Start(info);
	}
	//-------------------------------------------------------
	public void OpenPrintsDirectory() {
		// Opens the prints folder through a file URL with the system's default handler.
		Application.OpenURL("file://" +links.parser.printsFolderUri);
	}
}
