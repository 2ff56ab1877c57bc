using UnityEngine;

using System;
using Ionic.Zlib;

using PELDETRO.Net;
using MeldavelMC.Data.Csv;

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
