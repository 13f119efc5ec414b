/*
 * Declares enums for a rotation direction and a set of weapon kinds.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace WeaponDataStorage
{
	public enum RotationType
	{
		None,
		Clockwise,
		CounterClockwise
	}

	public enum WeaponsType
	{
		Kitchen,
		Ninja,
		LamberJack,
		Fortune
	}
}
