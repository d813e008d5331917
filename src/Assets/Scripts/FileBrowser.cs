/*
 * Lets the user pick a folder on this machine or a network computer and, in tile-image mode, shows
 * thumbnails of its pictures. GetListDrives lists a machine's readable file-system shares.
 * ChangeCurrentComputer and ChangeCurrentDrive send each open either to ChangeCurrentDirectory,
 * which builds NetFolder entries, or to ChangeCurrentDirectory_Mobile, which keeps plain path
 * strings. In tile-image mode both changers destroy old thumbnails, list the image files and start
 * a coroutine that fills fileTextures_imageBrowser index by index over several frames.
 * ApplyCurrentDirectory and its mobile twin hand the chosen folder to the print or save/load code
 * and close the browser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IWshRuntimeLibrary;//ссылка на Windows Script Host Object Model https://stackoverflow.com/questions/5819932/how-to-read-the-target-file-path-from-lnk-file-in-c-sharp
using System.Drawing;//ссылка на System\Drawing В .NET РАБОТАЕТ, В .NET CORE НУЖНО УСТАНАВЛИВАТЬ!!!!!
//https://stackoverflow.com/questions/10117042/creating-a-thumbnail-version-of-an-image
using System.IO;
using UnityEngine;

public class FileBrowser : MonoBehaviour {
	/// <summary>
	/// Every method that opens windows or hands over folder paths reaches the GUI manager, parser
	/// and saver through this, so it must be assigned before any of them runs.
	/// </summary>
	public Links links;
    /// <summary>
    /// The folder shown by the desktop view. Only ChangeCurrentDirectory sets it, and
    /// ApplyCurrentDirectory reads its fullName.
    /// </summary>
    [NonSerialized]
    public NetFolder currentDirectory_fileBrowser;
    /// <summary>
    /// An empty string stands for the local machine, matching the empty-name branch in
    /// GetListDrives. It is updated only after ChangeCurrentComputer has opened one of that
    /// computer's drives.
    /// </summary>
    [NonSerialized]
    public string currentComputer_fileBrowser = string.Empty;
    [NonSerialized]
    public string enteredComputer_fileBrowser = string.Empty;
    /// <summary>
    /// Raised whenever either directory changer succeeds. Nothing in this class ever lowers it.
    /// </summary>
    public bool onChangeDirectory_fileBrowser;
    /// <summary>
    /// Lowered by ChangeCurrentComputer only when a drive opened; a failed attempt leaves it as it
    /// was.
    /// </summary>
    public bool onChangeComputer;
    /// <summary>
    /// Lowered by ChangeCurrentDrive after every attempt, whether or not the drive opened.
    /// </summary>
    public bool onChangeDrive;
    /// <summary>
    /// Image paths for the desktop view, in the order their thumbnails load; index i matches
    /// fileTextures_imageBrowser[i].
    /// </summary>
    [NonSerialized]
    public string[] imageFiles_fileBrowser = new string[0];
    /// <summary>
    /// Rebuilt on each ChangeCurrentDirectory: real subfolders come first, then shortcuts whose
    /// targets are folders.
    /// </summary>
    [NonSerialized]
    public List<NetFolder> folders_fileBrowser = new List<NetFolder>();
    [NonSerialized]
    public List<string> computers_fileBrowser = new List<string>();
    /// <summary>
    /// Replaced by ChangeCurrentComputer with the shares of the machine being opened.
    /// </summary>
    [NonSerialized]
    public List<NetDrive> drives_fileBrowser = new List<NetDrive>();
    /// <summary>
    /// Thumbnail slots, sized to the current image list before the loading coroutine starts. Each
    /// entry stays null until it is loaded and remains null when loading that file threw.
    /// </summary>
    public Texture2D[] fileTextures_imageBrowser = new Texture2D[0];

    public float lastTimeSelectImage;
    public FileBrowserMode fileBrowserMode;

    public string currentDirectory_fileBrowser_mobile = string.Empty;
    /// <summary>
    /// Full folder and image paths for the mobile view. The file list is rebuilt only in
    /// TilesImages mode, so in other modes it keeps the previous folder's files.
    /// </summary>
    public string[] folders_fileBrowser_mobile = new string[0];
    public string[] files_fileBrowser_mobile = new string[0];
    public List<string> selectedFiles_fileBrowser_mobile = new List<string>();
    public string startDirUri_fileBrowser_mobile = string.Empty; //СТАРТОВЫЙ УРОВЕНЬ ДИРЕКТОРИЙ МОБИЛЬНИКА ДЛЯ ТОГО ЧТО БЫ ТУДА НЕ УЛИТЬ ПОЛЬЗОВАТЕЛЕЙ
    /// <summary>
    /// Index-aligned with cropedFiles_fileBrowser_mobile. Both mobile loaders and GetTextureByUri
    /// return these textures directly on a path match, and ChangeCurrentDirectory_Mobile skips them
    /// when destroying thumbnails.
    /// </summary>
    public List<Texture2D> cropedImages_fileBrowser_mobile = new List<Texture2D>();//ЗАГРУЖЕННЫЕ СПИСКИ ОБРЕЗАННЫХ КАРТИНОК
    public List<string> cropedFiles_fileBrowser_mobile = new List<string>();//ЗАГРУЖЕННЫЕ СПИСКИ URI ОБРЕЗАННЫХ КАРТИНОК
    /// <summary>
    /// Overwritten with the current mobile folder every time ChangeCurrentDirectory_Mobile succeeds
    /// in TilesImages mode.
    /// </summary>
    public string startImagesFolderUri = string.Empty; //URI ПАПКИ В КОТОРОЙ НУЖНО ИСКАТЬ КАРТИНКИ

    #region ЛОГИКА
    //ПОЛУЧИТЬ СПИСОК КОМПЬЮТЕРОВ В СЕТИ
    public void GetListComputers()
    {
        // Cleared first so a new enumeration never mixes with an old list. If an exception occurs,
        // the names added before it remain.
        computers_fileBrowser.Clear();
        try
        {
            NetworkBrowser networkBrowser = new NetworkBrowser();
            string[] machines = networkBrowser.getNetworkComputers();
            foreach (string computerName in machines)
            {
                computers_fileBrowser.Add(computerName);
            }
        }
        catch (Exception exception)
        {
            print("An error occurred trying to access the network computers. Message: " + exception.Message);
        }
    }
    //ПОЛУЧИТЬ СПИСОК ДИСКОВ КОМПЬЮТЕРА
    public List<NetDrive> GetListDrives(string _compName)
    {
        // Gets one entry per file-system share whose root could be listed. An empty result makes
        // ChangeCurrentComputer report the machine as unavailable.
        List<NetDrive> drives_fileBrowser_local = new List<NetDrive>();

        //Если запрашиваемый компьютер компьютер текущей машины то просто скажем что делаем запрос локального сервера
        if (_compName == string.Empty)
        {
            ShareCollection localShares = ShareCollection.LocalShares;
            // Note: You could simply execute the ShareCollection constructor itself - 
            // but then you cannot know how long will the server be unavailable.
            // ShareCollection.LocalShares is populated only once (on the first utilisation) and
            // is cached for all future instances.
            if (localShares != null)
            {
                foreach (Share localShare in localShares)
                {
                    if (localShare.IsFileSystem)
                    {
                        //Attempt to list the contents:
                        try
                        {
                            // Both root listings run before the NetDrive is built. A share whose
                            // root throws, for example on denied access, is therefore skipped and
                            // never reaches the list.
                            DirectoryInfo[] localFolders = localShare.Root.GetDirectories();
                            FileInfo[] localFiles = localShare.Root.GetFiles();

                            NetDrive localDrive = new NetDrive();
                            localDrive.name = localShare.ToString();
                            localDrive.path = localShare.Path;
                            localDrive.root = localShare.Root;

                            drives_fileBrowser_local.Add(localDrive);

                            // The root's folders and files are copied into the drive, so callers
                            // get its top level without listing the share again.
                            List<DirectoryInfo> _localFolders = new List<DirectoryInfo>();
                            for (int i = 0; i < localFolders.Length; i++)
                            {
                                _localFolders.Add(localFolders[i]);
                            }
                            List<FileInfo> _localFiles = new List<FileInfo>();
                            for (int i = 0; i < localFiles.Length; i++)
                            {
                                _localFiles.Add(localFiles[i]);
                            }

                            localDrive.netFolders = new List<DirectoryInfo>(_localFolders);
                            localDrive.netFiles = new List<FileInfo>(_localFiles);


                        }
                        catch (Exception exc)
                        {
                            print("\tError listing " + localShare + ":\n\t" + exc.Message + "\n");
                        }
                    }
                }
            }
            else
            {
                Console.WriteLine("Unable to enumerate the local shares.");
            }

        }
        else
        {
            // The remote branch mirrors the local one but asks the named machine for its shares.
            ShareCollection remoteShares = ShareCollection.GetShares(_compName);

            if (remoteShares != null)
            {
                foreach (Share remoteShare in remoteShares)
                {
                    if (remoteShare.IsFileSystem)
                    {
                        //Attempt to list the contents:
                        try
                        {
                            DirectoryInfo[] remoteFolders = remoteShare.Root.GetDirectories();
                            FileInfo[] remoteFiles = remoteShare.Root.GetFiles();

                            NetDrive remoteDrive = new NetDrive();
                            remoteDrive.name = remoteShare.ToString();
                            remoteDrive.path = remoteShare.Path;
                            remoteDrive.root = remoteShare.Root;


                            drives_fileBrowser_local.Add(remoteDrive);

                            List<DirectoryInfo> _remoteFolders = new List<DirectoryInfo>();
                            for (int i = 0; i < remoteFolders.Length; i++)
                            {
                                _remoteFolders.Add(remoteFolders[i]);
                            }
                            List<FileInfo> _remoteFiles = new List<FileInfo>();
                            for (int i = 0; i < remoteFiles.Length; i++)
                            {
                                _remoteFiles.Add(remoteFiles[i]);
                            }

                            remoteDrive.netFolders = new List<DirectoryInfo>(_remoteFolders);
                            remoteDrive.netFiles = new List<FileInfo>(_remoteFiles);
                        }
                        catch (Exception exc)
                        {
                            print("\tError listing " + remoteShare + ":\n\t" + exc.Message + "\n");
                        }
                    }
                }
            }
            else
            {
                Console.WriteLine("Unable to enumerate the local shares.");
            }
        }
        return drives_fileBrowser_local;
    }
    //СМЕНА ТЕКУЩЕГО КОМПЬЮТЕРА
    public void ChangeCurrentComputer(string _computer)
    {
        // This first listing only checks that the machine offers at least one readable share.
        List<NetDrive> _drives = new List<NetDrive>();
        _drives = GetListDrives(_computer);
        if (_drives.Count > 0)
        {

            bool canChangeDrive = false;
            // Listed again and stored, so the browser's drive list changes even if no drive opens
            // below.
            drives_fileBrowser = GetListDrives(_computer);
            //сначала подгоняем сразу первый доступный
            foreach (NetDrive _drive in drives_fileBrowser)
            {
                // Drives are tried in list order and the first that opens becomes the starting
                // folder. If the first share fails to open and the second opens, the second is
                // used.
                bool success = false;


                // PC and Online modes use the desktop changer, except for picking tile images,
                // which uses the string-based mobile changer. All other GUI modes always use the
                // mobile changer.
                if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
                {
                    if (fileBrowserMode == FileBrowserMode.TilesImages)
                    {
                        success = ChangeCurrentDirectory_Mobile(_drive.path);
                    }
                    else
                    {
                        success = ChangeCurrentDirectory(_drive.path);
                    }
                }
                else
                {
                    success = ChangeCurrentDirectory_Mobile(_drive.path);
                }

                //если фоотка прошла
                if (success)
                {
                    canChangeDrive = true;
                    break;
                }
            }

            // The computer becomes current only when some drive opened. Otherwise the
            // unavailable-resource window is shown and currentComputer_fileBrowser keeps the
            // previous machine.
            if (canChangeDrive == true)
            {
                currentComputer_fileBrowser = _computer;
                onChangeDirectory_fileBrowser = true;
                onChangeComputer = false;
            }
            else
            {
                links.guiManager.OpenCloseResourceUnavailableWindow(true);
            }
        }
        else
        {
            links.guiManager.OpenCloseResourceUnavailableWindow(true);
        }
    }
    //СМЕНА ТЕКУЩЕГО ДИСКА
    public bool ChangeCurrentDrive(string _drive)
    {
        bool success = false;

        // Uses the same mode dispatch as ChangeCurrentComputer, so a drive opened here lands in
        // the same view.
        if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
        {
            if (fileBrowserMode == FileBrowserMode.TilesImages)
            {
                success = ChangeCurrentDirectory_Mobile(_drive);
            }
            else
            {
                success = ChangeCurrentDirectory(_drive);
            }
        }
        else
        {
            success = ChangeCurrentDirectory_Mobile(_drive);
        }
        onChangeDrive = false;
        return success;
    }
    //ВКЛЮЧИТЬ ПОДБОР КАРТИНКИ В СЛОЙ
    public void ApplyCurrentDirectory()
    {
        // A separator is appended, so the receivers get a folder path ending in it; the mobile
        // variant passes the folder exactly as stored.
        string directory = currentDirectory_fileBrowser.fullName + General.directorySeparator;
        // Only one target receives the folder, in this priority: print window, then save window,
        // then load window.
        if (links.guiManager.onShowAskPrintWindow)
        {
            links.parser.printsFolderUri = directory;
        }
        else if (links.guiManager.onShowSaveProjectWindow)
        {
            links.saver.savesFolderUri = directory;
        }
        else if (links.guiManager.onShowLoadProjectWindow)
        {
            links.saver.savesFolderUri = directory;
        }

        // The saver rescans after its folder changes, with argument 0 for the save window and 1
        // for the load window.
        if (links.guiManager.onShowSaveProjectWindow)
        {
            links.saver.CheckSaves_offline(0);
        }
        if (links.guiManager.onShowLoadProjectWindow)
        {
            links.saver.CheckSaves_offline(1);
        }
        // The browser closes in every case, even when no window flag was set and the folder went
        // nowhere.
        links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
    }

    //ПОЛУЧИТЬ КАРТИНКИ ОТСАЛЛИРОВАННЫЕ И ВЫБРОШЕННЫЕ В СПИСОК
    public IEnumerator GetTexturesThumbnailsForFolder(string _uri)
    {
        // The first yield puts the work off to the next frame, so StartCoroutine returns to the
        // directory changer before the wait window opens.
        yield return null;
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка картинок"), false);

        for (int i = 0; i < imageFiles_fileBrowser.Length; i++)
        {
            // Every 50 files the progress text is refreshed and two end-of-frame waits let the GUI
            // draw it. With 120 files it shows 0, 50 and 100 of 120.
            if (i % 50 == 0)
            {
                links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка картинок") + "\n" + (i).ToString() + " " + Translator.GetString("из") + " " + (imageFiles_fileBrowser.Length).ToString(), false);

                for (int j = 0; j < 2; j++)
                {
                    yield return new WaitForEndOfFrame();
                }
            }


            // A file that cannot be opened or decoded leaves a null slot instead of stopping the
            // rest of the folder.
            try
            {
                fileTextures_imageBrowser[i] = GetTextureThumbnailByUri(imageFiles_fileBrowser[i]);
            }
            catch
            {
                fileTextures_imageBrowser[i] = null;
            }
        }
        links.guiManager.CloseWaitWindow();
    }
    //ПОЛУЧИТЬ УМЕНЬШЕННУЮ ТЕКСТУРУ ПО URI
    public Texture2D GetTextureThumbnailByUri(string _uri)
    {
        // LoadImage below resizes this 8x8 texture to the decoded JPEG, so the starting size does
        // not matter.
        Texture2D texture = new Texture2D(8, 8, TextureFormat.RGB24, false);


        // Превращаем наш файл в поток данных 
        System.Drawing.Image image = System.Drawing.Image.FromFile(_uri);


        float newWidth = 0;
        float newHeight = 0;
        float maxWidth = 120;
        float maxHeight = 120;
        // The longer side is capped at 120 and the other side is scaled by the same factor.
        // 1920x1080 gives 120x67.5, cast to 120x67; 600x800 gives 90x120; images already within
        // 120 keep their size. Square images take the height branch.
        if (image.Width > image.Height)
        {
            newWidth = Mathf.Min(image.Width, maxWidth);
            newHeight = ((float)image.Height) / (((float)image.Width) / newWidth);
        }
        else
        {
            newHeight = Mathf.Min(image.Height, maxHeight);
            newWidth = ((float)image.Width) / (((float)image.Height) / newHeight);
        }

        // ДЕЛАЕМ ТУМБ
        System.Drawing.Image thumbImage = image.GetThumbnailImage((int)newWidth, (int)newHeight, null, System.IntPtr.Zero);


        // The thumbnail is re-encoded as JPEG in memory because Texture2D.LoadImage takes encoded
        // PNG or JPEG bytes, not a System.Drawing image.
        MemoryStream ms = new MemoryStream();
        thumbImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

        //ОБНОВЛЯЕМ ТЕКСТУРУ ТЕКСТУРУ

        image.Dispose();
        // Both images are disposed after Save; the encoded bytes already sit in the stream, so
        // LoadImage still gets them.
        thumbImage.Dispose();
        texture.LoadImage(ms.ToArray());
        ms.Close();
        return texture;
    }
    #endregion

    #region МОБИЛЬНИК
    //СМЕНА ТЕКУЩЕЙ ДИРЕКТОРИИ
    public bool ChangeCurrentDirectory_Mobile(string _uri)
    {
        //верификация папки
        print("ChangeCurrentDirectory_Mobile: " + _uri);
        // A missing folder returns false without any window, while an existing one that cannot be
        // read opens the unavailable-resource window below.
        if (!Tools.DirectoryExists(_uri))
        {
            return false;
        }

        //пытаемся прочить в раздел вдруг пойдет ошибка
        try
        {
            // The listing is only a probe and its result is thrown away. It raises access errors
            // before any state is touched.
            Directory.GetDirectories(_uri);
        }
        catch (Exception exc)
        {
            links.guiManager.OpenCloseResourceUnavailableWindow(true);
            print(Translator.GetString("Не удалось перейти к папке\n") + exc.ToString());
            return false;
        }

        //если на создании картынок то убиваем картинки
        if (fileBrowserMode == FileBrowserMode.TilesImages)
        {
            //убиваем картинки маленькие
            for (int i = 0; i < fileTextures_imageBrowser.Length; i++)
            {
                // Old thumbnails are destroyed before the array is dropped, except textures held
                // in the cropped cache, which the loaders hand out again on later visits.
                if (!cropedImages_fileBrowser_mobile.Contains(fileTextures_imageBrowser[i])) Destroy(fileTextures_imageBrowser[i]);
            }
            fileTextures_imageBrowser = new Texture2D[0];
            // Releases the memory of textures that are no longer referenced now that the
            // thumbnails are gone.
            Resources.UnloadUnusedAssets();
        }



        // State changes only after both checks pass, so a failed change leaves the previous folder
        // and lists in place.
        currentDirectory_fileBrowser_mobile = _uri;
        onChangeDirectory_fileBrowser = true;

        //НУЖНО ВСЕГДА

        folders_fileBrowser_mobile = Tools.GetDirectoriesFromDirectory(currentDirectory_fileBrowser_mobile, "*", 1);
        // The scroll resets so the new folder list starts at the top.
        links.guiManager.fileBrowser_directories_scrollValue = 0;


        //ЗНАЧЕНИЯ ДЛЯ ПОДБОРА КАРТИНОК ЗАГРУЗИЦА КАРТИНОК В СПИСОК И ТОЛЬКО ДЛЯ ПОДБОРА ПЛИТКИ
        if (fileBrowserMode == FileBrowserMode.TilesImages)
        {
            //ПРОВЕРКА НА ФАЙЛЫ


            string[] _files = Tools.GetFilesInFolderByPatterns(currentDirectory_fileBrowser_mobile, "*.jpg|*.jpeg|*.png|*.tiff|*.gif", 1);
            // Copied into a new array of the same length. The texture array below is sized to
            // match, which keeps indexes aligned for the coroutine.
            files_fileBrowser_mobile = new string[_files.Length];
            for (int i = 0; i < _files.Length; i++)
            {
                files_fileBrowser_mobile[i] = _files[i];
            }

            //ЗАГРУЗКА ТУМБНЕЙЛОВ
            fileTextures_imageBrowser = new Texture2D[files_fileBrowser_mobile.Length];
            links.guiManager.fileBrowser_files_scrollValue = 0;

            // Thumbnails load over later frames, so this method returns true before they finish.
            StartCoroutine(GetTexturesThumbnailsForFolder_Mobile(currentDirectory_fileBrowser_mobile));
        }
        //ФИКСИРУЕМ СТАРТВОЫЙ УРОВЕНЬ ДЛЯ ОТКРЫТИЯ ДОСТУПА ЛЮДЯМ
        if (fileBrowserMode == FileBrowserMode.TilesImages)
        {
            startImagesFolderUri = currentDirectory_fileBrowser_mobile;
        }
        return true;
    }
    //ВКЛЮЧИТЬ ПОДБОР КАРТИНКИ В СЛОЙ
    public void ApplyCurrentDirectory_Mobile()
    {
        string directory = currentDirectory_fileBrowser_mobile;
        if (links.guiManager.onShowAskPrintWindow)
        {
            links.parser.printsFolderUri = directory;
        }
        else if (links.guiManager.onShowSaveProjectWindow)
        {
            links.saver.savesFolderUri = directory;
        }
        else if (links.guiManager.onShowLoadProjectWindow)
        {
            links.saver.savesFolderUri = directory;
        }

        if (links.guiManager.onShowSaveProjectWindow)
        {
            links.saver.CheckSaves_offline(0);
        }
        if (links.guiManager.onShowLoadProjectWindow)
        {
            links.saver.CheckSaves_offline(1);
        }
        links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
    }
    //ПОЛУЧИТЬ КАРТИНКИ И ВЫБРОШЕННЫЕ В СПИСОК ДЛЯ ТОГО ЧТО БЫ ВЫВЕСТИ ИХ В БРАУЗЕР
    public IEnumerator GetTexturesThumbnailsForFolder_Mobile(string _uri)
    {
        // Same frame pacing as GetTexturesThumbnailsForFolder: every 50 files the progress text
        // updates and two frames pass.
        yield return null;
        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка картинок"), false);

        for (int i = 0; i < files_fileBrowser_mobile.Length; i++)
        {
            if (i % 50 == 0)
            {
                links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка картинок") + "\n" + (i).ToString() + " " + Translator.GetString("из") + " " + (files_fileBrowser_mobile.Length).ToString(), false);

                for (int j = 0; j < 2; j++)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            try
            {
                fileTextures_imageBrowser[i] = GetTextureThumbnailByUri_Mobile(files_fileBrowser_mobile[i]);
            }
            catch
            {
                fileTextures_imageBrowser[i] = null;
            }
        }
        links.guiManager.CloseWaitWindow();
    }
    //ПОЛУЧИТЬ ТЕКСТУРУ ПО URI
    public Texture2D GetTextureThumbnailByUri_Mobile(string _uri)
    {

        // Cached cropped textures come first. The first entry whose path matches exactly and whose
        // texture exists is returned as the shared object.
        for (int i = 0; i < cropedFiles_fileBrowser_mobile.Count; i++)
        {
            if (cropedFiles_fileBrowser_mobile[i] == _uri && cropedImages_fileBrowser_mobile[i] != null)
            {
                return cropedImages_fileBrowser_mobile[i];
            }
        }
        Texture2D result_texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
        byte[] bytes = Tools.ReadAllBytes(_uri);
        // Files over 20,000,000 bytes are not decoded: their size is printed and the emptied array
        // yields a blank 8x8 texture.
        if (bytes.Length > 20000000)//>20Мб
        {
            print(bytes.Length);
            bytes = new byte[0];
        }
        if (bytes.Length != 0)
        {
            // This decodes the whole file at full resolution, with no downscaling; LoadImage
            // resizes the texture to the image.
            result_texture.LoadImage(bytes);
        }
        else
        {
            // Apply uploads the untouched 8x8 texture so it can still be drawn.
            result_texture.Apply();
        }

        return result_texture;
    }
    #endregion

    #region РАБОТА С ДОВЗРАТОМ ОТНОСИТЕЛЬНО ТЕКУЩЕЙ ДИТРИКТОРИИ
    //СМЕНА ТЕКУЩЕЙ ДИРЕКТОРИИ
    public bool ChangeCurrentDirectory(string _uri)
    {
        //верификация папки
        print("ChangeCurrentDirectory: " + _uri);
        // Same two checks as ChangeCurrentDirectory_Mobile: a missing folder returns false
        // quietly, and an unreadable one shows the unavailable window.
        if (!Tools.DirectoryExists(_uri))
        {
            return false;
        }

        //пытаемся прочить в раздел вдруг пойдет ошибка
        try
        {
            Directory.GetDirectories(_uri);
        }
        catch (Exception exc)
        {
            links.guiManager.OpenCloseResourceUnavailableWindow(true);
            print(Translator.GetString("Не удалось открыть директорию\n") + exc.ToString());
            return false;
        }

        //если на создании картынок то убиваем картинки
        if (fileBrowserMode == FileBrowserMode.TilesImages)
        {
            //убиваем картинки маленькие
            for (int i = 0; i < fileTextures_imageBrowser.Length; i++)
            {
                // Every texture in the array is destroyed before the array is replaced.
                Destroy(fileTextures_imageBrowser[i]);
            }
            fileTextures_imageBrowser = new Texture2D[0];
            Resources.UnloadUnusedAssets();
        }

        string _parentDir = string.Empty;
        try
        {
            // A drive root has no parent, so Parent is null and reading FullName throws; the catch
            // leaves the parent empty. C:\ gets an empty parent, while C:\Photos gets C:\.
            _parentDir = new DirectoryInfo(_uri).Parent.FullName;
        }
        catch
        {
            _parentDir = string.Empty;
        }
        // The last two arguments mark this as a real folder with no shortcut target.
        currentDirectory_fileBrowser = new NetFolder(new DirectoryInfo(_uri).FullName, new DirectoryInfo(_uri).Name, false, _parentDir, string.Empty);

        onChangeDirectory_fileBrowser = true;
        folders_fileBrowser.Clear();



        DirectoryInfo[] _dirs = new DirectoryInfo(currentDirectory_fileBrowser.fullName).GetDirectories();
        foreach (DirectoryInfo dir in _dirs)
        {
            string _parent = string.Empty;
            try
            {
                _parent = new DirectoryInfo(_uri).Parent.FullName;
            }
            catch
            {
                _parent = string.Empty;
            }
            NetFolder folder = new NetFolder(dir.FullName, dir.Name, false, _parent, string.Empty);
            folders_fileBrowser.Add(folder);
        }



        // Shortcut files are resolved through the Windows Script Host COM interface. Only
        // shortcuts whose target is an existing folder are added, flagged true and carrying that
        // target path; shortcuts to files are skipped.
        FileInfo[] _llnks = new DirectoryInfo(currentDirectory_fileBrowser.fullName).GetFiles("*.lnk");
        foreach (FileInfo llnk in _llnks)
        {
            WshShell shell = new WshShell(); //Create a new WshShell Interface
            IWshShortcut link = (IWshShortcut)shell.CreateShortcut(llnk.FullName); //Link the interface to our shortcut
            if (!Tools.DirectoryExists(link.TargetPath))//ЕСЛИ НАШЛ НЕ ПАПКУ
            {
                continue;
            }
            string _parent = string.Empty;
            try
            {
                _parent = new DirectoryInfo(_uri).Parent.FullName;
            }
            catch
            {
                _parent = string.Empty;
            }
            NetFolder folder = new NetFolder(llnk.FullName, llnk.Name, true, _parent, link.TargetPath);
            folders_fileBrowser.Add(folder);
        }


        links.guiManager.fileBrowser_directories_scrollValue = 0;
        //ЗНАЧЕНИЯ ДЛЯ ПОДБОРА КАРТИНОК ЗАГРУЗИЦА КАРТИНОК В СПИСОК И ТОЛЬКО ДЛЯ ПОДБОРА ПЛИТКИ
        if (fileBrowserMode == FileBrowserMode.TilesImages)
        {
            // Only files matching these image extensions are listed. The texture array is sized to
            // the list so the coroutine can fill it index by index.
            imageFiles_fileBrowser = Tools.GetFilesInFolderByPatterns(currentDirectory_fileBrowser.fullName, "*.jpg|*.jpeg|*.png|*.tiff|*.gif", 1);
            fileTextures_imageBrowser = new Texture2D[imageFiles_fileBrowser.Length];
            links.guiManager.fileBrowser_files_scrollValue = 0;

            StartCoroutine(GetTexturesThumbnailsForFolder(currentDirectory_fileBrowser.fullName));
        }

        return true;
    }
    #endregion

    //ПОЛУЧИТЬ ТЕКСТУРУ ПО URI
    public Texture2D GetTextureByUri(string _uri)
    {
        // Uses the same cache lookup as GetTextureThumbnailByUri_Mobile but has no size limit, so
        // any other file is read and decoded in full.
        for (int i = 0; i < cropedFiles_fileBrowser_mobile.Count; i++)
        {
            if (cropedFiles_fileBrowser_mobile[i] == _uri && cropedImages_fileBrowser_mobile[i] != null)
            {
                return cropedImages_fileBrowser_mobile[i];
            }
        }

        byte[] bytes = Tools.ReadAllBytes(_uri);
        Texture2D result_texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
        result_texture.LoadImage(bytes);
        return result_texture;
    }
}
