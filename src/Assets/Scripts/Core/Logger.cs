/*
 * Manages the application's text log. CreateLogFile copies log folders from an obsolete location
 * into links.parser.logsFolderUri and prunes date folders older than 40 days. It then builds a
 * path from mode folder, date folder and time-stamped file name, and writes a header line. The
 * path is kept in links.parser.logFileUri for AddEntryToLog, so CreateLogFile must run before any
 * entry is added.
 */
using System;
using System.IO;
using UnityEngine;

public class Logger : MonoBehaviour
{
	public Links links;

	public void CreateLogFile()
	{
		// Migration runs before pruning, so copied folders are pruned in the same pass.
		MoveObsoleteLogFolder();
		DeleteOldLogFiles();
		string logFolder = links.parser.logsFolderUri;
		// A guiMode outside these three puts the date folder directly in the logs root.
		if (links.guiManager.guiMode == GUIMode.Online)
		{
			logFolder = logFolder + "Санвиз" + General.directorySeparator;
		}

		if (links.guiManager.guiMode == GUIMode.PC)
		{
			logFolder = logFolder + "Санвиз_PC" + General.directorySeparator;
		}

		if (links.guiManager.guiMode == GUIMode.Mobile)
		{
			logFolder = logFolder + "Санвиз_Mobile" + General.directorySeparator;
		}

		// Date folders are named day-month-year, the form DeleteOldLogFiles parses back by
		// splitting on '-'.
		string stamp = DateTime.Now.ToString("dd-MM-yyyy");
		logFolder = logFolder + stamp + General.directorySeparator;
		stamp = DateTime.Now.ToString("HH-mm-ss");
		links.parser.logFileUri = logFolder + "log_" + stamp + ".txt";
		Tools.CreateDirectory(logFolder);
		stamp = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");
		// WriteAllText starts a new file with a timestamp, version and options header; later
		// entries only append.
		Tools.WriteAllText(links.parser.logFileUri, stamp + " СанВиз версии " + links.general.currentVersion + " " + links.parser.versionOptions + "\r\n");
	}

	public void DeleteOldLogFiles()
	{
		for (int i = 0; i <= 4; i++)
		{
			string logFolder = links.parser.logsFolderUri;
			if (i == 0)
			{
				logFolder = logFolder + "Санвиз" + General.directorySeparator;
			}
			else if (i == 1)
			{
				logFolder = logFolder + "Санвиз_PC" + General.directorySeparator;
			}
			else if (i == 2)
			{
				logFolder = logFolder + "Установщик" + General.directorySeparator;
			}
			else if (i == 3)
			{
				logFolder = logFolder + "Редактор коллекций" + General.directorySeparator;
			}
			else if (i == 4)
			{
				logFolder = logFolder + "Синхронизатор коллекций" + General.directorySeparator;
			}

			if (!Tools.DirectoryExists(logFolder))
			{
				continue;
			}

			string[] directoriesFromDirectory = Tools.GetDirectoriesFromDirectory(logFolder, "*", 1);
			for (int j = 0; j < directoriesFromDirectory.Length; j++)
			{
				if (!Tools.DirectoryExists(directoriesFromDirectory[j]))
				{
					continue;
				}

				// Only names splitting into exactly three parts are parsed, as day, month and
				// year. Convert.ToInt32 throws FormatException on a non-numeric part.
				string[] dateParts = Tools.PathGetFileName(directoriesFromDirectory[j]).Split('-');
				if (dateParts.Length == 3)
				{
					DateTime dt = new DateTime(Convert.ToInt32(dateParts[2]), Convert.ToInt32(dateParts[1]), Convert.ToInt32(dateParts[0]));
					// dt is midnight of the folder's date, so a folder dated exactly 40 days back
					// exceeds 40.0 as soon as that day has started.
					if ((DateTime.Now - dt).TotalDays > 40.0)
					{
						Tools.DeleteDirectoryWithFiles(directoriesFromDirectory[j]);
					}
				}
			}
		}
	}

	public void MoveObsoleteLogFolder()
	{
		// An obsolete logs folder at the drive root; when it exists, a notice file pointing to the
		// new location is written into it.
		string obsoleteFolder = "C:" + General.directorySeparator + "Sanviz_Logs" + General.directorySeparator;
		if (Tools.DirectoryExists(obsoleteFolder))
		{
			string path = obsoleteFolder + "Внимание - логи переехали.txt";
			Tools.WriteAllText(path, "Содержимое папки C:/Sanviz_Logs/ переехало в папку " + links.parser.contentFolderUri + "Логи/.\r\nДанная папка будет удалена через какое-то время автоматически. Либо вы можете удалить её вручную");
		}

		for (int i = 0; i <= 4; i++)
		{
			string oldFolder = obsoleteFolder;
			if (i == 0)
			{
				oldFolder = oldFolder + "Санвиз" + General.directorySeparator;
			}
			else if (i == 1)
			{
				oldFolder = oldFolder + "Санвиз_PC" + General.directorySeparator;
			}
			else if (i == 2)
			{
				oldFolder = oldFolder + "Установщик" + General.directorySeparator;
			}
			else if (i == 3)
			{
				oldFolder = oldFolder + "Редактор коллекций" + General.directorySeparator;
			}
			else if (i == 4)
			{
				oldFolder = oldFolder + "Синхронизатор коллекций" + General.directorySeparator;
			}

			if (Tools.DirectoryExists(oldFolder))
			{
				// The target path swaps the old prefix for the logs root. The copy happens only
				// when the target is missing, so an existing target folder is left as is.
				string newFolder = oldFolder.Replace(obsoleteFolder, links.parser.logsFolderUri);
				if (!Tools.DirectoryExists(newFolder))
				{
					Tools.CopyDirectoryWithFiles(oldFolder, newFolder);
				}
			}
		}

		// Once the current time passes Parser.dateForDeleteOldFolders, the whole obsolete tree is
		// removed, notice file included.
		if (DateTime.Now > Parser.dateForDeleteOldFolders)
		{
			Tools.DeleteDirectoryWithFiles(obsoleteFolder);
		}
	}

	public void AddEntryToLog(string _entryText)
	{
		// Each entry is prefixed with CRLF. Because the header already ends with one, the first
		// entry follows a blank line.
		Tools.AppendAllText(links.parser.logFileUri, "\r\n" + _entryText);
	}
}
