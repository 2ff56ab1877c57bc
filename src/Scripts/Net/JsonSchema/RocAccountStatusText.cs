/*
 * Holds an account status reply: a class code, a stop time and a UTF-8 status text, read by
 * position, plus two derived views of the stop time.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    public class RocAccountStatusText : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public ulong StopTime { get; protected set; }
        public String StatusText { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            StopTime = Convert.ToUInt64(obj[1]);
            // When obj[2] is not a byte[], the as cast yields null and Encoding.UTF8.GetString
            // throws ArgumentNullException.
            StatusText = Encoding.UTF8.GetString(obj[2] as byte[]);
        }

        public bool IsTermInfinity
        {
            // A stop time of 0 marks an unbounded term.
            get { return StopTime == 0; }
        }


        public string StopTimeString
        {
            get { return UnixTimeHelper.UnixTimeToDateTimeString(StopTime); }
        }


    }
}
