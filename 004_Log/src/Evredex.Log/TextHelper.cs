/*
 * Decodes a Base64 string and reads the bytes as UTF-16LE text.
 */
using System;

internal class TextHelper
{
	internal static string DecodeBase64Unicode(string q)
	{
		byte[] bytes = Convert.FromBase64String(q);
		return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
	}
}
