// Stand-in for PELVEDEX.Proto.Util's Des: DES (CBC, PKCS7) text encryption; key and IV are the key's first 8 UTF-8 bytes, output Base64.
using System;
using System.Security.Cryptography;
using System.Text;

namespace PELVEDEX.Proto.Util
{
	public class Des
	{
		readonly byte[] keyBytes = new byte[8];

		public Des(string key)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(key);
			Array.Copy(bytes, keyBytes, Math.Min(bytes.Length, keyBytes.Length));
		}

		public string Encrypt(string text)
		{
			using (DES des = Create())
			{
				byte[] plain = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(des.EncryptCbc(plain, keyBytes));
			}
		}

		public string Decrypt(string text)
		{
			using (DES des = Create())
			{
				byte[] cipher = Convert.FromBase64String(text);
				return Encoding.UTF8.GetString(des.DecryptCbc(cipher, keyBytes));
			}
		}

		DES Create()
		{
			DES des = DES.Create();
			des.Key = keyBytes;
			return des;
		}
	}
}
