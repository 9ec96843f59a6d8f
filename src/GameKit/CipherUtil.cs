/*
 * Encrypts and decrypts byte arrays with AES in CBC mode: Rijndael with 128-bit blocks, a 256-bit
 * key and zero padding. The overloads without a key or IV use the built-in key and IV, decoded
 * from Base64 on each call. It also hashes strings with SHA-256. Every cipher call builds a fresh
 * RijndaelManaged from the one private factory.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace GameKit
{
	public class CipherUtil
	{
		public CipherUtil ()
		{

		}

		public static byte[] KeyBase64(){
			string keyBase64 = "YFYJhtUEISvyvln5SScUT1GbBbLRgnFHgET2E+mnZzw=";
			return Convert.FromBase64String(keyBase64);
		}

		public static byte[] IVBase64(){
			string ivBase64 = "Wgta2tb4IcKCzPebhhopdQ==";
			return Convert.FromBase64String(ivBase64);
		}

		public static byte[] EncryptAES256CBC(byte[] toEncrypt){
			return EncryptAES256CBC(KeyBase64(), IVBase64(), toEncrypt);
		}

		public static byte[] EncryptAES256CBC(byte[] key, byte[] iv, byte[] toEncrypt){
			RijndaelManaged rm = RijndaelAES256CBC ();
			
			ICryptoTransform ict = rm.CreateEncryptor (key, iv);
			
			byte[] toReturn = null; 
			
			using (var mem = new MemoryStream ()) {
				using (var stream = new CryptoStream  (mem, ict, CryptoStreamMode.Write)) {
					stream.Write (toEncrypt, 0, toEncrypt.Length);
					// FlushFinalBlock pads the last block with zeros, so the output length is the
					// input length rounded up to a multiple of 16: 20 bytes give 32, and 32 bytes
					// stay 32.
					stream.FlushFinalBlock ();
					// mem is read after the final block is flushed, so it holds the complete
					// ciphertext.
					toReturn = mem.ToArray ();
				}
			}
			
			return toReturn;
		}

		public static byte[] DecryptAES256CBC(byte[] toDecrypt){
			return DecryptAES256CBC(KeyBase64(), IVBase64(), toDecrypt);
		}

		public static byte[] DecryptAES256CBC(byte[] key, byte[] iv, byte[] toDecrypt){
			RijndaelManaged rm = RijndaelAES256CBC ();
			
			ICryptoTransform ict = rm.CreateDecryptor (key, iv);
			
			// The buffer is as long as the ciphertext, and the zero padding stays at the end of
			// the result; PrefUtil strips those zero bytes after decoding.
			byte[] toReturn = new byte[toDecrypt.Length]; 
			
			using (var mem = new MemoryStream (toDecrypt)) {
				using (var stream = new CryptoStream  (mem, ict, CryptoStreamMode.Read)) {
					stream.Read (toReturn, 0, toReturn.Length);
				}
			}
			return toReturn;
		}

		public static byte[] CreateSHA256FromString(string seed){
			// Null characters are removed before UTF-8 encoding, so "ab\0c" and "abc" give the
			// same 32-byte hash.
			string filteredData = seed.Replace("\0", string.Empty);
			SHA256 ih = SHA256.Create();
			return (ih.ComputeHash(Encoding.UTF8.GetBytes(filteredData)));
		}

		private static RijndaelManaged RijndaelAES256CBC(){
			RijndaelManaged rm = new RijndaelManaged ();
			rm.Padding = PaddingMode.Zeros;
			rm.Mode = CipherMode.CBC;
			rm.BlockSize = 128;
			rm.KeySize = 256;
			
			return rm;
		}
	}
}
