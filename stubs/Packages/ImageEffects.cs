// Stand-in for the Standard Assets image effects (not the package itself): nothing is rendered, so
// a blur is only a Behaviour that is switched on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : Behaviour { }
}
