using System;
using System.Reflection;
using UnityEngine;

public static class Utility
{
	/// <summary>
	/// True on a 3:4 portrait screen, the band MapSelectionScene treats as an iPad.
	/// </summary>
	public static bool IsScreen4_3 {
		get {
			float screenRatio = (float)Screen.width / (float)Screen.height;
			return screenRatio < 0.78f && screenRatio > 0.72f;
		}
	}
}

public static class Extension
{
	/// <summary>
	/// The attribute of type TAttr on an enum value's member, or null.
	/// </summary>
	public static TAttr GetCustomAttribute<TAttr>(this Enum value) where TAttr : Attribute
	{
		var field = value.GetType().GetField(value.ToString());
		return field == null ? null : field.GetCustomAttribute<TAttr>();
	}
}
