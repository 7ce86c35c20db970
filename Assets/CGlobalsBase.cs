using System.Collections.Generic;

/// <summary>
/// Globals of the framework: the pool of layers that layout cameras (e.g. clipping cameras) lock
/// for their content.
/// </summary>
public class CGlobalsBase
{
	// layers 20 to 30 are the layout layers (31 is the layer of the screens CGuiCreator builds)
	private const int FIRST_LAYOUT_LAYER = 20;
	private const int LAST_LAYOUT_LAYER = 30;

	private static List<int> s_LockedLayoutLayers = new List<int>();

	// a free layout layer, locked until FreeLockedLayoutLayer; the last one when all are taken
	public static int GetAndLockLayoutLayer()
	{
		for (int layer = FIRST_LAYOUT_LAYER; layer <= LAST_LAYOUT_LAYER; layer++)
		{
			if (!s_LockedLayoutLayers.Contains(layer))
			{
				s_LockedLayoutLayers.Add(layer);
				return layer;
			}
		}
		CDralaviaDebug.LogError("CGlobalsBase: no free layout layer");
		return LAST_LAYOUT_LAYER;
	}

	public static void FreeLockedLayoutLayer(int aLayer)
	{
		s_LockedLayoutLayers.Remove(aLayer);
	}

	public static int ConvertLayerToMask(int aLayer)
	{
		return 1 << aLayer;
	}
}
