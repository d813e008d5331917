/*
 * Saves the room design as an XML-serialized SaveObject in a zip archive, with PNG images of the
 * used tiles, and rebuilds the scene from such an archive. It also keeps the list of saves, either
 * from the archives on disk or from a server script. Save copies the state of the room creator,
 * walls, tiles, borders, pannos, items, pinned palette and camera into saveObject, and UploadSave
 * writes the archive and refreshes the list through CheckSaves_offline. Load does the reverse: it
 * reads the XML, gets every distinct saved tile from the server or from the archive, then rebuilds
 * the room, walls, items, tiles and their cross-references in a fixed order. Save times and user
 * names are cached in a text list file beside the archives, and displayedSaves is a filtered,
 * sorted view of saves. The onLoad and onCheck flags stay raised while the matching coroutine
 * runs.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using System.Xml.Serialization;
using HtmlAgilityPack;
using Ionic.Zip;

/// <summary>
/// A MonoBehaviour so that its long operations can run as coroutines started with StartCoroutine.
/// Every method reaches the other managers through links, so that reference must be set before any
/// call.
/// </summary>
public class Saver : MonoBehaviour
{
    /// <summary>
    /// Hub of references to the GUI, room creator, layouter, parser, camera and settings managers.
    /// Nearly every method dereferences it.
    /// </summary>
    public Links links;
    [HideInInspector]
    public string savesFolderUri = string.Empty;
    [HideInInspector]
    public string savesListFileUri = string.Empty;
    [HideInInspector]
    public string saveName = "save_01";
    [HideInInspector]
    public string userName = string.Empty;
    [HideInInspector]
    public List<SaveEntry> saves = new List<SaveEntry>();
    /// <summary>
    /// Shared holder for save data. Save fills it and then replaces it with an empty instance. Load
    /// leaves the loaded data in it. GetSaveEntryInfo also overwrites it with each archive it
    /// reads.
    /// </summary>
    public SaveObject saveObject;
    [HideInInspector]
    public bool onLoad;
    [HideInInspector]
    public bool onCheck;
    /// <summary>
    /// Scratch slot reused across Load's steps for the most recently resolved tile descriptor.
    /// </summary>
    private TileInCollection returnedTic;
    /// <summary>
    /// Result slot of RequestTicByName_online. It is reset to null when a request starts and holds
    /// a descriptor only after a successful, non-empty response. Callers read it after yielding on
    /// the coroutine.
    /// </summary>
    private TileInCollection requestedTic_online;
    /// <summary>
    /// Descriptors built from server responses during Load. Their textures are destroyed at the
    /// start of the next Load, except for dummy ones.
    /// </summary>
    public List<TileInCollection> tics_loadedFromServer = new List<TileInCollection>();
    /// <summary>
    /// Descriptors rebuilt from the data and images stored in a save archive, used when the server
    /// does not supply the tile. Like tics_loadedFromServer, their textures are destroyed on the
    /// next Load.
    /// </summary>
    public List<TileInCollection> tics_restored = new List<TileInCollection>();
    [HideInInspector]
    public string savesFilterString = string.Empty;
    [HideInInspector]
    public string saveXML = string.Empty;

    /// <summary>
    /// UploadSave removes every occurrence of each of these strings from saveName before it builds
    /// the archive path. For example, "my.save,1" becomes "mysave1".
    /// </summary>
    private string[] illegarCharacterForNames = new string[]
    {
        "/",
        "\\",
        ":",
        "*",
        "?",
        "\"",
        "<",
        ">",
        "|",
        ".",
        ",",
        ";"
    };

    /// <summary>
    /// 0 sorts the displayed saves by name, 1 by date. Any other value keeps the filtered order.
    /// </summary>
    public int savesSortMode = 1;
    /// <summary>
    /// Filtered and sorted view built by CreateDisplayedSavesList. It holds the same SaveEntry
    /// objects as saves, so changing an entry through either list affects both.
    /// </summary>
    public List<SaveEntry> displayedSaves = new List<SaveEntry>();
    public string savedWorkProjectIndex_Syravia = string.Empty;
    public string workProjectIndexForLoad_Syravia = string.Empty;

    /// <summary>
    /// Rebuilds saves from the zip archives on disk, fills in each entry's time and user, then
    /// picks a default saveName. _mode 0 makes a fresh time-based name for saving. _mode 1
    /// preselects the first entry for loading. Any other mode leaves saveName unchanged.
    /// </summary>
    public void CheckSaves_offline (int _mode)
    {
        // The list file path is rebuilt from the folder on every call, so a change to
        // savesFolderUri takes effect here.
        links.saver.savesListFileUri = links.saver.savesFolderUri + "SavesList.txt";

        // On a save-mode call with no list file, ConvertOldSaves is started. It waits two frames
        // before it reads anything, so it runs after this method has already returned, and it
        // writes the list file from every archive.
        if (_mode==0 && !Tools.FileExists(savesListFileUri)) StartCoroutine(ConvertOldSaves());

        // The list is rebuilt from the archives that actually exist. Lines in the list file with
        // no matching archive are therefore dropped.
        saves.Clear();
        Tools.CreateDirectory(savesFolderUri);
        string[] saveFiles = Tools.GetFilesFromDirectory(savesFolderUri, "*.zip");
        foreach (string saveFile in saveFiles)
        {
            // At first only the name is known, taken from the file name with ".zip" removed. Time
            // and user come later, from the list file or from the archive itself.
            saves.Add(new SaveEntry(string.Empty, Path.GetFileName(saveFile).Replace(".zip",string.Empty), string.Empty) );
        }

        //Получаем информацию о сохранениях
        if (Tools.FileExists(savesListFileUri))
        {
            // Starts as a copy of every entry. Each entry found in the list file is removed, so
            // what remains are archives the list file does not know about.
            List<SaveEntry> savesRemained = new List<SaveEntry>(saves);
            string str_1 = Tools.ReadAllText(savesListFileUri);
            if (str_1 != string.Empty)
            {
                // List file format: one save per CRLF-separated line, written as name, time and
                // user joined by "_-_". A line that does not split into exactly three parts is
                // skipped. For example, "a_-_b_-_c" gives three parts and is used.
                string[] subparts_string = str_1.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string subpart_string in subparts_string)
                {
                    string[] partStrings = subpart_string.Split(new string[] { "_-_" }, StringSplitOptions.None);
                    if (partStrings.Length != 3) continue;
                    foreach (SaveEntry save in saves)
                    {
                        // Names are compared exactly, and only the first entry with that name
                        // receives the time and user.
                        if (save.saveName == partStrings[0])
                        {
                            save.saveTime = partStrings[1];
                            save.userName = partStrings[2];
                            savesRemained.Remove(save);
                            break;
                        }
                    }
                }
            }

            // Only unlisted archives are opened. Each one is decompressed and its XML deserialized
            // by GetSaveEntryInfo, which is much slower than reading the list file.
            foreach (SaveEntry save in savesRemained)
            {
                GetSaveEntryInfo(save);
            }

            // Rewrites the list file from the merged entries. Stale lines disappear and newly
            // found archives are cached, so the next call can skip opening them.
            SaveSavesToList(saves);
        }

        if (_mode == 0)
        {
            // Default save name is the current local time in a day-month-year_hour-minute-second
            // pattern. The loop makes one pass and appends "a" whenever an entry equals the
            // current candidate. With entries [X, Xa] in that order and X as the time string, the
            // result is "Xaa".
            saveName = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");
            foreach (SaveEntry save in saves)
            {
                if (save.saveName == saveName) saveName = saveName + "a";
            }
        }
        else if (_mode == 1)
        {
            // Preselects the first entry in saves order, which is the file enumeration order and
            // not the sorted display order.
            if(saves.Count > 0)  saveName = saves[0].saveName;
        }

        CreateDisplayedSavesList();
    }

    //Проверяем существующие сохранения
    public IEnumerator CheckSaves_online ()
    {
        onCheck = true;
        WWWForm form = new WWWForm();
        form.AddField("reason", "getListSavedProjects");
        form.AddField("userName", userName);
        form.AddField("saveName", string.Empty);
        form.AddField("saveTime", string.Empty);
        WWW www = new WWW(links.settingsManager.storeScriptUri, form);
        yield return www;
        // A null or empty error counts as success. On failure saves is not cleared, so the
        // previous list stays in place and is only re-filtered below.
        if (www.error == null || www.error == string.Empty)
        {
            print(www.text);
            saves.Clear ();
            // Each CRLF-separated response line is split on ';'. The first field goes into the
            // constructor position that CheckSaves_offline fills with the archive name, and the
            // third and second fields go into the other two positions. A line with fewer than
            // three fields throws IndexOutOfRangeException.
            string[] subparts = www.text.Split (new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string subpart in subparts)
            {
                string[] parts = subpart.Split (new string[] { ";" }, StringSplitOptions.None);
                saves.Add (new SaveEntry (parts [2].Trim (), parts [0].Trim (), parts [1].Trim ()));
            }
        }
        else
        {
            print(www.error);
        }

        // guiManager's window flags play the role of _mode here: the save window gets a new
        // time-based name and the load window preselects the first save.
        if (links.guiManager.onShowSaveProjectWindow)
        {
            saveName = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");
            foreach (SaveEntry save in saves)
            {
                if (save.saveName == saveName) saveName = saveName + "a";
            }
        }
        else if (links.guiManager.onShowLoadProjectWindow)
        {
            if(saves.Count > 0)  saveName = saves[0].saveName;
        }

        CreateDisplayedSavesList();
        // The wait window is closed only if one is shown, because this coroutine also runs on its
        // own without a wait window, not only from DeleteSave_online.
        if (links.guiManager.onShowWaitWindow) links.guiManager.CloseWaitWindow();
        onCheck = false;
    }

    /// <summary>
    /// Rebuilds displayedSaves from saves. Entries are kept when the filter is empty or when the
    /// lowercased name contains the lowercased filter. The result is then sorted by savesSortMode.
    /// </summary>
    public void CreateDisplayedSavesList()
    {
        displayedSaves.Clear();
        foreach (SaveEntry save in links.saver.saves)
        {
            if (links.saver.savesFilterString == string.Empty || save.saveName.ToLower().Contains(links.saver.savesFilterString.ToLower()))
            {
                displayedSaves.Add(save);
            }
        }

        if (savesSortMode == 0)
        {
            displayedSaves.Sort(new SavesComparerByName());
        }
        else if (savesSortMode == 1)
        {
            displayedSaves.Sort(new SavesComparerByDate());
        }
    }


    /// <summary>
    /// Copies the current scene into a new saveObject and serializes it to XML. With _uploadSave
    /// true, the bytes are handed to UploadSave, which writes the zip archive. Otherwise only
    /// saveXML is filled. Walls are always recorded with the walls_all list first and the mini
    /// walls after it, and Load depends on that order to pair array slots with walls.
    /// </summary>
    public IEnumerator Save (bool _uploadSave)
    {
        // One frame, then the wait window, then three end-of-frame yields, so the wait window is
        // drawn before the long synchronous capture below blocks the frame.
        yield return null;
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт сохранение проекта"));
        for (int i=0; i<3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        saveObject = new SaveObject();
        saveXML = string.Empty;

        //Save Sanviz Version
        saveObject.sanvizVersion = links.general.currentVersion;

        //Save NamesSave
        saveObject.saveName = saveName;
        // Saved with the same time pattern as default names. This is the time CheckSaves_offline
        // later reads back for the list.
        saveObject.saveTime = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");
        saveObject.userName = userName;

        //Save RoomMode
        saveObject.roomMode = links.roomCreator.roomMode;
        //Save KitchenCreateStep
        saveObject.kitchenCreateStep = links.roomCreator.kitchenCreateStep;

        //Save IdStandartRoom
        saveObject.standartRoom = links.roomCreator.selectedStandartRoom;
        //Save RoomSizes
        saveObject.roomDrawed = links.roomCreator.roomDrawed;
        saveObject.wallsHeight = links.roomCreator.wallsHeight;
        // A new array is filled element by element, so later edits to the GUI's roomSizes array do
        // not change the captured values.
        saveObject.roomSizes = new string[links.guiManager.roomSizes.Length];
        for (int i = 0; i < links.guiManager.roomSizes.Length; i++)
        {
            saveObject.roomSizes[i] = links.guiManager.roomSizes[i];
        }

        //Save RoomPointsPosition
        saveObject.pointsPosition = new Vector3[links.roomCreator.roomPoints.Count];
        for (int i = 0; i < links.roomCreator.roomPoints.Count; i++)
        {
            saveObject.pointsPosition[i] = links.roomCreator.roomPoints[i].transform.position;
        }

        //Save Collection
        saveObject.selectedBrand = links.parser.selectedCollection.brandName;
        saveObject.selectedCollection = links.parser.selectedCollection.collectionName;

        //Save RoomItemsSize
        saveObject.itemsSize = new Vector4[links.roomCreator.roomItems.Count];
        saveObject.item_allowLayoutForItem = new bool[links.roomCreator.roomItems.Count];
        saveObject.item_allowLayoutBehindItem = new bool[links.roomCreator.roomItems.Count];
        saveObject.item_allowLayoutUnderItem = new bool[links.roomCreator.roomItems.Count];
        for (int i = 0; i < links.roomCreator.roomItems.Count; i++)
        {
            saveObject.itemsSize[i] = links.roomCreator.roomItems[i].roomItemSize;
            saveObject.item_allowLayoutForItem[i] = links.roomCreator.roomItems[i].allowLayoutForItem;
            saveObject.item_allowLayoutBehindItem[i] = links.roomCreator.roomItems[i].allowLayoutBehindItem;
            saveObject.item_allowLayoutUnderItem[i] = links.roomCreator.roomItems[i].allowLayoutUnderItem;
        }

        //Save ItemsPosition_Angle_Scale
        saveObject.items = new SaveObject.SaveItem[links.roomCreator.items.Count];
        for (int i = 0; i < links.roomCreator.items.Count; i++)
        {
            saveObject.items[i] = new SaveObject.SaveItem (links.roomCreator.items[i]);
        }

        //Save PinnedTics
        saveObject.pinnedTics = new SaveObject.SaveTileInCollection[links.guiManager.ticCellsPalette_pinned.Count];
        for (int i = 0; i < links.guiManager.ticCellsPalette_pinned.Count; i++)
        {
            saveObject.pinnedTics[i] = new SaveObject.SaveTileInCollection (links.guiManager.ticCellsPalette_pinned[i].tic);
        }

        //Save Camera
        saveObject.cameraPosition = links.cameraManager.camera_in.transform.position;
        saveObject.cameraAngle = links.cameraManager.camera_in.transform.eulerAngles;
        saveObject.cameraSizeForDrawRoom = links.cameraManager.cameraSizeForDrawRoom;

        //Save MiniWalls
        List<Wall> walls_all = links.roomCreator.GetWalls( GetWallsMode.All );
        List<Wall> miniWalls = links.roomCreator.GetWalls( GetWallsMode.Mini );
        saveObject.miniWalls = new SaveObject.SaveMiniWall[miniWalls.Count];
        for (int i=0; i<miniWalls.Count; i++)
        {
            Wall miniWall = miniWalls[i];
            saveObject.miniWalls[i] = new SaveObject.SaveMiniWall();
            saveObject.miniWalls[i].name = miniWall.name;
            saveObject.miniWalls[i].position = miniWall.transform.position;
            saveObject.miniWalls[i].angle = miniWall.transform.eulerAngles;
            saveObject.miniWalls[i].scale = miniWall.transform.localScale;
            saveObject.miniWalls[i].isMiniWall = miniWall.isMiniWall;
            saveObject.miniWalls[i].miniWallIndex = miniWall.miniWallIndex;
            saveObject.miniWalls[i].layoutOrientation = miniWall.layoutOrientation;
            saveObject.miniWalls[i].miniWall_item = miniWall.miniWall_item.name;
            // Neighbour links are stored as wall names, with an empty string for a missing
            // neighbour, because Load recreates the walls and relinks them by name.
            saveObject.miniWalls[i].prevWall = miniWall.prevWall != null ? miniWall.prevWall.name : string.Empty;
            saveObject.miniWalls[i].nextWall = miniWall.nextWall != null ? miniWall.nextWall.name : string.Empty;
        }

        //Save TilesRootsInfo
        int wallsTotalCount = walls_all.Count + miniWalls.Count;
        saveObject.tilesRoots_position = new Vector3[wallsTotalCount];
        saveObject.tilesRoots_angle = new Vector3[wallsTotalCount];
        saveObject.tilesRoots_sideBorders_position = new Vector3[wallsTotalCount];
        saveObject.tilesRoots_sideBorders_angle = new Vector3[wallsTotalCount];
        for (int i = 0; i < walls_all.Count; i++)
        {
            Wall wall = walls_all[i];
            saveObject.tilesRoots_position[i] = wall.tilesRoot.position;
            saveObject.tilesRoots_angle[i] = wall.tilesRoot.eulerAngles;
            saveObject.tilesRoots_sideBorders_position[i] = wall.tilesRoot_sideBorders.position;
            saveObject.tilesRoots_sideBorders_angle[i] = wall.tilesRoot_sideBorders.eulerAngles;
        }
        for (int i = walls_all.Count; i < walls_all.Count + miniWalls.Count; i++)
        {
            Wall wall = miniWalls[i - walls_all.Count];
            saveObject.tilesRoots_position[i] = wall.tilesRoot.position;
            saveObject.tilesRoots_angle[i] = wall.tilesRoot.eulerAngles;
            saveObject.tilesRoots_sideBorders_position[i] = wall.tilesRoot_sideBorders.position;
            saveObject.tilesRoots_sideBorders_angle[i] = wall.tilesRoot_sideBorders.eulerAngles;
        }

        //Save Walls Creation Properties
        saveObject.walls_specialHeight = new float[wallsTotalCount];
        saveObject.walls_wallThickness = new WallThickness[wallsTotalCount];
        saveObject.walls_tilesInterval = new float[wallsTotalCount];
        saveObject.walls_tilesIntervalColor = new Color[wallsTotalCount];
        saveObject.walls_layoutOrientation = new string[wallsTotalCount];
        List<SaveObject.SaveHollow> saveHollows = new List<SaveObject.SaveHollow>();
        for (int i = 0; i < walls_all.Count; i++)
        {
            Wall wall = walls_all[i];
            saveObject.walls_specialHeight[i] = wall.specialHeight;
            saveObject.walls_wallThickness[i] = wall.wallThickness;
            saveObject.walls_tilesInterval[i] = wall.tilesInterval;
            saveObject.walls_tilesIntervalColor[i] = wall.tilesIntervalColor;
            saveObject.walls_layoutOrientation[i] = wall.layoutOrientation.ToString();
            // Hollows from every wall are flattened into one array. Load finds each hollow's wall
            // again through the wall name that SaveHollow stores.
            foreach (Hollow hollow in wall.hollows)
            {
                SaveObject.SaveHollow saveHollow = new SaveObject.SaveHollow (hollow);
                saveHollows.Add(saveHollow);
            }
        }
        saveObject.walls_hollows = saveHollows.ToArray();

        //Save Tiles
        foreach (Wall wall in walls_all)
        {
            foreach (Tile tile in wall.tiles)
            {
                saveObject.tiles.Add(new SaveObject.SaveTile (tile));
            }
        }
        foreach (Wall wall in miniWalls)
        {
            foreach (Tile tile in wall.tiles)
            {
                saveObject.tiles.Add(new SaveObject.SaveTile (tile));
            }
        }

        //Save BorderRows
        foreach (Wall wall in walls_all)
        {
            foreach (BorderRow borderRow in wall.borderRows)
            {
                saveObject.borderRows.Add(new SaveObject.SaveBorderRow (borderRow));
            }
        }
        foreach (Wall wall in miniWalls)
        {
            foreach (BorderRow borderRow in wall.borderRows)
            {
                saveObject.borderRows.Add(new SaveObject.SaveBorderRow (borderRow));
            }
        }

        //Save BorderCrosses
        foreach (Wall wall in walls_all)
        {
            foreach (BorderCross borderCross in wall.borderCrosses)
            {
                saveObject.borderCrosses.Add(new SaveObject.SaveBorderCross (borderCross));
            }
        }
        foreach (Wall wall in miniWalls)
        {
            foreach (BorderCross borderCross in wall.borderCrosses)
            {
                saveObject.borderCrosses.Add(new SaveObject.SaveBorderCross (borderCross));
            }
        }

        //Save SaveCornerBorderRect2
        foreach (Wall wall in walls_all)
        {
            foreach (CornerBorderRect cornerBorderRect in wall.cornerBorderRects)
            {
                saveObject.cornerBorderRects.Add(new SaveObject.SaveCornerBorderRect (cornerBorderRect));
            }
        }
        foreach (Wall wall in miniWalls)
        {
            foreach (CornerBorderRect cornerBorderRect in wall.cornerBorderRects)
            {
                saveObject.cornerBorderRects.Add(new SaveObject.SaveCornerBorderRect (cornerBorderRect));
            }
        }

        //Save Pannos
        foreach (Wall wall in walls_all)
        {
            foreach (Panno panno in wall.pannos)
            {
                saveObject.pannos.Add(new SaveObject.SavePanno(panno, wall.name, panno.pannoTiles[0].tic, panno.pannoCountX, panno.pannoCountY, panno.pannoOrientation, panno.pannoTileSize));
            }
        }
        foreach (Wall wall in miniWalls)
        {
            foreach (Panno panno in wall.pannos)
            {
                saveObject.pannos.Add(new SaveObject.SavePanno(panno, wall.name, panno.pannoTiles[0].tic, panno.pannoCountX, panno.pannoCountY, panno.pannoOrientation, panno.pannoTileSize));
            }
        }
            

        // XML is written in memory as UTF-8 with two-space indentation. The bytes are later either
        // put into the archive or decoded into saveXML.
        MemoryStream ms = new MemoryStream();
        XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
        xtw.Formatting = Formatting.Indented;
        xtw.Indentation = 2;
        try
        {
            // A SerializationException is logged and rethrown, which ends the coroutine at this
            // point.
            XmlSerializer xml = new XmlSerializer(typeof(SaveObject));
            xml.Serialize(xtw, saveObject);
            print("Serialize Done");
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            print("Failed to serialize. Reason: " + e.Message);
            throw;
        }

        // BaseStream is the MemoryStream given to the writer, so this only re-reads the same
        // stream through the writer.
        ms = (MemoryStream)xtw.BaseStream;


        // The upload branch passes both streams on, and UploadSave closes them after the archive
        // is written.
        if (_uploadSave)
        {
            yield return StartCoroutine(UploadSave (ms, xtw));
        }
        else
        {
            saveXML = System.Text.Encoding.UTF8.GetString(ms.ToArray ());
            ms.Close();
            xtw.Close();
            // A fresh instance drops the references the captured snapshot held to scene data once
            // serialization is done.
            saveObject = new SaveObject ();
        }
    }

    /// <summary>
    /// Writes the serialized save as savesFolderUri/saveName.zip. The archive holds one XML entry
    /// and one PNG entry per used tile that has a real texture. Afterwards it closes the streams,
    /// resets saveObject, refreshes the saves list in save mode and closes the wait window.
    /// </summary>
    IEnumerator UploadSave (MemoryStream _ms, XmlTextWriter _xtw)
    {
        // Each illegal string is removed one occurrence at a time until none is left, so the
        // sanitized name is used both for the archive and for the XML entry name inside it.
        foreach (string illegarCharacterForName in illegarCharacterForNames)
        {
            while (saveName.IndexOf(illegarCharacterForName) != -1)
            {
                saveName = saveName.Remove(saveName.IndexOf(illegarCharacterForName), 1);
            }
        }

        yield return null;

        Tools.CreateDirectory(savesFolderUri);
        //Создание архива проекта
        string zipUri = savesFolderUri + General.directorySeparator + saveName + ".zip";
        print(zipUri);
        // Deletes any archive of the same name first. Otherwise the ZipFile constructor would open
        // that archive and the new save would keep entries from the earlier one.
        Tools.DeleteFile(zipUri);
        ZipFile zip = new ZipFile(zipUri, System.Text.Encoding.UTF8);
        // The XML entry is named after the save. GetSaveEntryInfo and Load read the first entry
        // whose file name contains ".xml".
        zip.AddEntry(saveName + ".xml", _ms.ToArray());

        // Each used tile is stored under "/t/" plus its ticID so that Load can restore its image
        // if the tile is later missing from the catalog and the server. Dummy textures are
        // skipped.
        foreach (UsedTic element in links.layouter.usedTics)
        {
            if (element.tic.ticIsDummyTexture) continue;
            string entryFileUri = "/t/" + element.tic.ticID;
            try
            {
                Texture2D texture = null;
                // The horizontal texture is used only when the tile starts horizontal and that
                // texture exists. Every other case uses the vertical texture.
                if (element.tic.ticImageStartOrientation == LayoutOrientation.Horizontal && element.tic.ticTexture_horizontal != null)
                {
                    texture = element.tic.ticTexture_horizontal;
                }
                else
                {
                    texture = element.tic.ticTexture_vertical;
                }
                zip.AddEntry(entryFileUri, texture.EncodeToPNG());
            }

            catch
            {
            }
        }

        //Сохраняем архив
        zip.Save();	
        zip.Dispose();

        //Обновляем массив сохранений
        _ms.Close();
        _xtw.Close();

        saveObject = new SaveObject ();
        // Runs after the archive is saved so the new file is listed. Mode 0 also picks a fresh
        // default name for the next save.
        CheckSaves_offline (0);

        links.guiManager.CloseWaitWindow();
    }

    /// <summary>
    /// Linear search for a descriptor equal on name, brand, collection, ID and orientation string.
    /// Load uses it to build a duplicate-free list, at a cost quadratic in the number of saved
    /// descriptors.
    /// </summary>
    bool SavedTicsListContainTic(List<SaveObject.SaveTileInCollection> _list, SaveObject.SaveTileInCollection _tic)
    {
        foreach (SaveObject.SaveTileInCollection t in _list)
        {
            if(t.ticName == _tic.ticName && 
                t.ticBrandName == _tic.ticBrandName && 
                t.ticCollectionName == _tic.ticCollectionName && 
                t.ticID == _tic.ticID && 
                t.ticOrientation == _tic.ticOrientation)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Opens one archive and copies the user name and save time from its XML into the entry. A
    /// missing archive returns with the entry unchanged. An archive that fails to open gets a fixed
    /// placeholder user and an empty time. Deserializing overwrites the shared saveObject as a side
    /// effect.
    /// </summary>
    void GetSaveEntryInfo (SaveEntry _saveEntry)
    {
        string zipUri = savesFolderUri + General.directorySeparator + _saveEntry.saveName + ".zip";
        if (!Tools.FileExists(zipUri))
        {
            return;
        }

        ZipFile zip = null;
        try
        {
            // Any exception while opening the archive is swallowed and leaves zip null, which
            // selects the placeholder branch below.
            zip = new ZipFile(zipUri, System.Text.Encoding.UTF8);
        }

        catch
        {
        }

        if (zip != null)
        {
            List<ZipEntry> entriesList = new List<ZipEntry>(zip.Entries);
            foreach (ZipEntry entry in entriesList)
            {
                // Only the first entry whose name contains ".xml" is deserialized, and the loop
                // breaks after it.
                if (entry.FileName.Contains(".xml"))
                {
                    MemoryStream output = new MemoryStream();
                    entry.Extract(output);			
                    // The stream is rewound after extraction because Extract leaves the position
                    // at the end of the written data.
                    output.Seek(0, System.IO.SeekOrigin.Begin);
                    StreamReader reader = new StreamReader(output, System.Text.Encoding.UTF8);
                    try
                    {
                        XmlSerializer xml = new XmlSerializer(typeof(SaveObject));
                        saveObject = (SaveObject)xml.Deserialize(reader);
                    }
                    catch (System.Runtime.Serialization.SerializationException e)
                    {
                        Debug.Log("Failed to deserialize. Reason: " + e.Message);
                        throw;
                    }
                    output.Close();
                    reader.Close();
                    break;
                }
            }


            _saveEntry.userName = saveObject.userName;
            _saveEntry.saveTime = saveObject.saveTime;
        }
        else
        {
            print("Zip is null: " + _saveEntry.saveName);
            _saveEntry.userName = "неизвестно";
            _saveEntry.saveTime = string.Empty;
        }
    }

    /// <summary>
    /// Rebuilds a whole project from savesFolderUri/saveName.zip. The steps run in this order:
    /// release old textures, read the XML, resolve every saved tile descriptor from the server or
    /// the archive, switch collection, rebuild the room and walls, restore items, recreate tiles
    /// and their links, rebuild border rows, crosses and pannos, then restore camera and budget.
    /// Later steps look tiles and walls up by name, so the order must be kept.
    /// </summary>
    public IEnumerator Load ()
    {
        onLoad = true;
        yield return null;
        print("Load Project: " + saveName);
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка проекта"));
        // Three end-of-frame yields so the wait window is drawn before the long rebuild starts.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        saveObject = new SaveObject();


        //Очищаем список плиток
        foreach (TileInCollection tic in tics_loadedFromServer)
        {
            if (!tic.ticIsDummyTexture)
            {
                if(tic.ticTexture_vertical != null) Destroy(tic.ticTexture_vertical);
                if(tic.ticTexture_horizontal != null) Destroy(tic.ticTexture_horizontal);
            }
        }
        foreach (TileInCollection tic in tics_restored)
        {
            if (!tic.ticIsDummyTexture)
            {
                if(tic.ticTexture_vertical != null) Destroy(tic.ticTexture_vertical);
                if(tic.ticTexture_horizontal != null) Destroy(tic.ticTexture_horizontal);
            }
        }
        tics_loadedFromServer.Clear();
        tics_restored.Clear();

        //Combine Uri для сейва
        string fullFileName = savesFolderUri + General.directorySeparator + saveName + ".zip";
        //Если файл не существует
        if (!Tools.FileExists(fullFileName))
        {
            links.guiManager.CloseWaitWindow();
            links.guiManager.OpenCloseLoadProjectWindow(true);
            yield break;
        }
        //Читаем архив
        ZipFile zip = new ZipFile(fullFileName, System.Text.Encoding.UTF8);
        List<ZipEntry> entriesList = new List<ZipEntry>(zip.Entries);
        foreach (ZipEntry entry in entriesList)
        {
            if (entry.FileName.Contains(".xml"))
            {
                MemoryStream output = new MemoryStream();
                entry.Extract(output);			
                output.Seek(0, System.IO.SeekOrigin.Begin);
                StreamReader reader = new StreamReader(output, System.Text.Encoding.UTF8);
                try
                {
                    XmlSerializer xml = new XmlSerializer(typeof(SaveObject));
                    saveObject = (SaveObject)xml.Deserialize(reader);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    Debug.Log("Failed to deserialize. Reason: " + e.Message);
                    throw;
                }
                output.Close();
                reader.Close();
                break;
            }
        }
        //Если версия сейва не определена
        if (saveObject.sanvizVersion == string.Empty)
        {
            saveObject.sanvizVersion = "01.01.1900";
        }

        //Составляем список плиток, которые надо получить с сервера
        tics_loadedFromServer.Clear();
        // Collects each distinct descriptor the save refers to: non-dummy tiles, pinned palette
        // tiles, border rows, and both tiles of every border cross. Each one is resolved once, in
        // the loop below.
        List<SaveObject.SaveTileInCollection> saveTics = new List<SaveObject.SaveTileInCollection>();
        //Из сохранённых списков Tiles
        foreach (SaveObject.SaveTile tile in saveObject.tiles)
        {
            if (tile.isDummy) continue;
            if (SavedTicsListContainTic(saveTics, tile.tic) == false)
            {
                saveTics.Add(tile.tic);
            }
        }
        //Из pinnedTics
        foreach (SaveObject.SaveTileInCollection tic in saveObject.pinnedTics)
        {
            if (SavedTicsListContainTic(saveTics, tic) == false)
            {
                saveTics.Add(tic);
            }
        }
        //Из BorderRows
        foreach (SaveObject.SaveBorderRow borderRow in saveObject.borderRows)
        {
            if (SavedTicsListContainTic(saveTics, borderRow.tic) == false)
            {
                saveTics.Add(borderRow.tic);
            }
        }
        //Из BorderCrosses
        foreach (SaveObject.SaveBorderCross borderCross in saveObject.borderCrosses)
        {
            if (SavedTicsListContainTic(saveTics, borderCross.tic_horizontal) == false)
            {
                saveTics.Add(borderCross.tic_horizontal);
            }
            if (SavedTicsListContainTic(saveTics, borderCross.tic_vertical) == false)
            {
                saveTics.Add(borderCross.tic_vertical);
            }
        }

        //Получаем с сервера плитки и сверяем их данные с данными плиток из сохранения
        foreach (SaveObject.SaveTileInCollection tic in saveTics)
        {
            returnedTic = null;
            if (links.guiManager.guiMode == GUIMode.Online)
            {
                yield return StartCoroutine (RequestTicByName_online (tic.ticBrandName, tic.ticCollectionName, tic.ticName, tic.ticID));
                returnedTic = requestedTic_online;
            }

            if (returnedTic != null)
            {
                // The server supplies catalog data, but the size and orientation saved with the
                // project win. Enum.Parse throws if the saved orientation name is not a
                // LayoutOrientation value.
                returnedTic.ticSize = tic.ticSize;
                returnedTic.ticOrientation = (LayoutOrientation)Enum.Parse ( typeof ( LayoutOrientation ), tic.ticOrientation );
                tics_loadedFromServer.Add(returnedTic);
            }

            else
            {
                //На случай, если файл плитки удалён - загружаем изображение из zip-архива с сейвом
                returnedTic = RestoreTicFromSave(tic, zip);

                // Attempts to load the image of the descriptor rebuilt from the archive. If both
                // textures are still null afterwards, the shared default texture is used and the
                // descriptor is marked dummy.
                yield return StartCoroutine ( links.parser.LoadTileImage ( returnedTic, new Collection(), false, false, false, false ) );
                if ((returnedTic.ticTexture_horizontal == null) && (returnedTic.ticTexture_vertical == null))
                {
                    returnedTic.ticTexture_horizontal = links.parser.tileTextureDefault;
                    returnedTic.ticTexture_vertical = links.parser.tileTextureDefault;
                    returnedTic.ticIsDummyTexture = true;
                }
                tics_restored.Add(returnedTic);
            }
        }

        //Если сохранена плейсхолдер-плитка (колекция была удалена из xml файла)
        if (saveObject.selectedCollection == string.Empty)
        {
            //Пробуем взять дескриптор бренда и коллекции из первой плитку
            if (saveTics.Count > 0)
            {
                saveObject.selectedBrand = saveTics[0].ticBrandName;
                saveObject.selectedCollection = saveTics[0].ticCollectionName;
            }
            //Если и это не получится - ставим первую коллекцию
            if (saveObject.selectedCollection == string.Empty && links.parser.brands.Count > 0 && links.parser.brands[0].collections.Count > 0)
            {
                saveObject.selectedBrand = links.parser.brands[0].brandName;
                saveObject.selectedCollection = links.parser.brands[0].collections[0].collectionName;
            }
        }

        // Online mode switches both the left-panel brand and the collection. PC and the
        // offline/mobile modes only switch the collection, and only when it is found.
        if (links.guiManager.guiMode == GUIMode.Online)
        {
            Brand foundedBrand = links.parser.GetBrandByName(saveObject.selectedBrand, links.parser.brands);
            //Меняем бренд в левой панели
            yield return StartCoroutine ( links.general.ChangeBrandForLeftPanelOfMainScreen(foundedBrand) );
            //Меняем выбранную коллекцию на стороне парсера
            Collection foundedCollection = links.parser.GetCollectionByNameAndBrand(saveObject.selectedCollection, saveObject.selectedBrand, Parser.GetAllCollectionsForBrands(links.parser.brands));
            yield return StartCoroutine ( links.general.ChangeCollectionWrapper_Online(foundedCollection, true, true, false) );
        }
        else if (links.guiManager.guiMode == GUIMode.PC)
        {
            //Меняем выбранную коллекцию на стороне парсера
            Collection foundedCollection = links.parser.GetCollectionByNameAndBrand(saveObject.selectedCollection, saveObject.selectedBrand, Parser.GetAllCollectionsForBrands(links.parser.brands));
            if (foundedCollection != null)
            {
                yield return StartCoroutine ( links.general.ChangeCollectionWrapper_Online(foundedCollection, true, true, false) );
            }
        }
        else if (links.guiManager.guiMode == GUIMode.OfflineX64 || links.guiManager.guiMode == GUIMode.Mobile)
        {
            //Меняем выбранную коллекцию на стороне парсера
            Collection foundedCollection = links.parser.GetCollectionByNameAndBrand(saveObject.selectedCollection, saveObject.selectedBrand, Parser.GetAllCollectionsForBrands(links.parser.brands));
            if (foundedCollection != null)
            {
                yield return StartCoroutine ( links.general.ChangeCollectionWrapper_Online(foundedCollection, true, true, false) );
            }
        }
			
        //Устанавливаем режим комнаты (ванная/кухня)
        if (saveObject.roomMode != RoomMode.None)
        {
            links.roomCreator.roomMode = saveObject.roomMode;
            links.roomCreator.kitchenCreateStep = saveObject.kitchenCreateStep;
        }
        //На случай, если в сохранении отсутствовал параметр режима комнаты (оcтался старый сейв) - устанавливаем в режим ванной
        else
        {
            links.roomCreator.roomMode = RoomMode.Bathroom;
            links.roomCreator.kitchenCreateStep = KitchenCreateStep.DrawWalls;
        }

        //Обновляем размеры комнаты
        links.roomCreator.selectedStandartRoom = saveObject.standartRoom;
        links.cameraManager.cameraSizeForDrawRoom = saveObject.cameraSizeForDrawRoom;
        // onDrawRoom is raised only around the room rebuild below and lowered again right after
        // OnUpdateRoom.
        if (saveObject.roomDrawed) links.guiManager.onDrawRoom = true;

        // The saved standard-room index selects the preset, which supplies only the floor layout
        // start point. An index outside standartRooms throws.
        StandartRoom selectedStandartRoom = links.roomCreator.standartRooms[saveObject.standartRoom];
        StandartRoom room = new StandartRoom ();
        // The room is rebuilt from the saved corner positions. doorWallIndex is set to -1 before
        // the room is built.
        room.doorWallIndex = -1;
        room.startFloorLayoutPoint = selectedStandartRoom.startFloorLayoutPoint;
        room.points = new List<Vector3> (saveObject.pointsPosition);

        int c = 0;
        // Waits while an automatic layout is running, at most ten one-second waits. After about
        // ten seconds the room is created anyway.
        while (links.layouter.onCreateAutoLayout && c < 10)
        {
            yield return new WaitForSeconds(1);
            c++;
        }
        links.roomCreator.CreateStandartRoom(room);
        foreach (Point point in links.roomCreator.roomPoints)
        {
            point.GetComponent<Renderer>().enabled = false;
        }
        links.roomCreator.wallsHeight = saveObject.wallsHeight;
        // Copies room sizes only up to the shorter of the saved and current arrays, so a
        // size-count mismatch between versions is tolerated.
        for (int i = 0; i < saveObject.roomSizes.Length; i++)
        {
            if (links.guiManager.roomSizes.Length > i)
                links.guiManager.roomSizes[i] = saveObject.roomSizes[i];
        }
        links.general.OnUpdateRoom ();

        if (saveObject.roomDrawed) links.guiManager.onDrawRoom = false;


        //Восстанавливаем MiniWalls
        List<Wall> loadedMiniWalls = new List<Wall> ();
        if (saveObject.miniWalls != null)
        {
            for (int i = 0; i < saveObject.miniWalls.Length; i++)
            {
                SaveObject.SaveMiniWall saveMiniWall = saveObject.miniWalls[i];
                // A mini wall saved without an orientation takes the save-wide orientation when
                // there is no per-wall array, the first wall's orientation when the array has
                // entries, and Vertical when it is empty.
                LayoutOrientation lt_orientation = saveMiniWall.layoutOrientation;
                if (lt_orientation == LayoutOrientation.None)
                {
                    if (saveObject.walls_layoutOrientation == null)
                    {
                        lt_orientation = ( LayoutOrientation ) Enum.Parse ( typeof ( LayoutOrientation ), saveObject.layoutOrientation );
                    }
                    else if (saveObject.walls_layoutOrientation.Length > 0)
                    {
                        lt_orientation = ( LayoutOrientation ) Enum.Parse ( typeof ( LayoutOrientation ), saveObject.walls_layoutOrientation[0] );
                    }
                    else
                    {
                        lt_orientation = LayoutOrientation.Vertical;
                    }
                }
                Wall miniWall =  links.roomCreator.CreateMiniWall(saveMiniWall.name, saveMiniWall.position, saveMiniWall.angle, saveMiniWall.scale, saveMiniWall.miniWallIndex, lt_orientation);
                loadedMiniWalls.Add(miniWall);
            }
        }
        // Neighbour links are restored by comparing names across all loaded mini walls, which is
        // quadratic and needs unique mini-wall names.
        for (int i = 0; i < loadedMiniWalls.Count; i++)
        {
            for (int j = 0; j < loadedMiniWalls.Count; j++)
            {
                if (loadedMiniWalls[j].name == saveObject.miniWalls[i].prevWall)
                {
                    loadedMiniWalls[i].SetPrevWall(loadedMiniWalls[j]);
                }
                if( loadedMiniWalls[j].name == saveObject.miniWalls[i].nextWall)
                {
                    loadedMiniWalls[i].SetNextWall(loadedMiniWalls[j]);
                }
            }
        }

        //Получаем списки стен
        List<Wall> walls_walls = links.roomCreator.GetWalls(GetWallsMode.Walls);
        List<Wall> walls_wallsPlusMini = links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini);
        List<Wall> walls_all = links.roomCreator.GetWalls(GetWallsMode.All);

        //Получаем список стен, для которых сейв гарантированно содержит значения tilesRoots
        List<Wall> walls_forLoadTilesRoots = new List<Wall> ();
        // When the saved tilesRoots array has exactly one slot per current wall plus one per
        // loaded mini wall, it holds every wall, for example 6 + 2 = 8 slots. Otherwise only the
        // basic walls take values from the leading slots.
        if (saveObject.tilesRoots_position.Length == walls_all.Count+loadedMiniWalls.Count)
        {
            walls_forLoadTilesRoots = walls_all;
        }
        else
        {
            walls_forLoadTilesRoots = walls_walls;
        }


        //Восстанавливаем значения специальной высоты
        if ((saveObject.walls_specialHeight != null) && (saveObject.walls_specialHeight.Length > 0))
        {
            for (int i = 0; i < walls_wallsPlusMini.Count; i++)
            {
                Wall wall = walls_wallsPlusMini[i];
                // Special heights are applied by index over walls plus mini walls, and only where
                // the saved array is long enough.
                if (saveObject.walls_specialHeight.Length > i)
                {
                    wall.SetSpecialHeight(saveObject.walls_specialHeight[i]);
                }
            }
        }

        //Восстанавливаем значения проёмов (дверей и окон)
        if ((saveObject.walls_hollows != null) && (saveObject.walls_hollows.Length > 0))
        {
            for (int i = 0; i < saveObject.walls_hollows.Length; i++)
            {
                SaveObject.SaveHollow saveHollow = saveObject.walls_hollows[i];
                //Для каждого сохранённого проёма находим объект стены, которой он соответсвует не названию
                foreach (Wall wall in walls_all)
                {
                    // Hollows are matched to walls by name. If several walls share a name, each of
                    // them gets a copy of the hollow.
                    if (wall.name == saveHollow.wall)
                    {
                        Hollow hollow = new Hollow ();
                        hollow.wall = wall;
                        hollow.hollowPosition = saveHollow.hollowPosition;
                        hollow.width = saveHollow.width;
                        hollow.height = saveHollow.height;
                        hollow.side = saveHollow.side;
                        wall.hollows.Add (hollow);
                    }
                }
            }
        }


        //Для всех стен устанавливаем вариант толщины wallThickness = Slim и расчитываем mesh
        for (int i = 0; i < walls_wallsPlusMini.Count; i++)
        {
            Wall wall = walls_wallsPlusMini[i];
            // Every wall is reset to Slim thickness. In kitchen mode the mesh is generated at
            // once, because kitchens use the Slim mesh directly.
            wall.SetWallThickness (WallThickness.Slim);

            //Если режим кухни - генерируем сразу сетку для стен
            if (( links.roomCreator.roomMode == RoomMode.Kitchen ) && (wall.wallThickness == WallThickness.Slim) )
            {
                wall.GenerateMesh ();
            }
        }


        //Устанавливаем ширину интервалов и ориентацию раскладки для всех стен
        //Если сейв создавался до этих изменений
        if (links.parser.CompareVersions(saveObject.sanvizVersion, "09.08.2015") == -1)
        {
            for (int i = 0; i < walls_wallsPlusMini.Count; i++)
            {
                Wall wall = walls_wallsPlusMini[i];
                wall.SetTilesIntervalWidth (saveObject.tilesInterval);

                wall.tilesIntervalColor = links.layouter.tilesIntervalColors[saveObject.tilesIntervalColor];
                wall.SetWallColor (wall.tilesIntervalColor);

                wall.layoutOrientation = ( LayoutOrientation ) Enum.Parse (typeof ( LayoutOrientation ), saveObject.layoutOrientation);
            }
        }
        else
        {
            for (int i = 0; i < walls_wallsPlusMini.Count; i++)
            {
                Wall wall = walls_wallsPlusMini[i];
                wall.SetTilesIntervalWidth (saveObject.walls_tilesInterval[i]);

                wall.tilesIntervalColor = saveObject.walls_tilesIntervalColor[i];
                wall.SetWallColor (wall.tilesIntervalColor);

                // The per-wall arrays are indexed in walls-plus-mini order, so the current wall
                // order must match the one the save was written with.
                wall.layoutOrientation = ( LayoutOrientation ) Enum.Parse ( typeof ( LayoutOrientation ), saveObject.walls_layoutOrientation[i] );
            }
        }


        //Устанавливаем tilesRoot'ы и ограничивающие плоскости
        for (int i = 0; i < walls_forLoadTilesRoots.Count; i++)
        {
            Wall wall = walls_forLoadTilesRoots[i];
            wall.tilesRoot.position = saveObject.tilesRoots_position[i];
            wall.tilesRoot.eulerAngles = saveObject.tilesRoots_angle[i];
            wall.tilesRoot_sideBorders.position = saveObject.tilesRoots_sideBorders_position[i];
            wall.tilesRoot_sideBorders.eulerAngles = saveObject.tilesRoots_sideBorders_angle[i];

            links.layouter.SetTilesRootLimits (wall);

            links.layouter.UpdateCroppingOfTilesForWall ( wall, true, new int[] { 0, 1, 2, 3 } );

            //добавляем в айтемы информацию о проёмах
            foreach (Item door in wall.doors)
            {
                door.SetVisibility_item (true);
                door.SetVisibilityTopIcon_item (false);
            }
        }

        // Mini walls follow the first group in the saved arrays, so slot i belongs to loaded mini
        // wall i minus that group's size.
        for (int i = walls_forLoadTilesRoots.Count; i < walls_forLoadTilesRoots.Count + loadedMiniWalls.Count; i++)
        {
            Wall wall = loadedMiniWalls[i - walls_forLoadTilesRoots.Count];
            wall.tilesRoot.position = saveObject.tilesRoots_position[i];
            wall.tilesRoot.eulerAngles = saveObject.tilesRoots_angle[i];
            wall.tilesRoot_sideBorders.position = saveObject.tilesRoots_sideBorders_position[i];
            wall.tilesRoot_sideBorders.eulerAngles = saveObject.tilesRoots_sideBorders_angle[i];

            links.layouter.SetTilesRootLimits ( wall );

            links.layouter.UpdateCroppingOfTilesForWall ( wall, true, new int[] { 0, 1, 2, 3 } );
        }


        //Восстанавливаем параметры допутимости раскладки для айтемов
        for (int i = 0; i < links.roomCreator.roomItems.Count; i++)
        {
            if (saveObject.itemsSize.Length > i)
            {
                links.roomCreator.roomItems[i].roomItemSize = saveObject.itemsSize[i];
                // A saved size with w equal to 0 on an item that allows over-height falls back to
                // the default w. For example, a saved (a, b, c, 0) gets the default fourth
                // component.
                if (links.roomCreator.roomItems[i].roomItemSize.w == 0f && links.roomCreator.roomItems[i].allowOverHeight)
                {
                    links.roomCreator.roomItems[i].roomItemSize.w = links.roomCreator.roomItems[i].roomItemDefaultSize.w;
                }
            }
            // Only the first array's length is checked, because Save writes the three layout flags
            // together with the same length.
            if (saveObject.item_allowLayoutForItem.Length > i)
            {
                links.roomCreator.roomItems[i].allowLayoutForItem = saveObject.item_allowLayoutForItem[i];
                links.roomCreator.roomItems[i].allowLayoutBehindItem = saveObject.item_allowLayoutBehindItem[i];
                links.roomCreator.roomItems[i].allowLayoutUnderItem = saveObject.item_allowLayoutUnderItem[i];
            }
        }

        for (int i = 0; i < saveObject.items.Length; i++)
        {
            //Получаем сохранённый ItemModel.
            SaveObject.SaveItem saveItem = saveObject.items[i];
            //Для совместимости с ранними сохранениями - проверяем имя
            if (saveItem.name.Contains("Bath") || saveItem.isBath) saveItem.itemType = ItemType.Bath;
            else if (saveItem.name.Contains("Door") || saveItem.isDoor) saveItem.itemType = ItemType.Door;
            else if (saveItem.name.Contains("HorizontalBox") || saveItem.isHorizontalBox) saveItem.itemType = ItemType.HorizontalBox;
            else if (saveItem.name.Contains("Shower")) saveItem.itemType = ItemType.Shower;
            else if (saveItem.name.Contains("Sink")) saveItem.itemType = ItemType.Sink;
            else if (saveItem.name.Contains("Stand")) saveItem.itemType = ItemType.Stand;
            else if (saveItem.name.Contains("Toilet")) saveItem.itemType = ItemType.Toilet;
            else if (saveItem.name.Contains("Towel")) saveItem.itemType = ItemType.Towel;
            else if (saveItem.name.Contains("Washing")) saveItem.itemType = ItemType.Washing;
            else if (saveItem.name.Contains("Window") || saveItem.isWindow) saveItem.itemType = ItemType.Window;
            else if (saveItem.name.Contains("Mirror")) saveItem.itemType = ItemType.Mirror;


            if (saveItem.itemType == ItemType.Window)
            {
                // Windows are inserted only when Tools.More_01 accepts the saved position against
                // 0 and the saved align wall is found by name. The last wall with that name wins
                // because the search does not break.
                if (Tools.More_01(saveItem.windowPosition, 0))
                {
                    Wall insertWall = null;
                    foreach (Wall wall in links.roomCreator.GetWalls( GetWallsMode.Walls ))
                    {
                        if (wall.name == saveItem.alignWall_01)
                        {
                            insertWall = wall;
                        }
                    }
                    if (insertWall != null)
                    {
                        Item window = links.roomCreator.InsertWindow(insertWall, saveItem.windowPosition, saveItem.windowBottomLevel, new Vector2 (saveItem.windowWidth, saveItem.windowHeight));
                        if (window != null)
                        {
                            window.SetVisibility_item (true);
                            window.SetVisibilityTopIcon_item (false);
                        }
                    }
                }
            }
            //Если проём - дверь
            else if (saveItem.itemType == ItemType.Door)
            {
                //Пытаемся вырезать дверь в стене
                if (Tools.More_01(saveItem.doorPosition, 0))
                {
                    Wall insertWall = null;
                    foreach (Wall wall in links.roomCreator.GetWalls( GetWallsMode.Walls ))
                    {
                        if (wall.name == saveItem.alignWall_01)
                        {
                            insertWall = wall;
                        }
                    }
                    if (insertWall != null)
                    {
                        Item door = links.roomCreator.InsertDoor(insertWall, saveItem.doorPosition, new Vector2(saveItem.doorWidth, saveItem.doorHeight), false);
                        if (door != null)
                        {
                            door.SetVisibility_item (true);
                            door.SetVisibilityTopIcon_item (false);
                        }
                    }
                }
            }
            //Если это иной тип айтема
            else
            {
                //Пытаемся вставить айтем
                //Выясняем имя модели
                string fileId = saveItem.name;
                // The asset id is the item name without its last "_" segment. For example,
                // "Sink_withStand_3" gives "Sink_withStand". Empty segments are dropped, so
                // "A__B_2" gives "A_B", and a name with no "_" gives an empty id.
                string[] subparts = fileId.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                fileId = string.Empty;
                for (int j = 0; j < subparts.Length - 1; j++)
                {
                    fileId += subparts[j];
                    if (j < subparts.Length - 2) fileId += "_";
                }
                //Устанавливаем название асетбандла (для совместимости с ранней версией)
                int i_version = links.parser.CompareVersions (saveObject.sanvizVersion, "01.05.2015");
                if (i_version == -1)
                {
                    if (fileId.Contains("Bath_01"))
                    {
                        fileId = "Bath_standart_standart";
                    }
                    else if (fileId.Contains("Bath_02"))
                    {
                        fileId = "Bath_corner_halfCircle";
                    }
                    else if (fileId.Contains("Bidet_01"))
                    {
                        fileId = "Toilet_bidet";
                    }
                    else if (fileId.Contains("Door_01"))
                    {
                        fileId = "Door";
                    }
                    else if (fileId.Contains("HorizontalBox_01"))
                    {
                        fileId = "HorizontalBox";
                    }
                    else if (fileId.Contains("Shower_01"))
                    {
                        fileId = "Shower_corner_glassAndPallet_01";
                    }
                    else if (fileId.Contains("Shower_02"))
                    {
                        fileId = "Shower_corner_halfCircle";
                    }
                    else if (fileId.Contains("Sink_01"))
                    {
                        fileId = "Sink_withStandAndMirror";
                    }
                    else if (fileId.Contains("Toilet_01"))
                    {
                        fileId = "Toilet_standart";
                    }
                    else if (fileId.Contains("Towel_01"))
                    {
                        fileId = "Towel_coil";
                    }
                    else if (fileId.Contains("Washing_01"))
                    {
                        fileId = "Washing_standart";
                    }
                    else if (fileId.Contains("Window_01"))
                    {
                        fileId = "Window";
                    }
                }
                //Обрабатываем модель айтема
                RoomItem loadedRoomItem = null;
                // An exact asset bundle name match is tried first. If none is found, the first
                // room item whose bundle name occurs inside the id is taken.
                foreach (RoomItem roomItem in links.roomCreator.roomItems)
                {
                    if (fileId == roomItem.assetBundleName)
                    {
                        loadedRoomItem = roomItem;
                        break;
                    }
                }
                //Если модель не найдена - пробуем учесть возможные несовпадения имён
                if (loadedRoomItem == null)
                {
                    foreach (RoomItem roomItem in links.roomCreator.roomItems)
                    {
                        if (fileId.Contains(roomItem.assetBundleName))
                        {
                            loadedRoomItem = roomItem;
                            break;
                        }
                    }
                }
                // Items whose model is not loaded are skipped. For created items, align walls are
                // resolved by name among basic walls and come out null when absent.
                if ( loadedRoomItem != null && loadedRoomItem.model != null )
                {
                    Item item = links.roomCreator.CreateItem (loadedRoomItem);
                    if ( item != null )
                    {
                        item.alignWall_01 = GetWallAtName ( saveItem.alignWall_01, walls_walls );
                        item.alignWall_02 = GetWallAtName ( saveItem.alignWall_02, walls_walls );
                        item.itemPoints_world = saveItem.itemPoints_world;
                        item.item_center = saveItem.item_center;
                        item.itemSize = saveItem.itemSize;
                        item.itemSize_half = saveItem.itemSize_half;
                        item.miniWalls_withoutTiles = saveItem.miniWalls_withoutTiles;
                        item.allowLayoutForItem = saveItem.allowLayoutForItem;
                        item.allowLayoutBehindItem = saveItem.allowLayoutBehindItem;
                        item.allowLayoutUnderItem = saveItem.allowLayoutUnderItem;
                        item.transform.position = saveItem.position;
                        item.transform.eulerAngles = saveItem.angle;
                        item.transform.localScale = saveItem.scale;
                        // Links item and mini walls both ways by name, taking the first loaded
                        // mini wall with each saved name.
                        foreach (string miniWall in saveItem.miniWalls)
                        {
                            foreach (Wall loadedMiniWall in loadedMiniWalls)
                            {
                                if (loadedMiniWall.name == miniWall)
                                {
                                    item.miniWalls.Add (loadedMiniWall);
                                    loadedMiniWall.miniWall_item = item;
                                    break;
                                }
                            }
                        }
                        item.SetVisibility_item (true);
                        item.SetVisibilityTopIcon_item (false);
                    }
                }
            }
        }

        //Обновляем данные для MiniWalls
        foreach (Wall miniWall in loadedMiniWalls)
        {
            // After WallProcess, mini walls of a bath item with index 3, 4 or 5, or listed in the
            // item's miniWalls_withoutTiles, have their renderers disabled.
            miniWall.WallProcess (false);
            if (miniWall.miniWall_item != null && miniWall.miniWall_item.roomItem_01.roomItemType == ItemType.Bath)
            {
                if (miniWall.miniWallIndex == 3 || miniWall.miniWallIndex == 4 || miniWall.miniWallIndex == 5)
                {
                    miniWall.SetWallRendererEnabled (false);
                }
                if (miniWall.miniWall_item.miniWalls_withoutTiles.Contains(miniWall.miniWallIndex))
                {
                    miniWall.SetWallRendererEnabled (false);
                }
            }
        }

        List<Wall> walls_all_plusMiniWalls = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);



        // The pinned palette is rebuilt from scratch. In PC and offline/mobile modes the whole
        // catalog is scanned and each catalog tile matching a saved pin adds one cell and loads
        // its image, so the cells follow catalog order. Online mode uses GetTicFromSave, which
        // falls back to the default floor tile and so always returns a descriptor.
        links.guiManager.ticCellsPalette_pinned.Clear ();
        //Если режим Offline - загружаем пинованные кнопки из локальных zip-архивов
        if (links.guiManager.guiMode == GUIMode.PC)
        {
            foreach (Collection collection in Parser.GetAllCollectionsForBrands(links.parser.brands))
                foreach (TileInCollection tic in collection.tics)
                    foreach (SaveObject.SaveTileInCollection saveTic in saveObject.pinnedTics)
                        if (tic.ticBrandName == saveTic.ticBrandName && tic.ticCollectionName == saveTic.ticCollectionName && tic.ticID == saveTic.ticID && tic.ticOrientation.ToString() == saveTic.ticOrientation)
                        {
                            TicCell ticCell = new TicCell ();
                            ticCell.tic = tic;
                            ticCell.isTicCellVertical = (tic.ticOrientation == LayoutOrientation.Vertical);
                            links.guiManager.ticCellsPalette_pinned.Add(ticCell);
                            yield return StartCoroutine ( links.parser.LoadTileImage ( tic, collection, true, false, false, false ) );
                            break;
                        }
        }
        else if (links.guiManager.guiMode == GUIMode.Online)
        {
            foreach (SaveObject.SaveTileInCollection saveTic in saveObject.pinnedTics)
            {
                returnedTic = GetTicFromSave(saveTic);
                if (returnedTic != null)
                {
                    TicCell ticCell = new TicCell ();
                    ticCell.tic = returnedTic;
                    ticCell.isTicCellVertical = (returnedTic.ticOrientation == LayoutOrientation.Vertical);
                    links.guiManager.ticCellsPalette_pinned.Add(ticCell);
                }
            }
        }
        else if (links.guiManager.guiMode == GUIMode.OfflineX64 || links.guiManager.guiMode == GUIMode.Mobile)
        {
            foreach (Collection collection in Parser.GetAllCollectionsForBrands(links.parser.brands))
                foreach (TileInCollection tic in collection.tics)
                    foreach (SaveObject.SaveTileInCollection saveTic in saveObject.pinnedTics)
                        if (tic.ticBrandName == saveTic.ticBrandName && tic.ticCollectionName == saveTic.ticCollectionName && tic.ticID == saveTic.ticID && tic.ticOrientation.ToString() == saveTic.ticOrientation)
                        {
                            TicCell ticCell = new TicCell ();
                            ticCell.tic = tic;
                            ticCell.isTicCellVertical = (tic.ticOrientation == LayoutOrientation.Vertical);
                            links.guiManager.ticCellsPalette_pinned.Add(ticCell);
                            yield return StartCoroutine ( links.parser.LoadTileImage ( tic, collection, true, false, false, false ) );
                            break;
                        }
        }

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame ();
        }

        //Восстанавливаем плитки прокладывая по одной. UsedTics восстанавливается автоматически
        TileInCollection targetTic = null;
        // Clears any layout on all walls, then recreates each saved tile one by one in saved
        // order. The used-tile records are rebuilt as the tiles are created.
        links.layouter.ClearLayoutForWalls (false, links.roomCreator.GetWalls( GetWallsMode.AllPlusMini ));
        List<Tile> createdTiles = new List<Tile> ();
        List<TileInCollection> prevTics = new List<TileInCollection>();
        foreach (SaveObject.SaveTile saveTile in saveObject.tiles)
        {
            // Walls are found by the saved name. A tile whose wall is not found gets a null wall,
            // and the isFloor or CreateTile step then throws.
            Wall targetWall = GetWallAtName ( saveTile.wall, walls_all_plusMiniWalls );
            targetTic = null;
            SideBorderDummy sideBorderDummy = (SideBorderDummy)Enum.Parse( typeof( SideBorderDummy ), saveTile.isSideBorderDummy );

            // Dummy tiles use the parser's default floor or face tile, chosen by the wall type.
            if ( saveTile.isDummy )
            {
                if ( targetWall.isFloor )
                {
                    targetTic = links.parser.defaultFloorTic;
                }
                else
                {
                    targetTic = links.parser.defaultFaceTic;
                }
            }
            else
            {
                // Prefers a descriptor already used earlier in this loop, then the catalog, then
                // restored descriptors. If none matches, it rebuilds the descriptor from the
                // archive again.
                targetTic = GetTicFromSave ( saveTile.tic, zip, prevTics );
            }
            // Picks the variant whose orientation matches the saved scale. A vertical tile with
            // scale (0.6, 0.3) switches to its horizontal variant, and a horizontal one with (0.3,
            // 0.6) switches to vertical.
            if ( targetTic.ticOrientation == LayoutOrientation.Vertical && saveTile.scale.x > saveTile.scale.y )
            {
                targetTic = links.parser.GetHorizontalVerticalTic ( targetTic, LayoutOrientation.Horizontal, targetTic.ticType );
            }
            if ( targetTic.ticOrientation == LayoutOrientation.Horizontal && saveTile.scale.x < saveTile.scale.y )
            {
                targetTic = links.parser.GetHorizontalVerticalTic ( targetTic, LayoutOrientation.Vertical, targetTic.ticType );
            }
            if (targetTic.ticIsDummy == false)
            {
                Collection foundedCollection = links.parser.GetCollectionByNameAndBrand(targetTic.ticCollectionName, targetTic.ticBrandName, Parser.GetAllCollectionsForBrands(links.parser.brands));
                // A catalog tile whose image is not loaded yet is loaded here before it is placed.
                if ( targetTic.ticTexture_horizontal == null )
                {
                    yield return StartCoroutine ( links.parser.LoadTileImage ( targetTic, foundedCollection, false, false, false, false ) );
                }
            }
            // Every placed tile's descriptor is appended, duplicates included. The scan in
            // GetTicFromSave returns the earliest match.
            prevTics.Add ( targetTic );

            bool isSideBorderTile = false;
            BorderAlign borderAlign = ( BorderAlign ) Enum.Parse ( typeof ( BorderAlign ), saveTile.borderAlign );
            if ( borderAlign == BorderAlign.BottomBorder ||
                borderAlign == BorderAlign.LeftBorder ||
                borderAlign == BorderAlign.RightBorder ||
                borderAlign == BorderAlign.TopBorder)
            {
                isSideBorderTile = true;
            }
            // The created tile takes its saved name, because every later reference between tiles,
            // border rows, crosses and pannos is resolved by tile name.
            Tile createdTile = links.layouter.CreateTile ( targetWall, targetTic, saveTile.position, (TileType)Enum.Parse(typeof(TileType), saveTile.tileType), isSideBorderTile );
            createdTile.name = saveTile.name;
            createdTile.transform.position = saveTile.position;
            createdTile.transform.eulerAngles = saveTile.angle;
            //Восстанавливаем шкалу
            createdTile.transform.localScale = saveTile.scale;
            createdTile.tileType = ( TileType ) Enum.Parse ( typeof ( TileType ), saveTile.tileType );
            createdTile.borderAlign = borderAlign;
            createdTile.isBorderDummy = saveTile.isBorderDummy;
            createdTile.isSideBorderDummy = sideBorderDummy;
            createdTile.isOneBorder = saveTile.isOneBorder;
            createdTile.isOneCornerBorder = saveTile.isOneCornerBorder;
            createdTile.isOverDecor = saveTile.isOverDecor;
            createdTile.isEstrella = saveTile.isEstrella;
            createdTile.pannoIndex = saveTile.pannoIndex;
            createdTile.isDeletedTile = saveTile.isDeletedTile;

            Material targetMaterial = null;
            // Decor, border and other tiles pick the material by their own orientation. Face and
            // floor tiles pick it by the wall's layout orientation. Floor walls use the floor
            // material variants.
            if (createdTile.tic.ticType == TicType.Decor || createdTile.tic.ticType == TicType.Border || createdTile.tic.ticType == TicType.Other)
            {
                if (createdTile.tic.ticOrientation == LayoutOrientation.Horizontal)
                {
                    targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_horizontal_floor : targetTic.ticMaterial_horizontal;
                }
                else
                {
                    targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_vertical_floor : targetTic.ticMaterial_vertical;
                }
            }
            else
            {
                if (targetWall.layoutOrientation == LayoutOrientation.Horizontal)
                {
                    targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_horizontal_floor : targetTic.ticMaterial_horizontal;
                }
                else
                {
                    targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_vertical_floor : targetTic.ticMaterial_vertical;
                }
            }
            createdTile.SetSharedMaterial(targetMaterial);

            //Восстанавливаем кроп
            if (saveTile.croppedByOneBorders)
            {
                createdTile.transform.localPosition = saveTile.originalPosition;
                createdTile.transform.localScale = new Vector3(targetTic.ticSize.x, targetTic.ticSize.y, links.layouter.tileDepth);
            }
                
            //Актуализируем поворот текстуры
            if (saveTile.textureAngle != 0)
                links.layouter.RotateTile (createdTile, saveTile.textureAngle);

            createdTiles.Add (createdTile);
        }
        //Восстанавливаем References между плитками
        for (int i = 0; i < createdTiles.Count; i++)
        {
            SaveObject.SaveTile saveTile = saveObject.tiles[i];
            foreach (Tile tile in createdTiles[i].tileWall.tiles)
            {
                int oneBorderTiles_index = Array.IndexOf ( saveTile.oneBorderTiles, tile.name );
                int oneCornerBorderTiles_index = Array.IndexOf ( saveTile.oneCornerBorderTiles, tile.name );
                if (oneBorderTiles_index != -1)
                {
                    createdTiles[i].oneBorderTiles[oneBorderTiles_index] = tile;
                }
                if (oneCornerBorderTiles_index != -1)
                {
                    createdTiles[i].oneCornerBorderTiles[oneCornerBorderTiles_index] = tile;
                }
                if (tile.name == saveTile.parentBorder)
                {
                    createdTiles[i].parentBorder = tile;
                }
                if (tile.name == saveTile.childOverDecor)
                {
                    createdTiles[i].childOverDecor = tile;
                }
                for (int j = 0; j < saveTile.estrellaTiles.Length; j++)
                {
                    if (tile.name == saveTile.estrellaTiles[j])
                    {
                        createdTiles[i].estrellaTiles[j] = tile;
                    }
                }
            }
        }


        //Восстанавливаем BorderRows
        foreach (Wall wall in walls_all_plusMiniWalls)
        {
            wall.borderRows.Clear();
        }
        foreach (SaveObject.SaveBorderRow saveBorderRow in saveObject.borderRows)
        {
            Wall parentWall = GetWallAtName (saveBorderRow.wall, walls_all_plusMiniWalls);
            returnedTic = GetTicFromSave (saveBorderRow.tic);
            targetTic = null;
            if (returnedTic != null)
            {
                targetTic = returnedTic;
            }
            else
            {
                targetTic = links.parser.defaultFloorTic;
            }
            BorderRow borderRow = new BorderRow ();
            borderRow.borderAlign = (BorderAlign)Enum.Parse( typeof( BorderAlign ), saveBorderRow.borderAlign);
            borderRow.tileType = (TileType)Enum.Parse(typeof(TileType), saveBorderRow.tileType);
            borderRow.tic = targetTic;
            borderRow.isSideBorder = saveBorderRow.isSideBorder;
            borderRow.borderRowID = saveBorderRow.borderRowID;
            borderRow.borderRowHeightFloor = saveBorderRow.borderRowHeightFloor;
            borderRow.borderRow_xMin = saveBorderRow.borderRow_xMin;
            borderRow.borderRow_xMax = saveBorderRow.borderRow_xMax;
            borderRow.borderRow_yMin = saveBorderRow.borderRow_yMin;
            borderRow.borderRow_yMax = saveBorderRow.borderRow_yMax;
            borderRow.borderRow_width = saveBorderRow.borderRow_width;
            borderRow.borderRow_height = saveBorderRow.borderRow_height;
            borderRow.borderCrossesID = new List<int> ( saveBorderRow.borderCrossesID );
            foreach (Wall wall in walls_all_plusMiniWalls)
            {
                foreach (Tile tile in wall.tiles)
                {
                    if (Array.IndexOf (saveBorderRow.tiles, tile.name) != -1)
                    {
                        borderRow.tiles.Add (tile);
                        tile.borderRow = borderRow;
                    }
                }
            }
            // A row left with a dummy descriptor takes the real descriptor of its first tile, when
            // it has one.
            if (borderRow.tic.ticIsDummy && borderRow.tiles.Count > 0 && !borderRow.tiles[0].tic.ticIsDummy)
            {
                borderRow.tic = borderRow.tiles[0].tic;
            }
            parentWall.borderRows.Add (borderRow);
        }

        //Восстанавливаем BorderCrosses
        foreach (Wall wall in walls_all_plusMiniWalls)
        {
            wall.borderCrosses.Clear();
        }
        foreach (SaveObject.SaveBorderCross saveBorderCross in saveObject.borderCrosses)
        {
            Wall parentWall = GetWallAtName (saveBorderCross.wall, walls_all_plusMiniWalls);
            BorderCross borderCross = new BorderCross ();
            borderCross.borderCrossID = saveBorderCross.borderCrossID;
            borderCross.innerArea = saveBorderCross.innerArea;
            borderCross.borderRow_horizontal = links.layouter.GetBorderRowAtID (saveBorderCross.borderRowID_horizontal);
            borderCross.borderRow_vertical = links.layouter.GetBorderRowAtID (saveBorderCross.borderRowID_vertical);
            returnedTic = GetTicFromSave (saveBorderCross.tic_horizontal);
            if (returnedTic != null)
            {
                borderCross.tic_horizontal = returnedTic;
            }
            returnedTic = GetTicFromSave (saveBorderCross.tic_vertical);
            if (returnedTic != null)
            {
                borderCross.tic_vertical = returnedTic;
            }
            // The dummy tile is found by name across all walls, and the cross is attached to it.
            // If no tile has that name, the lookup returns null and the next line throws.
            borderCross.dummyTile = GetTileAtName (saveBorderCross.dummyTile);
            borderCross.dummyTile.borderCross = borderCross;
            parentWall.borderCrosses.Add (borderCross);
        }
        foreach (SaveObject.SaveBorderCross saveBorderCross in saveObject.borderCrosses)
        {
            foreach (Wall wall in walls_all_plusMiniWalls)
            {
                if (wall.name == saveBorderCross.wall)
                {
                    foreach (BorderCross borderCross in wall.borderCrosses)
                    {
                        if (borderCross.borderCrossID == saveBorderCross.borderCrossID)
                        {
                            borderCross.leftBorderCrossID = saveBorderCross.leftBorderCrossID;
                            borderCross.rightBorderCrossID = saveBorderCross.rightBorderCrossID;
                            borderCross.bottomBorderCrossID = saveBorderCross.bottomBorderCrossID;
                            borderCross.topBorderCrossID = saveBorderCross.topBorderCrossID;
                            borderCross.leftCrossArea = GetAreaForBorderCrossFromSave ( saveBorderCross.leftCrossArea, wall.borderCrosses );
                            borderCross.rightCrossArea = GetAreaForBorderCrossFromSave ( saveBorderCross.rightCrossArea, wall.borderCrosses );
                            borderCross.bottomCrossArea = GetAreaForBorderCrossFromSave ( saveBorderCross.bottomCrossArea, wall.borderCrosses );
                            borderCross.topCrossArea = GetAreaForBorderCrossFromSave ( saveBorderCross.topCrossArea, wall.borderCrosses );
                            break;
                        }
                    }
                    break;
                }
            }
        }

        //Восстанавливаем текстуры для панно
        foreach (SaveObject.SavePanno saveSavePanno in saveObject.pannos)
        {
            TileInCollection panno_tic = GetTicFromSave ( saveSavePanno.pannoTic );
            //Для плиток, восставновленных из zip-архива
            foreach (TileInCollection ticF in tics_restored)
            {
                if (panno_tic == ticF)
                {
                    Texture2D[] panno_textures = Tools.SplitPannoTexture(saveSavePanno.pannoOrientation == "vertical" ? ticF.ticTexture_vertical : ticF.ticTexture_horizontal, saveSavePanno.pannoCountX, saveSavePanno.pannoCountY);
                    ticF.pannoTextures = panno_textures;
                }
            }
            //Для плиток, восставновленных с сервера
            foreach (TileInCollection ticS in tics_loadedFromServer)
            {
                if (panno_tic == ticS)
                {
                    Texture2D[] panno_textures = Tools.SplitPannoTexture(saveSavePanno.pannoOrientation == "vertical" ? ticS.ticTexture_vertical : ticS.ticTexture_horizontal, saveSavePanno.pannoCountX, saveSavePanno.pannoCountY);
                    ticS.pannoTextures = panno_textures;
                }
            }
        }

        //Восстанавливаем Pannos
        foreach (Wall wall in walls_all_plusMiniWalls)
        {
            wall.pannos.Clear();
        }

        foreach ( SaveObject.SavePanno saveSavePanno in saveObject.pannos )
        {
            Wall parentWall = GetWallAtName ( saveSavePanno.pannoWall, walls_all_plusMiniWalls );
            Panno panno = new Panno ();
            panno.pannoCountX = saveSavePanno.pannoCountX;
            panno.pannoCountY = saveSavePanno.pannoCountY;
            panno.pannoOrientation = saveSavePanno.pannoOrientation;
            panno.pannoTileSize = saveSavePanno.pannoTileSize;
            // Every tile named in the saved panno gets the piece at its pannoIndex. The tile is
            // retyped as Decor and moved in the used-tile records from its old descriptor to the
            // panno descriptor, and the budget is flagged for recalculation.
            foreach (Wall wall in walls_all_plusMiniWalls)
            {
                foreach (Tile tile in wall.tiles)
                {
                    if (Array.IndexOf (saveSavePanno.pannoTiles, tile.name) != -1)
                    {
                        // A zero saved tile size is replaced by the size of the first face or
                        // floor tile on the same wall.
                        if (panno.pannoTileSize == Vector2.zero)
                        {
                            foreach (Tile tile_for_pannoSize in wall.tiles)
                            {
                                if (tile_for_pannoSize.tic.ticType == TicType.Face || tile_for_pannoSize.tic.ticType == TicType.Floor)
                                {
                                    panno.pannoTileSize = tile_for_pannoSize.tic.ticSize;
                                    break;
                                }
                            }
                        }
                        panno.pannoTiles.Add (tile);
                        tile.panno = panno;
                        TileInCollection pannoTic = GetTicFromSave ( saveSavePanno.pannoTic );
                        tile.GetComponent<Renderer>().material.SetTexture ( Layouter.tileMaterial_mainTexture_name, pannoTic.pannoTextures[tile.pannoIndex] );
                        links.layouter.RemoveTileFromeUsedTics ( tile );
                        tile.tileType = TileType.Decor;
                        tile.tic = pannoTic;
                        links.layouter.AddTileToUsedTics ( tile );
                        links.layouter.ClearNullsInUsedTics ();
                        links.layouter.ClearNullsTilesInWalls ();
                        links.budgeter.TurnNeedCalculateBudget ( true );

                    }
                }
            }
            parentWall.pannos.Add (panno);
        }

        //Подгрузка текстур плиток в usedTics
        for (int i = 0; i < links.layouter.usedTics.Count; i++)
        {
            UsedTic usedTic = links.layouter.usedTics[i];
            if (usedTic.tic.ticTexture_vertical == null)
            {
                Collection foundedCollection = links.parser.GetCollectionByNameAndBrand(usedTic.tic.ticCollectionName, usedTic.tic.ticBrandName, Parser.GetAllCollectionsForBrands(links.parser.brands));
                StartCoroutine ( links.parser.LoadTileImage ( usedTic.tic, foundedCollection, false, false, false, false ) );
            }
        }

        // The archive is released only here, after the last restore step that could read images
        // from it.
        zip.Dispose ();

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame ();
        }
        // Waits three frames, then lets the engine free assets that are no longer referenced, such
        // as textures destroyed or replaced during this load.
        Resources.UnloadUnusedAssets ();


        // Item areas are checked and every wall is re-cropped before deleted tiles are removed, so
        // the deletion works on the final cropped layout.
        links.layouter.CheckItemsAreas ();

        foreach (Wall wall in walls_all_plusMiniWalls)
        {
            links.layouter.UpdateCroppingOfTilesForWall ( wall, true, new int[] { 0, 1, 2, 3 } );
            
        }

        for (int i = 0; i < createdTiles.Count; i++)
        {
            Tile tile = createdTiles[i];
            if (tile.isDeletedTile)
            {
                links.layouter.DeleteFaceTile_ContextMenu(tile);
            }
        }

        //Обновляем line интервалы для плиток
        if (links.graphicsSettingsManager.intervalsAsTexture)
        {
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Mini))
            {
                wall.CalcIntervalPoints(true);
                wall.CreateIntervalLinesForWall ( links.exporter.intervalLineMat, wall.tilesInterval );
            }
            //А также обновляем фрейм-линии, если мини-стена имеет выбранную плитку
            //(данная конструкция нужна, так как вызов метода для стандартных стен не отработает ввиду не продуманного кода)
            if ( links.layouter.selectedTile && links.layouter.selectedTile.tileWall.isMiniWall) 
                links.layouter.selectedTile.tileWall.CreateFrameLinesForTile ( links.layouter.selectedTile, links.exporter.intervalLineMat );
        }

        //Восстанавливаем размер резерва в бюджете
        foreach (UsedTic usedTic_in_budget in links.budgeter.budgetTics)
        {
            foreach (TileInCollection ticF in tics_restored)
            {
                if (ticF.ticBrandName == usedTic_in_budget.tic.ticBrandName && 
                    ticF.ticCollectionName == usedTic_in_budget.tic.ticCollectionName &&
                    ticF.ticName == usedTic_in_budget.tic.ticName)
                {
                    usedTic_in_budget.tic.ChangeReserveCount ( ticF.ticReserveCountTiles );
                    usedTic_in_budget.tic.ticAllowDefaultReservePercent = false;
                }
            }
        }


        //Устанавливаем камеру на нужную позицию
        links.cameraManager.camera_in.transform.position = saveObject.cameraPosition;
        links.cameraManager.camera_in.transform.eulerAngles = saveObject.cameraAngle;
        links.cameraManager.cameraSizeForDrawRoom = saveObject.cameraSizeForDrawRoom;
        links.cameraManager.UpdateCameraView(false);

        links.general.SetNeedResetLayout(false, false);
        links.budgeter.TurnNeedCalculateBudget(true);

        // Cleared just before the wait window closes. Only the early return for a missing archive
        // skips this step.
        onLoad = false;

        links.guiManager.CloseWaitWindow();
    }

    /// <summary>
    /// Deletes the archive, then rebuilds the list for whichever save or load window is open,
    /// running both refreshes if both windows are open.
    /// </summary>
    public void DeleteSave_offline (string _saveName)
    {
        string uri = savesFolderUri + General.directorySeparator + _saveName + ".zip";
        Tools.DeleteFile(uri);
        if (links.guiManager.onShowSaveProjectWindow) CheckSaves_offline(0);
        if (links.guiManager.onShowLoadProjectWindow) CheckSaves_offline(1);
    }

    /// <summary>
    /// Asks the server to delete one save, then reloads the list from the server. A failed request
    /// is only printed, and the list is refreshed anyway.
    /// </summary>
    public IEnumerator DeleteSave_online (string _userName, string _saveName)
    {
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт удаление сохранения"));
        WWWForm form = new WWWForm();
        form.AddField("reason", "deleteProject");
        form.AddField("userName", _userName);
        form.AddField("saveName", _saveName);
        WWW www = new WWW(links.settingsManager.storeScriptUri, form);
        yield return www;
        if (www.error == null || www.error == string.Empty)
        {
            print(www.text);
        }
        else
        {
            print(www.error);
        }
        //Обновляем массив сохранений
        yield return StartCoroutine(CheckSaves_online());

        if (links.guiManager.onShowWaitWindow) links.guiManager.CloseWaitWindow();
    }

    /// <summary>
    /// Fetches the current list, then deletes the saves one by one. A copy of the list is iterated
    /// because each DeleteSave_online reruns CheckSaves_online, which clears and refills saves.
    /// </summary>
    public IEnumerator DeleteAllSaves_online()
    {
       yield return StartCoroutine(CheckSaves_online());

        List<SaveEntry> savesTemp = new List<SaveEntry>(saves);

        foreach (SaveEntry save in savesTemp)
        {
            yield return StartCoroutine(DeleteSave_online(save.userName, save.saveName));
        }
    }


    /// <summary>
    /// Copies a saved cross area. The previous and next cross IDs are set only when a cross with
    /// that ID exists on the wall, and otherwise keep the new AreaOfBorderCross's default values.
    /// </summary>
    private AreaOfBorderCross GetAreaForBorderCrossFromSave(SaveObject.SaveAreaOfBorderCross _saveArea, List<BorderCross> _borderCrosses)
    {
        AreaOfBorderCross area = new AreaOfBorderCross();
        area.xMin = _saveArea.xMin;
        area.xMax = _saveArea.xMax;
        area.yMin = _saveArea.yMin;
        area.yMax = _saveArea.yMax;
        area.filled = _saveArea.filled;
        foreach (BorderCross borderCross in _borderCrosses)
        {
            if (borderCross.borderCrossID == _saveArea.prevBorderCrossID)
            {
                area.prevBorderCrossID = borderCross.borderCrossID;
            }
            if (borderCross.borderCrossID == _saveArea.nextBorderCrossID)
            {
                area.nextBorderCrossID = borderCross.borderCrossID;
            }
        }
        return area;
    }
    /// <summary>
    /// Returns the first tile with this name across all walls including mini walls, or null if
    /// there is none.
    /// </summary>
    private Tile GetTileAtName (string _tileName)
    {
        foreach (Wall wall in links.roomCreator.GetWalls (GetWallsMode.AllPlusMini))
        {
            foreach (Tile tile in wall.tiles)
            {
                if (tile.name == _tileName)
                {
                    return tile;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first wall in _walls with this name, or null.
    /// </summary>
    private Wall GetWallAtName (string _wallName, List<Wall> _walls)
    {
        foreach (Wall wall in _walls)
        {
            if (wall.name == _wallName)
            {
                return wall;
            }
        }
        return null;
    }


    /// <summary>
    /// Looks up a saved descriptor among server tiles by brand, collection, name and orientation,
    /// then among restored tiles by ID and orientation. A null argument or no match returns the
    /// default floor tile.
    /// </summary>
    private TileInCollection GetTicFromSave (SaveObject.SaveTileInCollection _saveTic)
    {
        if (_saveTic != null)
        {
            foreach (TileInCollection ticF in tics_loadedFromServer)
            {
                if (ticF.ticBrandName == _saveTic.ticBrandName && 
                    ticF.ticCollectionName == _saveTic.ticCollectionName && 
                    ticF.ticName == _saveTic.ticName && 
                    ticF.ticOrientation.ToString () == _saveTic.ticOrientation)
                {
                    return ticF;
                }
            }
            foreach (TileInCollection ticF in tics_restored)
            {
                if (ticF.ticID == _saveTic.ticID && 
                    ticF.ticOrientation.ToString () == _saveTic.ticOrientation)
                {
                    return ticF;
                }
            }
        }
        return links.parser.defaultFloorTic;
    }

    /// <summary>
    /// Requests one tile from the server, by ID when the settings flag isWelrivexVersion is set and
    /// by brand, collection and name otherwise. The reply is a single ';'-separated record. The
    /// result lands in requestedTic_online only after the tile's image has loaded.
    /// </summary>
    IEnumerator RequestTicByName_online (string _brandName, string _collectionName, string _ticName, string _id)
    {
        requestedTic_online = null;
        WWWForm form = new WWWForm();
        if (links.settingsManager.isWelrivexVersion) {
            form.AddField("reason", "getTileByID");
            form.AddField("id", _id);
        }
        else {
            form.AddField("reason", "getTileByName");
            form.AddField("brandName", _brandName);
            form.AddField("collectionName", _collectionName);
            form.AddField("tileName", _ticName);
        }
        WWW www = new WWW(links.settingsManager.storeScriptUri, form);
        yield return www;
        returnedTic = null;
        if (www.error == null || www.error == string.Empty)
        {
            print("RequestTileByNameOrID, Response: " + www.text);
            // An empty reply ends the request with requestedTic_online still null, so the caller
            // falls back to the archive.
            if (www.text == string.Empty) yield break;

            string[] subparts = www.text.Trim ().Split (new char[] { ';' }, StringSplitOptions.None);
            for (int i = 0; i < subparts.Length; i++)
            {
                subparts[i] = subparts[i].Trim ();
            }

            //Определяем колонки данных для welrivex и sanvizmate
            int columnBrandName = 0;
            int columnCollectionName = 1;
            int columnTileName = (links.settingsManager.isWelrivexVersion ? 2 : 0);
            int columnTileWidth = (links.settingsManager.isWelrivexVersion ? 3 : 1);
            int columnTileHeight = (links.settingsManager.isWelrivexVersion ? 4 : 2);
            int columnTileType = (links.settingsManager.isWelrivexVersion ? 5 : 3);
            int columnTilePrice = (links.settingsManager.isWelrivexVersion ? 6 : 4);
            int columnTileUnits = (links.settingsManager.isWelrivexVersion ? 7 : 5);
            int columnTileImageUri = (links.settingsManager.isWelrivexVersion ? 8 : 6);
            int columnTileArticle = (links.settingsManager.isWelrivexVersion ? 9 : 7);
            int columnTileId = (links.settingsManager.isWelrivexVersion ? 10 : 8);
            int columnTileCountInBox = (links.settingsManager.isWelrivexVersion ? 11 : 9);
            int columnTileAreaInBox = (links.settingsManager.isWelrivexVersion ? 12 : 10);


            TileInCollection createdTic = new TileInCollection ();
            createdTic.ticCollectionIndex = "0";

            createdTic.ticBrandName = links.settingsManager.isWelrivexVersion ? subparts[columnBrandName] : _brandName;

            createdTic.ticCollectionName = links.settingsManager.isWelrivexVersion ? subparts[columnCollectionName] : _collectionName;
            createdTic.ticName = subparts[columnTileName];
            createdTic.ticTexture_horizontal = null;
            createdTic.ticTexture_vertical = null;
            string tileType = subparts[columnTileType];
            // The server's type text is compared case-insensitively against fixed Russian category
            // names: the wall-tile names give Face, the decor name gives Decor, three border names
            // give Border, and the floor names give Floor. Unknown text also gives Decor.
            if (tileType.Equals("настенная плитка", StringComparison.OrdinalIgnoreCase) || tileType.Equals("настенная", StringComparison.OrdinalIgnoreCase))
            {
                createdTic.ticType = TicType.Face;
            }
            else if (tileType.Equals("декор", StringComparison.OrdinalIgnoreCase))
            {
                createdTic.ticType = TicType.Decor;
            }
            else if (tileType.Equals("бордюр", StringComparison.OrdinalIgnoreCase) || 
                tileType.Equals("карандаш", StringComparison.OrdinalIgnoreCase) || 
                tileType.Equals("угловой бордюр", StringComparison.OrdinalIgnoreCase))
            {
                createdTic.ticType = TicType.Border;
            }
            else if (tileType.Equals("напольная плитка", StringComparison.OrdinalIgnoreCase) || tileType.Equals("напольная", StringComparison.OrdinalIgnoreCase))
            {
                createdTic.ticType = TicType.Floor;
            }
            else
            {
                createdTic.ticType = TicType.Decor;	
            }
            createdTic.ticType_russianName = links.parser.GetTicTypeRussianName ( createdTic.ticType );
            float height = 0;
            float width = 0;
            try
            {
                // Both '.' and ',' are replaced by Tools.floatSeparator so the numbers parse under
                // the current culture. If either parse fails, both sides become 0.3, and the size
                // is then multiplied by parser.sizeScale.
                height = Convert.ToSingle(subparts[columnTileWidth].Replace(".", Tools.floatSeparator).Replace (",", Tools.floatSeparator));
                width = Convert.ToSingle(subparts[columnTileHeight].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
            }
            catch
            {
                height = 0.3f;
                width = 0.3f;
            }
            createdTic.ticSize = new Vector2 (width, height) * links.parser.sizeScale;

            // Price, units, box count and box area are optional. A missing column or "None" gives
            // 0, or square-meter units for the units column. The image, article and ID columns are
            // read without a length check.
            if (subparts.Length <= columnTilePrice || subparts [columnTilePrice] == "None")
            {
                createdTic.ticPrice = 0;
            }
            else
            {
                createdTic.ticPrice = Convert.ToSingle(subparts[columnTilePrice].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
            }
            if (subparts.Length <= columnTileUnits || subparts [columnTileUnits] == "None")
            {
                createdTic.ticUnits = UnitsManager.GetUnitStringByEnum (Units.sqm);
            }
            else
            {
                createdTic.ticUnits = subparts[columnTileUnits];
            }
            createdTic.ticImageWebUri = subparts[columnTileImageUri];

            createdTic.ticArticle = subparts[columnTileArticle];
            createdTic.ticID = subparts[columnTileId];

            if (subparts.Length <= columnTileCountInBox || subparts [columnTileCountInBox] == "None")
            {
                createdTic.ticCountInBox = 0;
            }
            else
            {
                createdTic.ticCountInBox = Convert.ToInt32(subparts[columnTileCountInBox].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
            }

            if (subparts.Length <= columnTileAreaInBox || subparts [columnTileAreaInBox] == "None")
            {
                createdTic.ticAreaInBox = 0;
            }
            else
            {
                createdTic.ticAreaInBox = Convert.ToSingle(subparts[columnTileAreaInBox].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
            }

            // The local image path is derived from the new descriptor. The request finishes only
            // after LoadTileImage completes, so the published result already has its texture.
            createdTic.ticImageUri = links.parser.GetPathTicImage (createdTic);
            yield return StartCoroutine ( links.parser.LoadTileImage ( createdTic, new Collection(), false, false, false, false ) );
            returnedTic = createdTic;
            requestedTic_online = returnedTic;
        }
        else
        {
            print("RequestTileByNameOrID, Error: " + www.error);
        }
    }

    /// <summary>
    /// Builds a descriptor from saved fields alone, with the shared default texture marked as dummy
    /// and four new materials: wall and floor variants for each orientation, named after the ID. No
    /// image is read from any archive.
    /// </summary>
    private TileInCollection RestoreTicFromSave_Online (SaveObject.SaveTileInCollection _saveTic)
    {
        TileInCollection restoredTic = new TileInCollection ();

        restoredTic.ticName = _saveTic.ticName;
        restoredTic.ticType = ( TicType ) Enum.Parse ( typeof ( TicType ), _saveTic.ticType );
        restoredTic.ticType_russianName = _saveTic.ticType_russianName;
        restoredTic.ticSize = _saveTic.ticSize;
        restoredTic.ticPrice = _saveTic.ticPrice;
        restoredTic.ticUnits = _saveTic.ticUnits;
        restoredTic.ticCountInBox = _saveTic.ticCountInBox;
        restoredTic.ticLightness = _saveTic.ticLightness;

        restoredTic.ticImageUri = _saveTic.ticImageUri_02;

        restoredTic.ticImageWebUri = _saveTic.ticImageUri;
        restoredTic.ticArticle = _saveTic.ticArticle;
        restoredTic.ticID = _saveTic.ticID;
        //Сразу проверяем правильность значения относительного адреса плитки
        restoredTic.ticImageUri = links.parser.GetPathTicImage (restoredTic);
        restoredTic.ticCollectionIndex = _saveTic.ticCollectionIndex;
        restoredTic.ticBrandName = _saveTic.ticBrandName;
        restoredTic.ticCollectionName = _saveTic.ticCollectionName;
        restoredTic.ticOrientation = (LayoutOrientation)Enum.Parse(typeof(LayoutOrientation), _saveTic.ticOrientation);
        restoredTic.ticIsCreatedByUser = _saveTic.ticIsCreatedByUser;
        restoredTic.pannoSize = _saveTic.pannoSize;
        restoredTic.ChangeReserveCount(_saveTic.reserve);
        restoredTic.ticAllowDefaultReservePercent = false;

        restoredTic.ticIsDummyTexture = true;
        restoredTic.ticTexture_horizontal = links.parser.tileTextureDefault;
        restoredTic.ticTexture_vertical = links.parser.tileTextureDefault;
        restoredTic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_mat);
        restoredTic.ticMaterial_horizontal.name = restoredTic.ticID;
        restoredTic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_horizontal);
        restoredTic.ticMaterial_vertical = new Material (links.layouter.tileMaterial_mat);
        restoredTic.ticMaterial_vertical.name = restoredTic.ticID;
        restoredTic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_vertical);
        restoredTic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_mat_floor);
        restoredTic.ticMaterial_horizontal_floor.name = restoredTic.ticID + "_floor";
        restoredTic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_horizontal);
        restoredTic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);
        restoredTic.ticMaterial_vertical_floor.name = restoredTic.ticID + "_floor";
        restoredTic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_vertical);

        restoredTic.ticIsClonedBorderOrDecor = _saveTic.ticIsClonedBorderOrDecor;

        return restoredTic;
    }

    /// <summary>
    /// Builds a descriptor from saved fields and looks in the archive for the image entry "t/" plus
    /// the ID. If the entry is found, the image replaces the default texture and the dummy flag is
    /// cleared. Each call creates four new materials, so repeated restores of the same tile make
    /// separate material sets.
    /// </summary>
    private TileInCollection RestoreTicFromSave (SaveObject.SaveTileInCollection _saveTic, ZipFile _zip)
    {
        TileInCollection restoredTic = new TileInCollection ();

        restoredTic.ticName = _saveTic.ticName;
        restoredTic.ticType = ( TicType ) Enum.Parse ( typeof ( TicType ), _saveTic.ticType );
        restoredTic.ticType_russianName = _saveTic.ticType_russianName;
        restoredTic.ticSize = _saveTic.ticSize;
        restoredTic.ticPrice = _saveTic.ticPrice;
        restoredTic.ticUnits = _saveTic.ticUnits;
        restoredTic.ticLightness = _saveTic.ticLightness;

        restoredTic.ticImageUri = _saveTic.ticImageUri_02;

        restoredTic.ticImageWebUri = _saveTic.ticImageUri;
        restoredTic.ticArticle = _saveTic.ticArticle;
        restoredTic.ticID = _saveTic.ticID;
        restoredTic.ticCollectionIndex = _saveTic.ticCollectionIndex;
        restoredTic.ticBrandName = _saveTic.ticBrandName;
        restoredTic.ticCollectionName = _saveTic.ticCollectionName;
        restoredTic.ticOrientation = (LayoutOrientation)Enum.Parse(typeof(LayoutOrientation), _saveTic.ticOrientation);
        restoredTic.ticIsCreatedByUser = _saveTic.ticIsCreatedByUser;
        restoredTic.pannoSize = _saveTic.pannoSize;
        restoredTic.ChangeReserveCount(_saveTic.reserve);
        restoredTic.ticAllowDefaultReservePercent = false;

        restoredTic.ticIsDummyTexture = true;
        restoredTic.ticTexture_horizontal = links.parser.tileTextureDefault;
        restoredTic.ticTexture_vertical = links.parser.tileTextureDefault;

        List<ZipEntry> entriesList = new List<ZipEntry>(_zip.Entries);
        foreach (ZipEntry entry in entriesList)
        {
            if (entry.FileName == "t/" + restoredTic.ticID)
            {
                MemoryStream output = new MemoryStream();
                entry.Extract(output);			
                output.Seek(0, System.IO.SeekOrigin.Begin);
                // The 8x8 size is only a starting size, because LoadImage resizes the texture to
                // the decoded PNG.
                Texture2D texture = new Texture2D (8, 8, TextureFormat.RGB24, false);
                texture.LoadImage(output.ToArray());
                if (links.graphicsSettingsManager.alphaBorderForTiles)
                    texture = links.parser.AddAlphaStrokeToTexture(texture);
                // A wider-than-tall image becomes the horizontal texture and the vertical one is
                // derived from it. A square or taller image becomes the vertical texture and the
                // horizontal one is derived.
                if (texture.width > texture.height)
                {
                    restoredTic.ticTexture_horizontal = texture;
                    restoredTic.ticTexture_vertical = Tools.GetVerticalTexture(texture);
                }
                else
                {
                    restoredTic.ticTexture_vertical = texture;
                    restoredTic.ticTexture_horizontal = Tools.GetHorizontalTexture(texture);
                }
                restoredTic.ticIsDummyTexture = false;
                output.Close();
            }
        }

        restoredTic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_mat);
        restoredTic.ticMaterial_horizontal.name = restoredTic.ticID;
        restoredTic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_horizontal);
        restoredTic.ticMaterial_vertical = new Material (links.layouter.tileMaterial_mat);
        restoredTic.ticMaterial_vertical.name = restoredTic.ticID;
        restoredTic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_vertical);
        restoredTic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_mat_floor);
        restoredTic.ticMaterial_horizontal_floor.name = restoredTic.ticID + "_floor";
        restoredTic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_horizontal);
        restoredTic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);
        restoredTic.ticMaterial_vertical_floor.name = restoredTic.ticID + "_floor";
        restoredTic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, restoredTic.ticTexture_vertical);

        restoredTic.ticIsClonedBorderOrDecor = _saveTic.ticIsClonedBorderOrDecor;

        return restoredTic;
    }


    /// <summary>
    /// Resolves a saved tile for Load's placement loop in four tiers: descriptors already placed,
    /// the catalog collection matching brand and collection, restored descriptors, and finally a
    /// new restore from the archive. The result is never the default floor tile, unlike the
    /// one-argument overload.
    /// </summary>
    private TileInCollection GetTicFromSave ( SaveObject.SaveTileInCollection _saveTic, ZipFile _zip, List<TileInCollection> _prevTics )
    {
        foreach (TileInCollection tic in _prevTics)
        {
            if (tic.ticBrandName == _saveTic.ticBrandName && tic.ticCollectionName == _saveTic.ticCollectionName && tic.ticID == _saveTic.ticID && tic.ticOrientation.ToString() == _saveTic.ticOrientation)
            {
                return tic;
            }
        }
        foreach (Collection collection in Parser.GetAllCollectionsForBrands(links.parser.brands))
        {
            if (collection.brandName == _saveTic.ticBrandName && collection.collectionName == _saveTic.ticCollectionName)
            {
                foreach (TileInCollection tic in collection.tics)
                {
                    if (tic.ticID == _saveTic.ticID && tic.ticOrientation.ToString() == _saveTic.ticOrientation)
                    {
                        return tic;
                    }
                }
            }
        }
        foreach (TileInCollection ticRestored in tics_restored)
        {
            if (ticRestored.ticID == _saveTic.ticID && ticRestored.ticOrientation.ToString () == _saveTic.ticOrientation)
            {
                return ticRestored;
            }
        }
        return RestoreTicFromSave (_saveTic, _zip);
    }

    /// <summary>
    /// Stores the sort mode and rebuilds the display list right away, so the view reflects the new
    /// order.
    /// </summary>
    public void SetSavesSortMode (int _value)
    {
        savesSortMode = _value;
        CreateDisplayedSavesList();
    }

    /// <summary>
    /// Builds the list file from scratch by opening every archive and reading its XML. It waits two
    /// frames first, so it runs after the calling CheckSaves_offline has returned.
    /// </summary>
    public IEnumerator ConvertOldSaves()
    {
        print ("ConvertOldSaves");
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        //Формируем временный массив сейвов
        List<SaveEntry> oldSaves = new List<SaveEntry>();
        string[] saveFiles = Tools.GetFilesFromDirectory(savesFolderUri, "*.zip");
        foreach (string saveFile in saveFiles)
        {
            SaveEntry save = new SaveEntry(string.Empty, Path.GetFileName(saveFile).Replace(".zip", string.Empty), string.Empty);
            GetSaveEntryInfo(save);
            oldSaves.Add(save);
        }

        SaveSavesToList(oldSaves);
        print("ConvertOldSaves Finish");
    }

    /// <summary>
    /// Writes one CRLF-terminated line per save as name, time and user joined by "_-_". A field
    /// that itself contains "_-_" splits into more than three parts, and CheckSaves_offline then
    /// skips that line. An empty list writes an empty file, which CheckSaves_offline does not
    /// parse.
    /// </summary>
    public void SaveSavesToList(List<SaveEntry> _saves)
    {
        string saveString = string.Empty;
        foreach (SaveEntry save in _saves)
        {
            saveString += save.saveName + "_-_" + save.saveTime + "_-_" + save.userName + "\r\n";
        }
        Tools.WriteAllText(savesListFileUri, saveString);
    }
}
