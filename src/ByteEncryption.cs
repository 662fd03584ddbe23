/*
 * Encrypts and decrypts byte arrays with DES through in-memory CryptoStreams. Both methods build
 * the same 8-byte key from a string literal and share the static IV, so output from EncryptString
 * decrypts with DecryptTextFromMemory. On any exception, encryption logs and returns its input
 * unchanged, while decryption logs and returns null.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;


public class ByteEncryption {
	private static byte[] IVByt= new byte[]{0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
	//数据加密
	//iv要求为8字节的长度
	//plainTextArray  字节数组（原文）
	//返回加密后的字节数组

	public static byte[] EncryptString (byte[] plainTextArray)
	{
		try{
			// DES takes an 8-byte key; Substring(0, 8) keeps the first eight characters, each of
			// which encodes to a single UTF-8 byte here.
			byte[] key = Encoding.UTF8.GetBytes ("CHANGEME".Substring (0, 8));//密钥

			byte[] iv = IVByt;
			MemoryStream mStream = new MemoryStream ();//定义内存流
			DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider ();

			CryptoStream cStream = new CryptoStream (mStream, dcsp.CreateEncryptor (key, iv), CryptoStreamMode.Write);//加密流


			cStream.Write (plainTextArray, 0, plainTextArray.Length);////加密并写入加密流

			// Writes the padded last block; without this call the memory stream would lack the
			// final block of ciphertext.
			cStream.FlushFinalBlock ();

			byte[] outData=mStream.ToArray ();

			cStream.Close ();
			mStream.Close ();

			return outData;

		}catch(System.Exception error){
			Debug.Log("log.EncryptString="+error.Message);
			return plainTextArray;
		}


	}  

	//数据解密
	//iv要求为8字节的长度
	//EncryptedDataArray  字节数组（密文）
	//返回解密后的字节数组
	public static byte[] DecryptTextFromMemory (byte[] EncryptedDataArray)
	{
		try{
			byte[] key = Encoding.UTF8.GetBytes ("CHANGEME".Substring (0, 8));
			byte[] iv = IVByt;
			MemoryStream msDecrypt = new MemoryStream(EncryptedDataArray);//定义内存流
			DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider ();
			CryptoStream csDecrypt = new CryptoStream (msDecrypt, dcsp.CreateDecryptor (key, iv), CryptoStreamMode.Read);//解密流



			//对字节进行解密
			byte[] fromEncrypt=new byte[EncryptedDataArray.Length];

			// 从加密流读取解密的字节，并将这些字节放置在 fromEncrypt 中
			int count = csDecrypt.ReadAtLeast(fromEncrypt, fromEncrypt.Length, false);
			Array.Resize(ref fromEncrypt, count);
			msDecrypt.Close();
			csDecrypt.Close();
			return fromEncrypt;

		}catch(System.Exception error){
			Debug.Log("log.DecryptTextFromMemory="+error.Message);
			return null;

		}
		
	}

	
}
