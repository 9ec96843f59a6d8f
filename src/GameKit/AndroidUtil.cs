/*
 * Wraps Unity's Android Java bridge. It reads the current activity from the Unity player class,
 * and it builds Java classes or instances by putting the package string and a dot in front of a
 * short class name, such as ClassName.AccountService.
 */
using UnityEngine;

namespace GameKit
{
	    public static class AndroidUtil{
		private static readonly string UnityApplicationContext = "com.unity3d.player.UnityPlayer";
		private static readonly string PackageName = "jp.co.beltedor.gamekit";

		public static class ClassName{
			public static readonly string AccountService = "AccountService";
		}

		public static AndroidJavaObject GetCurrentActivity(){
			// The using block disposes only the player class handle, not the activity object that
			// is returned.
			using(AndroidJavaClass player = new AndroidJavaClass(UnityApplicationContext)){
				return player.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
		
		public static AndroidJavaClass GetJavaClass(string className){
			// For example, "AccountService" becomes PackageName + ".AccountService".
			string namespaceClassName = PackageName + "." + className;
			return new AndroidJavaClass(namespaceClassName);
		}
		
		public static AndroidJavaObject GetJavaObject(string className){
			string namespaceClassName = PackageName + "." + className;
			return new AndroidJavaObject(namespaceClassName);
		}
	}
}
