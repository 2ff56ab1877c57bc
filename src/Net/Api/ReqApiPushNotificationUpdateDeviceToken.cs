/*
 * Builds the push_notification_update_device_token request, which sends one device_token string
 * after the base fields. IsValid adds a single IsValid_string check on the token to the base
 * checks, and the same slot order is used by Pack and Unpack.
 */
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    public class ReqApiPushNotificationUpdateDeviceToken : ReqApiBase
    {
        public ReqApiPushNotificationUpdateDeviceToken()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "push_notification_update_device_token"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public string device_token { get; set; }

        public override bool IsValid()
        {
            if (!base.IsValid()) return false;
            if (!IsValid_string(device_token, true)) return false;
            return true;
        }

        public override string ToPostData()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToPostData());
            if (sb.Length > 0) sb.Append("&");
            // A null token is appended as an empty value, giving "device_token=".
            sb.Append("device_token=" + device_token);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            var list = new List<object>();
            list.AddRange(base.Pack());
            list.Add(device_token);
            return list.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Pack adds the token as a string object, while Unpack decodes the slot as a UTF-8
            // byte array; a string object in that slot becomes null through the as cast, and
            // GetString then throws.
            device_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
