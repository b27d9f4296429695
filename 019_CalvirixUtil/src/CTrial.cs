/*
 * Counts down trial runs for a program in the current user's registry and warns the user how many
 * remain. Left opens or creates a key, then a subkey chosen by program name. It reads the stored
 * count, decrements it, and writes it back hidden inside a random multiple of the maximum, next to
 * random filler values and a timestamp. Any registry failure yields zero runs.
 */
using System;
using Microsoft.Win32;

namespace Calvirix.Util
{
	public static class CTrial
	{
		static Random r = new Random();
		const int _nMaxTry = 20;
		public static int Left(string sProgram)
		{
			int nDaysLeft = 0;
			string sKey = RegistryEntry(sProgram);
			string sSubKey = "System";
			// The match ignores case, and programs not listed all share the "App1" subkey.
			switch (sProgram.ToLower())
			{
				case "hipaa viewer":
				case "hipaa file viewer":
					sSubKey="Status";
					break;
				case "hipaa editor":
				case "hipaa file editor":
					sSubKey="Settings";
					break;
				case "icd coder tool":
					sSubKey="Codes";
					break;
				default:
					sSubKey="App1";
					break;
			}
			RegistryKey key = null;
			RegistryKey skey = null;
			try
			{
				key = Registry.CurrentUser.OpenSubKey(sKey, true);
				if (key == null)
				{
					key = Registry.CurrentUser.CreateSubKey(sKey);
				}
				skey = key.OpenSubKey(sSubKey, true);
				// did user delete the key? add it back with max days left and continue
				if (skey == null)
				{
					skey = key.CreateSubKey(sSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
					nDaysLeft = _nMaxTry;
				}
				else
				{
					// k0(5) is "code2", and the write through k0(9) also maps to "code2". If the
					// value is missing, GetValue returns null, ToString throws, and the catch sets
					// zero.
					nDaysLeft = decodeDayLeft(skey.GetValue(k0(5)).ToString());
				}
				if ((nDaysLeft<0) || (nDaysLeft>_nMaxTry))
					nDaysLeft = 0;				// reset the trial days

				// update the registry, set or add values
				// update the date last used
				if (nDaysLeft > 0) 
					--nDaysLeft;
				skey.SetValue(null, timeStamp());
				skey.SetValue(k0(0), randomNext());
				skey.SetValue(k0(9), encodeDayLeft(nDaysLeft));
				skey.SetValue(k0(14), randomNext());
				skey.SetValue(k0(11), randomNext());
			}
			catch (Exception)
			{
				nDaysLeft = 0;
			}
			finally
			{
				if (skey != null) skey.Close();
				if (key != null) key.Close();
			}
			if (nDaysLeft>0)
			{
				if (nDaysLeft==1)
					Prog.Warning("This is your last trial run.");
				else
					Prog.Warning("You have " + nDaysLeft.ToString() + " trial runs left.");
			}
			else
			{
				Prog.Warning("Your trial has ended.  Please check 'Help' menu for license information.");
			}
			return nDaysLeft;
		}
		/// <summary>
		/// Returns the fixed path from its last assignment, whatever sProduct is.
		/// </summary>
		static string RegistryEntry(string sProduct)
		{
			string sWord = "System";
			for(int i=0; i<sProduct.Length; i+=4)
			{
				sWord += sProduct.Substring(i,1);
			}
			sWord = @"Software\Systemsu"; // stealth
			return sWord;
		}
		static int encodeDayLeft(int nTryLeft)
		{
			// Adding the count to a random multiple of 20 lets decodeDayLeft's modulo recover it:
			// 7*20+5=145, and 145%20=5. Counts stay below 20 because Left decrements before
			// encoding.
			return (r.Next(333) * _nMaxTry) + nTryLeft;
		}
		static int decodeDayLeft(string sValue)
		{
			int n;
			if (Int32.TryParse(sValue, out n))
			{
				n %= _nMaxTry;
			}
			else
			{
				n = 0;
			}
			return n;
		}
		static string timeStamp()
		{
			DateTime dt = DateTime.Now;
			// Day 45 at 09:30:05 gives "045093005".
			return string.Format("{0:000}{1:00}{2:00}{3:00}",dt.DayOfYear, dt.Hour,dt.Minute,dt.Second);
		}
		static string k0(int n)
		{
			// The result cycles every four: 0 gives "code1", 11 gives "code4", 14 gives "code3".
			return "code" + ((n%4)+1).ToString();
		}
		static int randomNext()
		{
			return r.Next(10000);
		}
	}
}
