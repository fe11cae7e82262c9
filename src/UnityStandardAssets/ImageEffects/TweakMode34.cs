/*
 * Picks between a basic (0) and a complex (1) tweak mode.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum TweakMode34
    {
        Basic = 0,
        Complex = 1
    }
}
