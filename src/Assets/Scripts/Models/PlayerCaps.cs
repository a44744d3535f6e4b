/*
 * Stores caps in PlayerPrefs as the AES-encrypted string of their square and reads them back
 * through a square root. When that entry is missing, the old "PlayerCaps" integer, or 0 if that is
 * absent, is rewritten in the new form.
 */
using Assets.Scripts.WorkWithFiles;
using UnityEngine;
using System;

namespace Assets.Scripts.Models
{
public class PlayerCaps : MonoBehaviour {

	public static void WriteCaps(long caps)
	{
		// Example: 12 caps are stored as the encrypted "144".
		string capStrAbs = (caps*caps).ToString ();
		string resStr = AES.Encrypt (capStrAbs, "");
	    PlayerPrefs.SetString("FinInfo", resStr);
	}

	public static int GetCaps()
	{
		if (PlayerPrefs.HasKey("FinInfo"))
		{
			string valStr = PlayerPrefs.GetString("FinInfo");
			string decryptRes = AES.Decrypt(valStr, "");
			long number = Convert.ToInt64(decryptRes);
			int caps = (int)Math.Sqrt(number);
			return caps;
		}
		else
		{
			//проверка, если сохранение осталось старое
			int capsFromPrefs = 0;
			if (PlayerPrefs.HasKey("PlayerCaps")) {
				capsFromPrefs = PlayerPrefs.GetInt("PlayerCaps");
			}
			WriteCaps(capsFromPrefs);
			return capsFromPrefs;
		}
	}
}
}
