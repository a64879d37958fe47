// Stand-in for the parts of Unity's Standard Assets that the scripts use.
namespace UnityStandardAssets.CrossPlatformInput {

	public static class CrossPlatformInputManager {
		public static float GetAxis (string name) => TouchInput.getInputAxis (name);		// The touch area's axes
	}
}

namespace UnityStandardAssets.Utility {

	public class SmoothFollow {
		public static bool _enableFollow;
	}
}

namespace UnityStandardAssets.ImageEffects { }
