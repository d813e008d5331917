// Stand-in for the Unity engine's TextAsset (a file's bytes, and its text: UTF-8 unless a byte order mark says otherwise).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

		public TextAsset(ReadOnlySpan<byte> bytes) { data = bytes.ToArray(); }

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
	}
}
