// Stand-in for the Standard Assets water (rendering is not rebuilt): each remembers the tile and
// camera it was last handed.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public abstract class RenderedTileWatcher : MonoBehaviour
	{
		public Transform tile;
		public Camera renderingCamera;

		public void WaterTileBeingRendered (Transform tr, Camera currentCam)
		{
			tile = tr;
			renderingCamera = currentCam;
		}
	}

	public class PlanarReflection : RenderedTileWatcher
	{
	}

	public class WaterBase : RenderedTileWatcher
	{
	}
}
