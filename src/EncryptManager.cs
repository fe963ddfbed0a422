/*
 * Turns stored strings into text by Base64-decoding them as UTF-8 and XORing each character with
 * the repeating KEY. encode applies the same XOR first and then Base64-encodes, so
 * decode(encode(s)) gives back s.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class EncryptManager {
	
	// Key
	public const string KEY = "ZERcwb";
	private static EncryptManager instance;
	
	public static EncryptManager getInstance() {
		if (instance == null) {
			instance = new EncryptManager ();
		}
		return instance;
	}
	
	public string decode(string text) {
		byte[] data = Convert.FromBase64String (text);
		return xorMessage (Encoding.UTF8.GetString(data));
	}
	
	public string encode(string text) {
		byte[] data = UTF8Encoding.UTF8.GetBytes (xorMessage(text));
		return Convert.ToBase64String (data);
	}
	
	/// <summary>
	/// XOR undoes itself, so one routine serves both directions. Character i pairs with key
	/// character i modulo the key length.
	/// </summary>
	private string xorMessage(string message) {
		try {
			if (message == null) return null;
			char[] keys = KEY.ToCharArray();
			char[] mesg = message.ToCharArray();
			int ml = mesg.Length;
			int kl = keys.Length;
			char[] newmsg = new char[ml];
			for (int i = 0; i < ml; i++) {
				newmsg[i] = (char)(mesg[i] ^ keys[i%kl]);
			}
			return new string(newmsg);
		} catch (Exception) {
			return null;
		}
	}
}
