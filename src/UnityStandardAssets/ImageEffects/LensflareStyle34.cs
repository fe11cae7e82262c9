/*
 * Lens flare styles: ghosting, anamorphic, or both combined (0, 1, 2).
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}
}
