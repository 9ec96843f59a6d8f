/*
 * Returns the T component of the active GameObject whose name is exactly T's type name.
 */
using UnityEngine;
using System;

namespace GameKit
{
	public static class ServiceUtil{
		public static T Service<T>() where T : Component{
			Type type = typeof(T);
			return GameObject.Find(type.Name).GetComponent<T>();
		}
	}
}
