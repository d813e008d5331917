using System;
using System.IO;
using UnityEngine;

public class Logger : MonoBehaviour
{
	public Links links;

	public void CreateLogFile()
	{
		MoveObsoleteLogFolder();
		DeleteOldLogFiles();
		string text = links.parser.logsFolderUri;
		if (links.guiManager.guiMode == GUIMode.Online)
		{
			text = text + "Санвиз" + General.directorySeparator;
		}

		if (links.guiManager.guiMode == GUIMode.PC)
		{
			text = text + "Санвиз_PC" + General.directorySeparator;
		}

		if (links.guiManager.guiMode == GUIMode.Mobile)
		{
			text = text + "Санвиз_Mobile" + General.directorySeparator;
		}

		string text2 = DateTime.Now.ToString("dd-MM-yyyy");
		text = text + text2 + General.directorySeparator;
		text2 = DateTime.Now.ToString("HH-mm-ss");
		links.parser.logFileUri = text + "log_" + text2 + ".txt";
		Tools.CreateDirectory(text);
		text2 = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");
		Tools.WriteAllText(links.parser.logFileUri, text2 + " СанВиз версии " + links.general.currentVersion + " " + links.parser.versionOptions + "\r\n");
	}

	public void DeleteOldLogFiles()
	{
		for (int i = 0; i <= 4; i++)
		{
			string text = links.parser.logsFolderUri;
			if (i == 0)
			{
				text = text + "Санвиз" + General.directorySeparator;
			}
			else if (i == 1)
			{
				text = text + "Санвиз_PC" + General.directorySeparator;
			}
			else if (i == 2)
			{
				text = text + "Установщик" + General.directorySeparator;
			}
			else if (i == 3)
			{
				text = text + "Редактор коллекций" + General.directorySeparator;
			}
			else if (i == 4)
			{
				text = text + "Синхронизатор коллекций" + General.directorySeparator;
			}

			if (!Tools.DirectoryExists(text))
			{
				continue;
			}

			string[] directoriesFromDirectory = Tools.GetDirectoriesFromDirectory(text, "*", 1);
			for (int j = 0; j < directoriesFromDirectory.Length; j++)
			{
				if (!Tools.DirectoryExists(directoriesFromDirectory[j]))
				{
					continue;
				}

				string[] array = Tools.PathGetFileName(directoriesFromDirectory[j]).Split('-');
				if (array.Length == 3)
				{
					string text2 = array[2];
					string text3 = array[1];
					string text4 = array[0];
					DateTime dt = new DateTime(Convert.ToInt32(text2), Convert.ToInt32(text3), Convert.ToInt32(text4));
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
		string text = "C:" + General.directorySeparator + "Sanviz_Logs" + General.directorySeparator;
		if (Tools.DirectoryExists(text))
		{
			string path = text + "Внимание - логи переехали.txt";
			Tools.WriteAllText(path, "Содержимое папки C:/Sanviz_Logs/ переехало в папку " + links.parser.contentFolderUri + "Логи/.\r\nДанная папка будет удалена через какое-то время автоматически. Либо вы можете удалить её вручную");
		}

		for (int i = 0; i <= 4; i++)
		{
			string text2 = text;
			if (i == 0)
			{
				text2 = text2 + "Санвиз" + General.directorySeparator;
			}
			else if (i == 1)
			{
				text2 = text2 + "Санвиз_PC" + General.directorySeparator;
			}
			else if (i == 2)
			{
				text2 = text2 + "Установщик" + General.directorySeparator;
			}
			else if (i == 3)
			{
				text2 = text2 + "Редактор коллекций" + General.directorySeparator;
			}
			else if (i == 4)
			{
				text2 = text2 + "Синхронизатор коллекций" + General.directorySeparator;
			}

			if (Tools.DirectoryExists(text2))
			{
				string text3 = text2.Replace(text, links.parser.logsFolderUri);
				if (!Tools.DirectoryExists(text3))
				{
					Tools.CopyDirectoryWithFiles(text2, text3);
				}
			}
		}

		if (DateTime.Now > Parser.dateForDeleteOldFolders)
		{
			Tools.DeleteDirectoryWithFiles(text);
		}
	}

	public void AddEntryToLog(string _entryText)
	{
		Tools.AppendAllText(links.parser.logFileUri, "\r\n" + _entryText);
	}
}
