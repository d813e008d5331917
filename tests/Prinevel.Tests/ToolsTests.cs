using UnityEngine;
using Xunit;

// Правила Tools, на которых стоят работы программы
public class ToolsTests
{
	const string key = "Error 00324: Tile with 32 vertices cannot be deleted"; // Parser.errorText

	[Fact]
	public void Aes_RoundTrip_WrongKey_PlainText()
	{
		string text = "Коллекция;Плитка 1;200;300\nline 2";
		string encrypted = Tools.GetEncryptedString_AES(text, key);
		Assert.NotEqual(text, encrypted);
		Assert.Equal(text, Tools.GetDecryptedString_AES(encrypted, key));
		Assert.Equal(string.Empty, Tools.GetDecryptedString_AES(encrypted, key + "x"));
		Assert.Equal(string.Empty, Tools.GetDecryptedString_AES(text, key));
	}

	[Fact]
	public void Parsing_AcceptsBothSeparators()
	{
		Assert.Equal(1.5f, Tools.TrimStringToFloat_float("1,5"));
		Assert.Equal(1.5f, Tools.TrimStringToFloat_float("1.5"));
		Assert.Equal(0f, Tools.TrimStringToFloat_float(""));
		Assert.Equal("12" + Tools.floatSeparator + "34", Tools.TrimStringToFloat("12.345", "f2"));
		Assert.Equal("200", Tools.TrimStringToFloat("200,7", "f0"));
	}

	static float SignedArea(Vector2 a, Vector2 b, Vector2 c)
	{
		return ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2f;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Triangulate_ConcavePolygon(bool reversed)
	{
		// Г-образная комната 3x3 без угла 1x1.5: площадь 7.5
		Vector2[] points = { new Vector2(0, 0), new Vector2(3, 0), new Vector2(3, 1.5f), new Vector2(2, 1.5f), new Vector2(2, 3), new Vector2(0, 3) };
		if (reversed) System.Array.Reverse(points);

		foreach (bool clockwise in new[] { true, false })
		{
			int[] tris = Tools.Triangulate(points, clockwise);
			Assert.Equal((points.Length - 2) * 3, tris.Length);
			float area = 0f;
			for (int i = 0; i < tris.Length; i += 3)
			{
				float a = SignedArea(points[tris[i]], points[tris[i + 1]], points[tris[i + 2]]);
				Assert.True(clockwise ? a < 0 : a > 0);
				area += Mathf.Abs(a);
			}
			Assert.Equal(7.5f, area, 3);
		}
	}

	[Fact]
	public void SplitPanno_ColumnsByRows()
	{
		Texture2D texture = new Texture2D(4, 2, TextureFormat.RGBA32, false);
		for (int y = 0; y < 2; y++)
			for (int x = 0; x < 4; x++)
				texture.SetPixel(x, y, new Color(x / 4f, y / 2f, 0f, 1f));
		texture.Apply();

		Texture2D[] parts = Tools.SplitPannoTexture(texture, 2, 2);

		Assert.Equal(4, parts.Length);
		Assert.All(parts, p => { Assert.Equal(2, p.width); Assert.Equal(1, p.height); });
		Assert.Equal(texture.GetPixel(2, 0), parts[1].GetPixel(0, 0)); // строка 0, столбец 1
		Assert.Equal(texture.GetPixel(0, 1), parts[2].GetPixel(0, 0)); // строка 1, столбец 0
		Assert.Equal(texture.GetPixel(3, 1), parts[3].GetPixel(1, 0));
	}
}
