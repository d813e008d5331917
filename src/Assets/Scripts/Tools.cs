/*
 * Static helpers shared across the program. They cover tolerance comparisons of floats, polygon
 * triangulation, cleanup and parsing of typed numbers, address escaping, and keyed AES encryption
 * with an HMAC check next to a reversible character swap. They also handle file and folder
 * operations that tolerate missing paths, XML and zip reading, Windows registry access, and
 * pixel-level texture work. The class holds no fields apart from constants. Reads of missing or
 * unreadable files return empty values or null, while writes create the parent folder first.
 * Texture helpers return new textures, except ResizeImage_02, which changes its argument.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Collections.Generic;
using System.Security.Cryptography;
using Microsoft.Win32;
using Ionic.Zip;

// Общие вспомогательные функции: сравнения с допуском, строки, шифрование, файлы, реестр, текстуры
public static class Tools
{
	#region СРАВНЕНИЯ
	// допуски (размеры в метрах, координаты в локали плитки/стены 0..1, углы в градусах)
	public const float trh_00 = 0.00001f;
	/// <summary>
	/// Wider tolerances for looser checks; the _01 variants below use trh_01.
	/// </summary>
	public const float trh_01 = 0.0001f;
	public const float trh_02 = 0.001f;
	public const float trh_04 = 0.1f;

	/// <summary>
	/// Inclusive at the edge: Apr(1f, 1.00001f) is true at the default trh_00, within float
	/// rounding.
	/// </summary>
	public static bool Apr(float _a, float _b, float _trh = trh_00)
	{
		return Mathf.Abs(_a - _b) <= _trh;
	}

	public static bool Apr_00(float _a, float _b)
	{
		return Apr(_a, _b, trh_00);
	}

	public static bool Apr_01(float _a, float _b)
	{
		return Apr(_a, _b, trh_01);
	}

	/// <summary>
	/// Strict with a margin: a value within _trh of _b counts as neither less nor more, so Less(1f,
	/// 1.000005f) is false.
	/// </summary>
	public static bool Less(float _a, float _b, float _trh = trh_00)
	{
		return _a < _b - _trh;
	}

	public static bool More(float _a, float _b, float _trh = trh_00)
	{
		return _a > _b + _trh;
	}

	/// <summary>
	/// The inclusive forms accept anything within _trh of _b; LessEqual(1.000005f, 1f) is true.
	/// </summary>
	public static bool LessEqual(float _a, float _b, float _trh = trh_00)
	{
		return _a <= _b + _trh;
	}

	public static bool MoreEqual(float _a, float _b, float _trh = trh_00)
	{
		return _a >= _b - _trh;
	}

	public static bool Less_01(float _a, float _b)
	{
		return Less(_a, _b, trh_01);
	}

	public static bool More_01(float _a, float _b)
	{
		return More(_a, _b, trh_01);
	}

	public static bool LessEqual_01(float _a, float _b)
	{
		return LessEqual(_a, _b, trh_01);
	}

	public static bool MoreEqual_01(float _a, float _b)
	{
		return MoreEqual(_a, _b, trh_01);
	}

	/// <summary>
	/// Each axis is checked separately, so the tolerance bounds every coordinate rather than the
	/// distance.
	/// </summary>
	public static bool Apr_Vectors(Vector3 _a, Vector3 _b, float _trh)
	{
		return Apr(_a.x, _b.x, _trh) && Apr(_a.y, _b.y, _trh) && Apr(_a.z, _b.z, _trh);
	}

	public static bool Apr_01_Vectors(Vector3 _a, Vector3 _b)
	{
		return Apr_Vectors(_a, _b, trh_01);
	}

	// размеры плиток равны без учёта ориентации (20х30 = 30х20: раскладка сама поворачивает плитку)
	public static bool Apr_TicSizes(Vector2 _a, Vector2 _b)
	{
		// Example: 0.2 x 0.3 and 0.3 x 0.2 match through the second, crossed comparison.
		return (Apr_01(_a.x, _b.x) && Apr_01(_a.y, _b.y)) || (Apr_01(_a.x, _b.y) && Apr_01(_a.y, _b.x));
	}

	// округление вверх до _digits знаков; через decimal, чтобы 15.66f не стало 15.67
	public static float CeilFloat(float _value, int _digits)
	{
		// Casting NaN or infinity to decimal would throw, so these values are returned unchanged.
		if (float.IsNaN(_value) || float.IsInfinity(_value)) return _value;
		decimal multiplier = 1m;
		// A zero or negative _digits leaves the multiplier at 1, which rounds up to a whole
		// number.
		for (int i = 0; i < _digits; i++) multiplier *= 10m;
		// 15.66f becomes the decimal 15.66; multiplied by 100 it is exactly 1566, whose ceiling
		// stays 1566, so the result is 15.66.
		return (float)(Math.Ceiling((decimal)_value * multiplier) / multiplier);
	}

	// триангуляция многоугольника отсечением ушей (вогнутые контуры, любой обход);
	// _clockwise: треугольники по часовой стрелке (x вправо, y вверх), иначе против
	public static int[] Triangulate(Vector2[] _points, bool _clockwise)
	{
		// Returns flat triples of indices into _points; fewer than three points give an empty
		// array.
		List<int> result = new List<int>();
		if (_points == null || _points.Length < 3) return result.ToArray();

		int n = _points.Length;
		double area = 0, minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
		for (int i = 0, j = n - 1; i < n; j = i++)
		{
			// Shoelace sum: positive means the input runs counterclockwise. The bounding box sets
			// the scale for the tolerance.
			area += (double)_points[j].x * _points[i].y - (double)_points[i].x * _points[j].y;
			minX = Math.Min(minX, _points[i].x); maxX = Math.Max(maxX, _points[i].x);
			minY = Math.Min(minY, _points[i].y); maxY = Math.Max(maxY, _points[i].y);
		}
		double size = Math.Max(maxX - minX, maxY - minY);
		// Cross products are areas, so the tolerance scales with size squared; a 10 m outline
		// gives eps = 1e-8.
		double eps = size * size * 1e-10;

		// рабочий список вершин всегда против часовой стрелки
		List<int> v = new List<int>();
		// A clockwise input is walked in reverse, so below a convex vertex always has a positive
		// cross product.
		for (int i = 0; i < n; i++) v.Add(area >= 0 ? i : n - 1 - i);

		// Twice the signed area of triangle a-b-c: positive when c lies left of a→b.
		Func<int, int, int, double> cross = (a, b, c) =>
			((double)_points[b].x - _points[a].x) * ((double)_points[c].y - _points[a].y) -
			((double)_points[b].y - _points[a].y) * ((double)_points[c].x - _points[a].x);

		int k = 0;
		int tries = 0;
		while (v.Count > 3)
		{
			int count = v.Count;
			// After a removal k is not advanced, so the vertex that moved into slot k is tested
			// next; the modulo wraps past the end.
			k %= count;
			int prev = v[(k + count - 1) % count], cur = v[k], next = v[(k + 1) % count];
			double c = cross(prev, cur, next);

			bool remove = false, addTriangle = false;
			if (Math.Abs(c) <= eps)
			{
				// Collinear or repeated vertices are dropped without a triangle, which keeps thin
				// slivers out of the mesh.
				remove = true; // вершина на прямой - убираем без треугольника
			}
			else if (c > 0)
			{
				bool isEar = true;
				for (int m = 0; m < count && isEar; m++)
				{
					int p = v[m];
					if (p == prev || p == cur || p == next) continue;
					// Points at the same position as a corner are skipped, so outlines that touch
					// themselves at a vertex can still be cut.
					if (_points[p] == _points[prev] || _points[p] == _points[cur] || _points[p] == _points[next]) continue;
					// Points inside the candidate triangle or on its edges reject the ear. For the
					// square (0,0),(1,0),(1,1),(0,1), vertex 0 is an ear because (1,1) lies
					// outside triangle 3-0-1.
					if (cross(prev, cur, p) >= -eps && cross(cur, next, p) >= -eps && cross(next, prev, p) >= -eps)
						isEar = false;
				}
				remove = addTriangle = isEar;
			}

			// tries counts consecutive rejected vertices; once a full pass finds no ear, the
			// fallback below forces progress, so the loop always ends.
			if (!remove && ++tries > count)
			{
				// ухо не найдено (самопересечение): отрезаем самую выпуклую вершину
				double best = double.MinValue;
				for (int m = 0; m < count; m++)
				{
					double cm = cross(v[(m + count - 1) % count], v[m], v[(m + 1) % count]);
					if (cm > best) { best = cm; k = m; }
				}
				prev = v[(k + count - 1) % count]; cur = v[k]; next = v[(k + 1) % count];
				remove = true;
				// A forced cut adds a triangle only when that vertex is truly convex; otherwise it
				// is just removed.
				addTriangle = best > eps;
			}

			if (remove)
			{
				if (addTriangle)
				{
					// For clockwise output the last two corners swap. The square example gives
					// 3,0,1 and then 1,2,3 counterclockwise.
					if (_clockwise) result.AddRange(new int[] { prev, next, cur });
					else result.AddRange(new int[] { prev, cur, next });
				}
				v.RemoveAt(k);
				tries = 0;
			}
			else
			{
				k++;
			}
		}

		// The last three vertices form a triangle only if they are not collinear.
		if (cross(v[0], v[1], v[2]) > eps)
		{
			if (_clockwise) result.AddRange(new int[] { v[0], v[2], v[1] });
			else result.AddRange(new int[] { v[0], v[1], v[2] });
		}

		return result.ToArray();
	}

	public static Rect GetLastRect(List<Rect> _rects)
	{
		// An empty or null list gives a zero Rect instead of throwing.
		if (_rects == null || _rects.Count == 0) return new Rect();
		return _rects[_rects.Count - 1];
	}
	#endregion

	#region СТРОКИ
	public static string floatSeparator
	{
		// Decimal separator of the current culture, for example a comma under ru-RU.
		get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
	}

	public static string clipBoard
	{
		get { return GUIUtility.systemCopyBuffer; }
		set { GUIUtility.systemCopyBuffer = value; }
	}

	// оставляет от строки число: минус в начале, цифры и один разделитель ("," или "."), не больше _maxDecimals знаков после него;
	// разделитель в результате - точка
	private static string GetFloatChars(string _text, int _maxDecimals)
	{
		StringBuilder sb = new StringBuilder();
		// The builder is created before the null check; a null input still gives an empty string.
		if (_text == null) return string.Empty;
		int decimals = -1;
		foreach (char c in _text.Trim())
		{
			// A minus is kept only as the first kept character; a later one is dropped.
			if (c == '-' && sb.Length == 0)
			{
				sb.Append(c);
			}
			else if (c >= '0' && c <= '9')
			{
				if (decimals >= 0)
				{
					// With _maxDecimals 2, " -12,345abc" becomes "-12.34". Extra digits and a
					// second separator are ignored.
					if (decimals >= _maxDecimals) continue;
					decimals++;
				}
				sb.Append(c);
			}
			else if ((c == '.' || c == ',') && decimals < 0)
			{
				// With _maxDecimals 0 the separator is dropped and every digit after it is
				// skipped, so "12,7" becomes "12".
				if (_maxDecimals > 0) sb.Append('.');
				decimals = 0;
			}
		}
		return sb.ToString();
	}

	public static float TrimStringToFloat_float(string _text)
	{
		float result;
		// Invariant culture matches the dot that GetFloatChars writes. "1 200,5" gives 1200.5,
		// while empty or sign-only input fails and gives 0.
		if (float.TryParse(GetFloatChars(_text, int.MaxValue), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			return result;
		return 0f;
	}

	// чистит ввод в текстовом поле до числа с числом знаков из формата ("f0", "f2"); разделитель - текущей культуры
	public static string TrimStringToFloat(string _text, string _format)
	{
		int decimals = 0;
		// "f2" gives 2 decimals. A null format, a bare "f" or an unreadable tail gives 0, because
		// TryParse sets 0 on failure.
		if (!string.IsNullOrEmpty(_format) && _format.Length > 1) int.TryParse(_format.Substring(1), out decimals);
		return GetFloatChars(_text, decimals).Replace(".", floatSeparator);
	}

	public static int ConverStringToInt(string _text)
	{
		int result;
		// A clean integer is parsed directly; anything else goes through float cleanup and
		// rounding, so "12,6" gives 13.
		if (_text != null && int.TryParse(_text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return result;
		return Mathf.RoundToInt(TrimStringToFloat_float(_text));
	}

	// "600;1200" -> (600, 1200)
	public static Vector2 StringToV2(string _text)
	{
		if (string.IsNullOrEmpty(_text)) return Vector2.zero;
		string[] parts = _text.Split(';');
		// A missing second part gives 0 and extra parts are ignored; for example "600" gives (600,
		// 0).
		return new Vector2(TrimStringToFloat_float(parts[0]), parts.Length > 1 ? TrimStringToFloat_float(parts[1]) : 0f);
	}

	// экранирует адрес для загрузки: пробелы, кириллица и прочее - в %XX (UTF-8), строение адреса и готовые %XX не трогает
	public static string EscapeString(string _uri)
	{
		if (string.IsNullOrEmpty(_uri)) return string.Empty;
		// Unreserved and reserved URI characters pass through, so the structure of the address
		// stays unchanged.
		const string allowed = "-._~:/?#[]@!$&'()*+,;=";
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _uri.Length; i++)
		{
			char c = _uri[i];
			if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || allowed.IndexOf(c) >= 0)
			{
				sb.Append(c);
			}
			else if (c == '%' && i + 2 < _uri.Length && Uri.IsHexDigit(_uri[i + 1]) && Uri.IsHexDigit(_uri[i + 2]))
			{
				sb.Append(c);
			}
			else
			{
				// A surrogate pair is encoded as one character; "a b" gives "a%20b" and "ж" gives
				// "%D0%B6".
				int len = char.IsHighSurrogate(c) && i + 1 < _uri.Length ? 2 : 1;
				foreach (byte b in Encoding.UTF8.GetBytes(_uri.Substring(i, len))) sb.Append('%').Append(b.ToString("X2"));
				i += len - 1;
			}
		}
		return sb.ToString();
	}

	public static string RemoveDisabledCharsInString(string _text, IEnumerable<char> _disabledChars)
	{
		// Null or empty text is returned as it is, so null stays null.
		if (string.IsNullOrEmpty(_text) || _disabledChars == null) return _text;
		HashSet<char> disabled = new HashSet<char>(_disabledChars);
		StringBuilder sb = new StringBuilder();
		foreach (char c in _text)
		{
			if (!disabled.Contains(c)) sb.Append(c);
		}
		return sb.ToString();
	}
	#endregion

	#region ШИФРОВАНИЕ
	// ключ AES (32 байта) и ключ подписи HMAC (32 байта) из текстового ключа
	private static byte[] GetKeyBytes_AES(string _key)
	{
		// SHA-512 gives 64 bytes: the first 32 are used as the AES key and the last 32 as the HMAC
		// key. A null key is hashed as an empty string.
		using (SHA512 sha = SHA512.Create())
			return sha.ComputeHash(Encoding.UTF8.GetBytes(_key ?? string.Empty));
	}

	// результат: base64(IV | шифротекст AES-CBC | HMAC-SHA256)
	public static string GetEncryptedString_AES(string _text, string _key)
	{
		// Empty text encrypts to an empty string, which GetDecryptedString_AES also returns for
		// empty input.
		if (string.IsNullOrEmpty(_text)) return string.Empty;
		byte[] keys = GetKeyBytes_AES(_key);
		using (Aes aes = Aes.Create())
		{
			aes.Key = keys.AsSpan(0, 32).ToArray();
			// A fresh random IV for each call makes the same text encrypt differently every time.
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(_text), aes.IV);
			byte[] data = new byte[16 + cipher.Length + 32];
			Buffer.BlockCopy(aes.IV, 0, data, 0, 16);
			Buffer.BlockCopy(cipher, 0, data, 16, cipher.Length);
			// The MAC covers the IV and the ciphertext, and is checked before decryption.
			byte[] mac = HMACSHA256.HashData(keys.AsSpan(32, 32), data.AsSpan(0, 16 + cipher.Length));
			Buffer.BlockCopy(mac, 0, data, 16 + cipher.Length, 32);
			return Convert.ToBase64String(data);
		}
	}

	// не зашифрованное этим ключом (другой ключ, открытый текст, пусто) даёт string.Empty
	public static string GetDecryptedString_AES(string _text, string _key)
	{
		if (string.IsNullOrEmpty(_text)) return string.Empty;
		try
		{
			byte[] data = Convert.FromBase64String(_text.Trim());
			// At least the IV, one cipher block and the MAC must be present, and the ciphertext
			// length must be a whole number of 16-byte blocks.
			if (data.Length < 16 + 16 + 32 || (data.Length - 16 - 32) % 16 != 0) return string.Empty;
			byte[] keys = GetKeyBytes_AES(_key);
			int cipherLength = data.Length - 16 - 32;
			byte[] mac = HMACSHA256.HashData(keys.AsSpan(32, 32), data.AsSpan(0, 16 + cipherLength));
			// Compared in fixed time; a mismatch, a wrong key or changed data returns empty
			// without decrypting.
			if (!CryptographicOperations.FixedTimeEquals(mac, data.AsSpan(16 + cipherLength, 32))) return string.Empty;
			using (Aes aes = Aes.Create())
			{
				aes.Key = keys.AsSpan(0, 32).ToArray();
				return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16, cipherLength), data.AsSpan(0, 16)));
			}
		}
		catch
		{
			// Invalid base64, bad padding or invalid UTF-8 all end here as an empty string.
			return string.Empty;
		}
	}

	// имена файлов изображений каталога: буквы и цифры заменяются "перевёрнутыми" (a<->z, 0<->9, а<->я);
	// повторное применение возвращает исходное имя, результат одинаков на любой машине
	public static string GetEncryptedString_Inverter(string _text)
	{
		if (string.IsNullOrEmpty(_text)) return string.Empty;
		char[] chars = _text.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			char c = chars[i];
			// Mirror within each range: 'a' + 'z' − c. So "b1" becomes "y8", and applying it twice
			// gives back the original. Characters outside the ranges, ё among them, stay
			// unchanged.
			if (c >= 'a' && c <= 'z') c = (char)('a' + 'z' - c);
			else if (c >= 'A' && c <= 'Z') c = (char)('A' + 'Z' - c);
			else if (c >= '0' && c <= '9') c = (char)('0' + '9' - c);
			else if (c >= 'а' && c <= 'я') c = (char)('а' + 'я' - c);
			else if (c >= 'А' && c <= 'Я') c = (char)('А' + 'Я' - c);
			chars[i] = c;
		}
		return new string(chars);
	}
	#endregion

	#region ФАЙЛЫ
	public static bool FileExists(string _path)
	{
		// Null or empty paths count as missing instead of reaching File.Exists.
		return !string.IsNullOrEmpty(_path) && File.Exists(_path);
	}

	public static bool DirectoryExists(string _path)
	{
		return !string.IsNullOrEmpty(_path) && Directory.Exists(_path);
	}

	public static void CreateDirectory(string _path)
	{
		if (!string.IsNullOrEmpty(_path) && !Directory.Exists(_path)) Directory.CreateDirectory(_path);
	}

	private static void CreateParentDirectory(string _filePath)
	{
		// Resolving the full path first gives a folder even for a bare file name.
		CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filePath)));
	}

	public static void DeleteFile(string _path)
	{
		if (FileExists(_path)) File.Delete(_path);
	}

	// очищает папку: все файлы и вложенные папки
	public static void DeleteAllFilesInDirectory(string _path)
	{
		if (!DirectoryExists(_path)) return;
		// Only the contents are removed; the folder itself remains.
		foreach (string file in Directory.GetFiles(_path)) File.Delete(file);
		foreach (string dir in Directory.GetDirectories(_path)) Directory.Delete(dir, true);
	}

	public static void DeleteDirectoryWithFiles(string _path)
	{
		if (DirectoryExists(_path)) Directory.Delete(_path, true);
	}

	public static void CopyDirectoryWithFiles(string _source, string _target)
	{
		if (!DirectoryExists(_source)) return;
		CreateDirectory(_target);
		// Recursive copy that overwrites files of the same name and keeps extra files in the
		// target.
		foreach (string file in Directory.GetFiles(_source))
			File.Copy(file, Path.Combine(_target, Path.GetFileName(file)), true);
		foreach (string dir in Directory.GetDirectories(_source))
			CopyDirectoryWithFiles(dir, Path.Combine(_target, Path.GetFileName(dir)));
	}

	public static void CopyFile(string _source, string _target, bool _overwrite)
	{
		if (!FileExists(_source)) return;
		CreateParentDirectory(_target);
		File.Copy(_source, _target, _overwrite);
	}

	public static void FileMove(string _source, string _target)
	{
		// Moving a file onto itself is skipped; a different existing target is overwritten.
		if (!FileExists(_source) || Path.GetFullPath(_source) == Path.GetFullPath(_target)) return;
		CreateParentDirectory(_target);
		File.Move(_source, _target, true);
	}

	// переносит папку; если целевая уже есть - переносит содержимое в неё
	public static void DirectoryMove(string _source, string _target)
	{
		if (!DirectoryExists(_source)) return;
		// Trailing separators are trimmed, so "dir" and "dir\" count as the same folder.
		string source = Path.GetFullPath(_source).TrimEnd('/', '\\');
		string target = Path.GetFullPath(_target).TrimEnd('/', '\\');
		if (source == target) return;
		if (!Directory.Exists(target))
		{
			CreateParentDirectory(target);
			Directory.Move(source, target);
			return;
		}
		// Merge case: files overwrite those of the same name, subfolders merge recursively, and
		// the emptied source is deleted.
		foreach (string file in Directory.GetFiles(source))
			File.Move(file, Path.Combine(target, Path.GetFileName(file)), true);
		foreach (string dir in Directory.GetDirectories(source))
			DirectoryMove(dir, Path.Combine(target, Path.GetFileName(dir)));
		Directory.Delete(source, true);
	}

	public static string ReadAllText(string _path)
	{
		if (!FileExists(_path)) return string.Empty;
		// Missing or unreadable files give an empty string, so callers cannot tell an empty file
		// from an absent one.
		try { return File.ReadAllText(_path); }
		catch { return string.Empty; }
	}

	public static byte[] ReadAllBytes(string _path)
	{
		if (!FileExists(_path)) return new byte[0];
		try { return File.ReadAllBytes(_path); }
		catch { return new byte[0]; }
	}

	public static void WriteAllText(string _path, string _text)
	{
		CreateParentDirectory(_path);
		// Null text writes an empty file; an existing file is replaced.
		File.WriteAllText(_path, _text ?? string.Empty);
	}

	public static void WriteAllBytes(string _path, byte[] _bytes)
	{
		CreateParentDirectory(_path);
		File.WriteAllBytes(_path, _bytes ?? new byte[0]);
	}

	public static void AppendAllText(string _path, string _text)
	{
		CreateParentDirectory(_path);
		File.AppendAllText(_path, _text ?? string.Empty);
	}

	// маски без учёта регистра (как в Windows); _depth: 1 - только сама папка, больше - с вложенными
	private static EnumerationOptions GetEnumerationOptions(bool _recurse, int _maxRecursionDepth)
	{
		EnumerationOptions options = new EnumerationOptions();
		options.MatchCasing = MatchCasing.CaseInsensitive;
		// Folders that cannot be read are skipped instead of stopping the whole search.
		options.IgnoreInaccessible = true;
		options.RecurseSubdirectories = _recurse;
		if (_recurse) options.MaxRecursionDepth = _maxRecursionDepth;
		return options;
	}

	public static string[] GetFilesFromDirectory(string _path, string _pattern, SearchOption _searchOption = SearchOption.TopDirectoryOnly)
	{
		if (!DirectoryExists(_path)) return new string[0];
		string[] files = Directory.GetFiles(_path, _pattern, GetEnumerationOptions(_searchOption == SearchOption.AllDirectories, int.MaxValue));
		// Ordinal sort gives the same order on any machine and culture, whatever order the system
		// returns.
		Array.Sort(files, StringComparer.Ordinal);
		return files;
	}

	public static string[] GetDirectoriesFromDirectory(string _path, string _pattern, int _depth)
	{
		if (!DirectoryExists(_path)) return new string[0];
		// Passes _depth − 1 as the recursion depth, and recursion is enabled only for a depth
		// above 1.
		string[] dirs = Directory.GetDirectories(_path, _pattern, GetEnumerationOptions(_depth > 1, _depth - 1));
		Array.Sort(dirs, StringComparer.Ordinal);
		return dirs;
	}

	// _patterns: маски через "|", например "*.jpg|*.png"
	public static string[] GetFilesInFolderByPatterns(string _path, string _patterns, int _depth)
	{
		if (!DirectoryExists(_path)) return new string[0];
		// The set removes files matched by more than one mask and keeps ordinal order.
		SortedSet<string> files = new SortedSet<string>(StringComparer.Ordinal);
		foreach (string pattern in _patterns.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			files.UnionWith(Directory.GetFiles(_path, pattern.Trim(), GetEnumerationOptions(_depth > 1, _depth - 1)));
		return new List<string>(files).ToArray();
	}

	public static string PathGetDirectoryName(string _path)
	{
		return Path.GetDirectoryName(_path);
	}

	public static string PathGetFileName(string _path)
	{
		return Path.GetFileName(_path);
	}
	#endregion

	#region ZIP И XML
	public static byte[] GetBytesFromZipEntry(ZipEntry _entry)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			_entry.Extract(ms);
			return ms.ToArray();
		}
	}

	public static string GetTextFromZipEntry(ZipEntry _entry)
	{
		// Text is decoded as UTF-8 unless a byte order mark shows another encoding.
		using (StreamReader reader = new StreamReader(new MemoryStream(GetBytesFromZipEntry(_entry)), Encoding.UTF8, true))
			return reader.ReadToEnd();
	}

	public static string GetElementTextFromXMLElement(XmlElement _element, string _name)
	{
		if (_element == null) return string.Empty;
		// Searches all descendants, not only direct children, and takes the first match.
		XmlNodeList list = _element.GetElementsByTagName(_name);
		return list.Count > 0 ? list[0].InnerText : string.Empty;
	}

	// null, если файла нет или он не читается
	public static object LoadXml(Type _type, string _path)
	{
		if (!FileExists(_path)) return null;
		try
		{
			// Any deserialization error also returns null, the same result as a missing file.
			using (FileStream stream = File.OpenRead(_path))
				return new XmlSerializer(_type).Deserialize(stream);
		}
		catch
		{
			return null;
		}
	}

	public static void SaveXml(object _object, string _path)
	{
		CreateParentDirectory(_path);
		// Overwrites the file as UTF-8 without a byte order mark.
		using (StreamWriter writer = new StreamWriter(_path, false, new UTF8Encoding(false)))
			new XmlSerializer(_object.GetType()).Serialize(writer, _object);
	}
	#endregion

	#region РЕЕСТР
	/// <summary>
	/// Every registry value is read and written under this one subkey of the chosen root.
	/// </summary>
	private const string registryKeyPath = @"Software\Prinevel";

	public static string ReadTextFromRegistry_PlayerPrefs(string _name)
	{
		// Reads from Unity PlayerPrefs, not from the registry helpers below; a missing name gives
		// an empty string.
		return PlayerPrefs.GetString(_name, string.Empty);
	}

	private static string ReadTextFromRegistry(RegistryKey _root, string _name, string _defaultValue)
	{
		try
		{
			using (RegistryKey key = _root.OpenSubKey(registryKeyPath))
			{
				// A missing key or value returns the default, and any exception during the read
				// does the same.
				object value = key == null ? null : key.GetValue(_name);
				return value == null ? _defaultValue : value.ToString();
			}
		}
		catch
		{
			return _defaultValue;
		}
	}

	private static void WriteTextToRegistry(RegistryKey _root, string _name, string _text)
	{
		try
		{
			// CreateSubKey opens the key, or creates it when it does not exist yet.
			using (RegistryKey key = _root.CreateSubKey(registryKeyPath))
				key.SetValue(_name, _text ?? string.Empty);
		}
		catch
		{
			// нет прав (HKLM без администратора) - не пишем
		}
	}

	// на машине без реестра (Linux) ничего не читается и не пишется
	public static string ReadTextFromRegistry_CurrentUser(string _name, string _defaultValue)
	{
		if (!OperatingSystem.IsWindows()) return _defaultValue;
		return ReadTextFromRegistry(Registry.CurrentUser, _name, _defaultValue);
	}

	public static string ReadTextFromRegistry_LocalMachine(string _name, string _defaultValue)
	{
		if (!OperatingSystem.IsWindows()) return _defaultValue;
		return ReadTextFromRegistry(Registry.LocalMachine, _name, _defaultValue);
	}

	public static void WriteTextToRegistry_CurrentUser(string _name, string _text)
	{
		if (!OperatingSystem.IsWindows()) return;
		WriteTextToRegistry(Registry.CurrentUser, _name, _text);
	}

	public static void WriteTextToRegistry_LocalMachine(string _name, string _text)
	{
		if (!OperatingSystem.IsWindows()) return;
		WriteTextToRegistry(Registry.LocalMachine, _name, _text);
	}
	#endregion

	#region ТЕКСТУРЫ
	// новая текстура, повёрнутая на _angle градусов (кратно 90, положительный угол - против часовой стрелки)
	public static Texture2D RotateTexture(Texture2D _texture, float _angle)
	{
		if (_texture == null) return null;
		// Rounds the angle to a quarter turn in 0..3, so -90 gives 3.
		int turns = ((Mathf.RoundToInt(_angle / 90f) % 4) + 4) % 4;
		int w = _texture.width, h = _texture.height;
		// An odd number of turns swaps width and height.
		int nw = turns % 2 == 0 ? w : h, nh = turns % 2 == 0 ? h : w;
		Color[] source = _texture.GetPixels();
		Color[] target = new Color[source.Length];
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				int tx = x, ty = y;
				// Pixel arrays run row by row from the bottom. One turn moves (x, y) to (h−1−y,
				// x), so the bottom-left pixel goes to the bottom right.
				if (turns == 1) { tx = h - 1 - y; ty = x; }
				else if (turns == 2) { tx = w - 1 - x; ty = h - 1 - y; }
				else if (turns == 3) { tx = y; ty = w - 1 - x; }
				target[ty * nw + tx] = source[y * w + x];
			}
		}
		// Always a new RGBA32 texture, even for zero turns, so the caller owns it and the source
		// is not changed.
		Texture2D result = new Texture2D(nw, nh, TextureFormat.RGBA32, false);
		result.SetPixels(target);
		result.Apply();
		result.name = _texture.name;
		return result;
	}

	// копия в горизонтальном положении (ширина >= высоты)
	public static Texture2D GetHorizontalTexture(Texture2D _texture)
	{
		if (_texture == null) return null;
		// A portrait image turns a quarter turn counterclockwise; a square or landscape image is
		// copied unchanged.
		return RotateTexture(_texture, _texture.width >= _texture.height ? 0f : 90f);
	}

	// копия в вертикальном положении (высота >= ширины); обратный поворот к GetHorizontalTexture
	public static Texture2D GetVerticalTexture(Texture2D _texture)
	{
		if (_texture == null) return null;
		// A landscape image turns a quarter turn clockwise; a square image gives an unchanged
		// copy, just as in GetHorizontalTexture.
		return RotateTexture(_texture, _texture.height >= _texture.width ? 0f : -90f);
	}

	// уменьшает текстуру (на месте) до вписанной в _maxWidth х _maxHeight с сохранением пропорций
	public static void ResizeImage_02(Texture2D _texture, int _maxWidth, int _maxHeight)
	{
		if (_texture == null || _texture.width == 0 || _texture.height == 0) return;
		int w = _texture.width, h = _texture.height;
		float scale = Mathf.Min((float)_maxWidth / w, (float)_maxHeight / h);
		// Never enlarges: 2000 x 1000 into 500 x 500 uses scale 0.25 and gives 500 x 250, while a
		// texture that already fits is left untouched.
		if (scale >= 1f) return;
		int nw = Mathf.Max(1, Mathf.RoundToInt(w * scale)), nh = Mathf.Max(1, Mathf.RoundToInt(h * scale));

		Color[] source = _texture.GetPixels();
		Color[] target = new Color[nw * nh];
		for (int y = 0; y < nh; y++)
		{
			// Bilinear sampling at pixel centres, clamped to the last row and column at the edges.
			float sy = Mathf.Clamp((y + 0.5f) * h / nh - 0.5f, 0f, h - 1);
			int y0 = (int)sy, y1 = Mathf.Min(y0 + 1, h - 1);
			float fy = sy - y0;
			for (int x = 0; x < nw; x++)
			{
				float sx = Mathf.Clamp((x + 0.5f) * w / nw - 0.5f, 0f, w - 1);
				int x0 = (int)sx, x1 = Mathf.Min(x0 + 1, w - 1);
				float fx = sx - x0;
				Color bottom = Color.Lerp(source[y0 * w + x0], source[y0 * w + x1], fx);
				Color top = Color.Lerp(source[y1 * w + x0], source[y1 * w + x1], fx);
				target[y * nw + x] = Color.Lerp(bottom, top, fy);
			}
		}
		_texture.Resize(nw, nh);
		_texture.SetPixels(target);
		_texture.Apply();
	}

	// _limits: доли (0..1) от левого нижнего угла: x - левый край, y - верхний, z - правый, w - нижний
	public static Texture2D CropImage(Texture2D _texture, Vector4 _limits)
	{
		if (_texture == null) return null;
		int w = _texture.width, h = _texture.height;
		// min and max make the order of opposite edges irrelevant. With a width of 100, x = 0.25
		// and z = 0.5 give columns 25..49.
		int x0 = Mathf.Clamp(Mathf.FloorToInt(Mathf.Min(_limits.x, _limits.z) * w), 0, w - 1);
		// Clamped so at least one column and one row remain, even when both edges are equal.
		int x1 = Mathf.Clamp(Mathf.CeilToInt(Mathf.Max(_limits.x, _limits.z) * w), x0 + 1, w);
		int y0 = Mathf.Clamp(Mathf.FloorToInt(Mathf.Min(_limits.y, _limits.w) * h), 0, h - 1);
		int y1 = Mathf.Clamp(Mathf.CeilToInt(Mathf.Max(_limits.y, _limits.w) * h), y0 + 1, h);
		return CopyTextureBlock(_texture, _texture.GetPixels(), x0, y0, x1 - x0, y1 - y0);
	}

	private static Texture2D CopyTextureBlock(Texture2D _texture, Color[] _pixels, int _x, int _y, int _width, int _height)
	{
		Color[] block = new Color[_width * _height];
		for (int y = 0; y < _height; y++)
			Array.Copy(_pixels, (_y + y) * _texture.width + _x, block, y * _width, _width);
		Texture2D result = new Texture2D(_width, _height, TextureFormat.RGBA32, false);
		result.SetPixels(block);
		result.Apply();
		result.name = _texture.name;
		return result;
	}

	// размер картинки с сохранением пропорций, большая сторона = _limit
	public static Vector2 GetSizeOfImageByLimits(Texture2D _texture, float _limit)
	{
		if (_texture == null || _texture.width <= 0 || _texture.height <= 0) return new Vector2(_limit, _limit);
		// 400 x 200 with a limit of 100 gives 100 x 50; a missing or empty texture gives a square
		// of the limit.
		float scale = _limit / Mathf.Max(_texture.width, _texture.height);
		return new Vector2(_texture.width * scale, _texture.height * scale);
	}

	// средняя яркость 0..1
	public static float GetLightnessFloat(Texture2D _texture)
	{
		if (_texture == null) return 0f;
		Color[] pixels = _texture.GetPixels();
		if (pixels.Length == 0) return 0f;
		double sum = 0;
		// Luma weights 0.299, 0.587 and 0.114, so white gives 1 and pure red 0.299.
		foreach (Color c in pixels) sum += 0.299 * c.r + 0.587 * c.g + 0.114 * c.b;
		return (float)(sum / pixels.Length);
	}

	// части панно: индекс = строка * _columns + столбец, строка 0 - нижняя, столбец 0 - левый
	// (в том же порядке плитки панно сортирует PannoTilesComparer: по y, затем по x)
	public static Texture2D[] SplitPannoTexture(Texture2D _texture, int _columns, int _rows)
	{
		if (_texture == null || _texture.width < 1 || _texture.height < 1 || _columns < 1 || _rows < 1) return new Texture2D[0];
		int w = _texture.width, h = _texture.height;
		Color[] pixels = _texture.GetPixels();
		Texture2D[] result = new Texture2D[_columns * _rows];
		for (int row = 0; row < _rows; row++)
		{
			// не меньше пикселя на часть
			int y0 = Mathf.Min(row * h / _rows, h - 1), y1 = Mathf.Max((row + 1) * h / _rows, y0 + 1);
			for (int col = 0; col < _columns; col++)
			{
				int x0 = Mathf.Min(col * w / _columns, w - 1), x1 = Mathf.Max((col + 1) * w / _columns, x0 + 1);
				result[row * _columns + col] = CopyTextureBlock(_texture, pixels, x0, y0, x1 - x0, y1 - y0);
			}
		}
		return result;
	}

	// _mode 0 - самая тёмная плитка, 1 - самая светлая
	public static TileInCollection GetMoreDarkTIC(List<TileInCollection> _tics, int _mode)
	{
		TileInCollection result = null;
		// Null entries are skipped, ties keep the earlier tile, and an empty list gives null.
		foreach (TileInCollection tic in _tics)
		{
			if (tic == null) continue;
			if (result == null
				|| (_mode == 0 && tic.ticLightness < result.ticLightness)
				|| (_mode != 0 && tic.ticLightness > result.ticLightness))
				result = tic;
		}
		return result;
	}
	#endregion
}
