// Stand-in for the CN Controls on-screen joystick package (not the package itself): the sticks'
// axes are read from the engine stand-in's named input axes, which the host sets.
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis (string axisName) => Input.GetAxis (axisName);
	}
}
