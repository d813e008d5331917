// Stand-in for IWshRuntimeLibrary (the Windows Script Host Object Model, a COM library): WshShell.CreateShortcut
// opens a shortcut (.lnk) and IWshShortcut.TargetPath gives its target, read here from the file itself in the
// Shell Link Binary File Format (MS-SHLLINK): the header, then the LinkTargetIDList, the LinkInfo (local base
// path or network share name, plus the common path suffix) and the string data (relative path).
// The target comes from LinkInfo, else from the item ID list (drive + file entry names), else from the relative
// path resolved against the shortcut's folder. A missing or unreadable file gives an empty TargetPath.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	/// <summary>
	/// The COM IWshShortcut also lets TargetPath be set and offers Save, Arguments,
	/// WorkingDirectory and more; this one only reads the target of a shortcut file that already
	/// exists.
	/// </summary>
	public interface IWshShortcut
	{
		string TargetPath { get; }
	}

	public class WshShell
	{
		public object CreateShortcut(string PathLink)
		{
			return new WshShortcut(PathLink);
		}
	}

	class WshShortcut : IWshShortcut
	{
		public string TargetPath { get; private set; }

		public WshShortcut(string pathLink)
		{
			TargetPath = string.Empty;
			try
			{
				if (File.Exists(pathLink))
					TargetPath = ShellLink.ReadTarget(File.ReadAllBytes(pathLink), Path.GetDirectoryName(Path.GetFullPath(pathLink)));
			}
			catch (Exception) { }
		}
	}

	static class ShellLink
	{
		const uint HasLinkTargetIDList = 0x1, HasLinkInfo = 0x2, HasName = 0x4, HasRelativePath = 0x8,
			IsUnicode = 0x80, ForceNoLinkInfo = 0x100;

		public static string ReadTarget(byte[] b, string linkFolder)
		{
			if (b.Length < 0x4C || U32(b, 0) != 0x4C) return string.Empty;
			uint flags = U32(b, 0x14);
			int pos = 0x4C;

			string fromIdList = string.Empty;
			if ((flags & HasLinkTargetIDList) != 0)
			{
				int size = U16(b, pos);
				fromIdList = ReadIdList(b, pos + 2, pos + 2 + size);
				pos += 2 + size;
			}

			string fromLinkInfo = string.Empty;
			if ((flags & HasLinkInfo) != 0)
			{
				if ((flags & ForceNoLinkInfo) == 0) fromLinkInfo = ReadLinkInfo(b, pos);
				pos += (int)U32(b, pos);
			}

			string relative = string.Empty;
			bool unicode = (flags & IsUnicode) != 0;
			if ((flags & HasName) != 0) ReadCountedString(b, ref pos, unicode);
			if ((flags & HasRelativePath) != 0) relative = ReadCountedString(b, ref pos, unicode);

			if (fromLinkInfo != string.Empty) return fromLinkInfo;
			if (fromIdList != string.Empty) return fromIdList;
			if (relative != string.Empty)
				return Path.GetFullPath(Path.Combine(linkFolder, relative.Replace('\\', Path.DirectorySeparatorChar)));
			return string.Empty;
		}

		static string ReadLinkInfo(byte[] b, int start)
		{
			uint headerSize = U32(b, start + 4);
			uint linkInfoFlags = U32(b, start + 8);
			bool unicodeOffsets = headerSize >= 0x24;
			string suffix = unicodeOffsets && U32(b, start + 0x20) != 0
				? Z16(b, start + (int)U32(b, start + 0x20)) : Z8(b, start + (int)U32(b, start + 0x18));

			if ((linkInfoFlags & 0x1) != 0)
			{
				string basePath = unicodeOffsets && U32(b, start + 0x1C) != 0
					? Z16(b, start + (int)U32(b, start + 0x1C)) : Z8(b, start + (int)U32(b, start + 0x10));
				return Join(basePath, suffix);
			}
			if ((linkInfoFlags & 0x2) != 0)
			{
				int cnrl = start + (int)U32(b, start + 0x14);
				uint netNameOffset = U32(b, cnrl + 8);
				string netName = netNameOffset > 0x14 ? Z16(b, cnrl + (int)U32(b, cnrl + 0x14)) : Z8(b, cnrl + (int)netNameOffset);
				return Join(netName, suffix);
			}
			return string.Empty;
		}

		static string ReadIdList(byte[] b, int pos, int end)
		{
			string path = string.Empty;
			while (pos + 3 <= end)
			{
				int size = U16(b, pos);
				if (size < 3 || pos + size > end) break;
				int kind = b[pos + 2] & 0x70;
				if (kind == 0x20) path = Z8(b, pos + 3);
				else if (kind == 0x30 && path != string.Empty) path = Join(path, FileEntryName(b, pos, size));
				pos += size;
			}
			return path;
		}

		static string FileEntryName(byte[] b, int item, int size)
		{
			int end = item + size;
			for (int i = item + 14; i + 4 <= end; i++)
			{
				if (U32(b, i) != 0xBEEF0004 || i < 4) continue;
				int ext = i - 4;
				int version = U16(b, ext + 2);
				int nameOffset = version >= 9 ? 0x2E : version == 8 ? 0x2A : version == 7 ? 0x26 : 0x14;
				if (version >= 3 && ext + nameOffset < end) return Z16(b, ext + nameOffset);
			}
			return (b[item + 2] & 0x04) != 0 ? Z16(b, item + 14) : Z8(b, item + 14);
		}

		static string ReadCountedString(byte[] b, ref int pos, bool unicode)
		{
			int count = U16(b, pos);
			int length = unicode ? count * 2 : count;
			string s = unicode ? Encoding.Unicode.GetString(b, pos + 2, length) : Encoding.UTF8.GetString(b, pos + 2, length);
			pos += 2 + length;
			return s;
		}

		static string Join(string head, string tail)
		{
			if (tail == string.Empty) return head;
			if (head.EndsWith("\\") || head.EndsWith("/")) return head + tail;
			return head + (head.Contains("/") ? "/" : "\\") + tail;
		}

		static string Z8(byte[] b, int pos)
		{
			int end = pos;
			while (end < b.Length && b[end] != 0) end++;
			return Encoding.UTF8.GetString(b, pos, end - pos);
		}

		static string Z16(byte[] b, int pos)
		{
			int end = pos;
			while (end + 1 < b.Length && (b[end] != 0 || b[end + 1] != 0)) end += 2;
			return Encoding.Unicode.GetString(b, pos, end - pos);
		}

		static int U16(byte[] b, int pos) { return b[pos] | (b[pos + 1] << 8); }
		static uint U32(byte[] b, int pos) { return (uint)(b[pos] | (b[pos + 1] << 8) | (b[pos + 2] << 16) | (b[pos + 3] << 24)); }
	}
}
