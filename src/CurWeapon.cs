/*
 * Serializable holder for the index of the selected weapon.
 */
using UnityEngine;
[System.Serializable]
public class CurWeapon
{

	public int selectedWeapon ;

}
