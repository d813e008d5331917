// Stand-in for the Unity engine's Light and LightShadows (stored settings).
namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }

	public sealed class Light : Behaviour
	{
		public LightShadows shadows { get; set; } = LightShadows.None;
	}
}
