/*
 * Keeps one shared static number, WeaponNum, starting at 1.
 */
using UnityEngine;

public class WeaponsSelection : MonoBehaviour {

	public static int WeaponNum = 1;
}
