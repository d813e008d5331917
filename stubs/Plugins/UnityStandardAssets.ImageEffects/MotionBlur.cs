// Stand-in for UnityStandardAssets.ImageEffects.MotionBlur (Unity's Standard Assets image effect on a camera).
// The project only turns it on and off (enabled, stored by the Behaviour stand-in); the renderer is not
// rebuilt, so the effect draws nothing.
namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : UnityEngine.MonoBehaviour
	{
	}
}
