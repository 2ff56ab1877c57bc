/*
 * Holds one timestamp, TimeMessageBoard, that starts at zero and changes only through
 * UpdateCheckMessageBoardTime; Pack and Unpack store it as the single element of a one-item array.
 */
using System;
using UnityEngine;
using MeldavelMC.Unity;
using MeldavelMC.Unity.IO;
using MeldavelMC.Unity.Net;
using PELDETRO.Net;


namespace PELDETRO
{
	public class CheckedTimeData : IMsgPackSerializable
	{
		public CheckedTimeData()
		{
			TimeMessageBoard = 0;
		}
		public ulong TimeMessageBoard
		{
			get;
			private set;
		}

		public void UpdateCheckMessageBoardTime(ulong time)
		{
			TimeMessageBoard = time;
		}

		public object[] Pack()
		{
			return new object[]
			{
				TimeMessageBoard
			};
		}
		
		public void Unpack(object[] list)
		{
			TimeMessageBoard = Convert.ToUInt64(list[0]);
		}
	}
}
