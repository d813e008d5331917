// Stand-in for JPGEncoder (the Unity community's C# JPEG encoder): encodes a Texture2D's pixels as JPEG at the
// given quality (1-100), handing on to the Unity stand-in's Texture2D.EncodeToJPG (System.Drawing's encoder).
using UnityEngine;

public class JPGEncoder
{
	readonly byte[] bytes;

	public JPGEncoder(Texture2D texture, float quality)
	{
		bytes = texture.EncodeToJPG(System.Math.Clamp((int)quality, 1, 100));
	}

	public byte[] GetBytes()
	{
		return bytes;
	}
}
