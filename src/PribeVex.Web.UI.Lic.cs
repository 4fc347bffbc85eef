/*
 * Enforces a trial period by storing a first-use timestamp, in ticks, under the local-machine
 * registry, and throwing once more than fifteen whole days have passed since then. CheckLic
 * creates the entry when it is absent and then reads it back, so the read helper relies on the
 * creation step having run first.
 */
using System;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace PribeVex.Web.UI.WebControls
{
	internal class Lic
	{
		static string sLicComponent="MultipleFileUploader";
		static int iLicExpiredDays=15;

		public static void CheckLic()
		{
			if (IsComponentInRegistry(sLicComponent)==false)
			{
				CreateComponentInRegistry(sLicComponent);
			}

			DateTime dt = new DateTime(GetComponentLicValue(sLicComponent));

			// Dividing by ten million and then by 60, 60 and 24 gives whole days with integer
			// truncation: 15.9 days yields 15 and passes, and 16 days throws.
			if (((DateTime.Now.Ticks-dt.Ticks)/10000000/60/60/24)>iLicExpiredDays) //10000000=1 sec
			{
				throw new Exception("Your license for "+sLicComponent+" component expired. Please contact PribeVex and buy non trial version.");
			}
		}

		private static bool IsComponentInRegistry(string sName)
		{
			RegistryKey regKey1 = Registry.LocalMachine.OpenSubKey("Software");
			RegistryKey regKey2 = regKey1.OpenSubKey("PribeVex");

			if (regKey2 == null)
			{
				return false;
			}
			else
			{
				regKey2 = regKey2.OpenSubKey(sName);
				if (regKey2==null)
				{
					return false;
				}
				else
				{
					// A key without the CKV value counts as absent, so CheckLic rewrites it with
					// the current time.
					if (regKey2.GetValue("CKV")==null)
					{
						return false;
					}
					else
						return true;
				}
			}
		} 

		private static void CreateComponentInRegistry(string sName)
		{
			RegistryKey regKey1 = Registry.LocalMachine.OpenSubKey("Software",true);
			RegistryKey regKey2 = regKey1.OpenSubKey("PribeVex",true);

			if (regKey2 == null) regKey2 = regKey1.CreateSubKey("PribeVex");

			RegistryKey regKey3 = regKey2.OpenSubKey(sName,true);

			if (regKey3 == null) regKey3 = regKey2.CreateSubKey(sName); 

			// The ticks are stored as a string, which GetComponentLicValue parses back with
			// Int64.Parse.
			regKey3.SetValue("CKV",DateTime.Now.Ticks.ToString());
		}

		private static long GetComponentLicValue(string sName)
		{ 
			RegistryKey regKey1 = Registry.LocalMachine.OpenSubKey("Software");
			RegistryKey regKey2 = regKey1.OpenSubKey("PribeVex");

			RegistryKey regKey3 = regKey2.OpenSubKey(sName);

			return Int64.Parse((string)regKey3.GetValue("CKV"));
		}
	}
}
