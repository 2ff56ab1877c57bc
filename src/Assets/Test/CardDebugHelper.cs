/*
 * Builds a timestamped CSV file name from the current Unix time's date and time strings, with
 * slashes and colons removed, the space turned into an underscore, then the suffix and ".csv".
 */
using UnityEngine;

using System;

using PELDETRO.Net;

namespace PELDETRO
{	
	public static class CardDebugHelper {
		public const string SEPARATOR = "\t";
		public static string GetCSVFileName( string fileNameSuffix = "" )
		{
			ulong now  = MeldavelMC.Unity.MCSystem.GetUnixTimeNow();
			string ret = UnixTimeHelper.UnixTimeToDateString(now) 
					+ " " + UnixTimeHelper.UnixTimeToTimeStringWithSec(now);
			ret = ret.Replace("/", string.Empty).Replace(" ", "_").Replace(":", string.Empty) + fileNameSuffix  + ".csv";
			return ret;
		}
	}
}
