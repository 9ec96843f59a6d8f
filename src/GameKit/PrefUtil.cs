/*
 * Stores strings in PlayerPrefs in encrypted form. SetValue UTF-8 encodes the value, encrypts it
 * with CipherUtil's built-in key and saves it as Base64 text, and GetString reverses those steps.
 */
using System;
using System.Text;
using UnityEngine;

namespace GameKit
{
	public class PrefUtil
	{
		public class PrefKey{
			public static string AccountPrefKey = "PlayerAccount";
		}

		public PrefUtil ()
		{
			
		}

		public static string GetString(string key){
			string stringData = PlayerPrefs.GetString (key);
			// A missing or empty entry returns null rather than an empty string.
			if (String.IsNullOrEmpty(stringData)){
				return null;
			}
			
			byte[] byteTarget = Convert.FromBase64String (stringData);
			byte[] decrypted = CipherUtil.DecryptAES256CBC (byteTarget);
			string result = Encoding.UTF8.GetString (decrypted);
			// Removes the zero bytes left by padding; this also removes any null characters that
			// were part of the stored value.
			result = result.Replace("\0", String.Empty);
			Debug.Log ("PrefUtil Get : key = " + key);
			return result;
		}
		
		public static void SetValue(string key, string value){
			byte[] encryptedValue = CipherUtil.EncryptAES256CBC (Encoding.UTF8.GetBytes(value));
			string toValue = Convert.ToBase64String (encryptedValue);

			Debug.Log ("PrefUtil Set : key = " + key);
			PlayerPrefs.SetString (key, toValue);
			// Writes the prefs out on every call.
			PlayerPrefs.Save ();
		}

	}
}
