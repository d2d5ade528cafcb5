/*
 * Converts a string to Base64 ciphertext and back using DES with its default mode and padding,
 * taking both the key and the IV from the ASCII bytes of sKey. Encrypt writes the UTF-8 bytes of
 * the input through a CryptoStream into memory. Decrypt decodes the Base64 text, runs it through
 * the decryptor the same way and turns the result back into text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Common
{
    public static string Encrypt(string pToEncrypt, string sKey)
    {
        DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
        byte[] bytes = Encoding.UTF8.GetBytes(pToEncrypt);
        // DES needs sKey to yield exactly 8 ASCII bytes; any other length makes this setter throw.
        descryptoServiceProvider.Key = Encoding.ASCII.GetBytes(sKey);
        descryptoServiceProvider.IV = Encoding.ASCII.GetBytes(sKey);
        MemoryStream memoryStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(memoryStream, descryptoServiceProvider.CreateEncryptor(), CryptoStreamMode.Write);
        cryptoStream.Write(bytes, 0, bytes.Length);
        cryptoStream.FlushFinalBlock();
        byte[] array = memoryStream.ToArray();
        return Convert.ToBase64String(array, 0, array.Length);
    }

    public static string Decrypt(string pToDecrypt, string sKey)
    {
        DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
        byte[] array = Convert.FromBase64String(pToDecrypt);
        descryptoServiceProvider.Key = Encoding.ASCII.GetBytes(sKey);
        descryptoServiceProvider.IV = Encoding.ASCII.GetBytes(sKey);
        MemoryStream memoryStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(memoryStream, descryptoServiceProvider.CreateDecryptor(), CryptoStreamMode.Write);
        cryptoStream.Write(array, 0, array.Length);
        // FlushFinalBlock removes the padding, so a wrong key or damaged input typically fails
        // here with a CryptographicException.
        cryptoStream.FlushFinalBlock();
        return Encoding.Default.GetString(memoryStream.ToArray());
    }
}
