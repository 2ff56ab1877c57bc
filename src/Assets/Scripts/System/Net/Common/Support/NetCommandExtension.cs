/*
 * Turns a NetCommand value into its request object by naming convention. ToRequestType builds the
 * class name from the enum name, looks it up in the assembly that holds ReqApiBase and caches the
 * Type per command. ToRequest creates that type through its parameterless constructor and stamps
 * the command on it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	public static class NetCommandExtension
	{
		static readonly Dictionary<NetCommand, Type> s_requestTypes = new Dictionary<NetCommand, Type>();

		/// <summary>
		/// コマンドのリクエストを作る : REQ_API_GET_CARD_LIST → ReqApiGetCardList
		/// </summary>
		public static ReqApiBase ToRequest(this NetCommand command)
		{
			var request = (ReqApiBase)Activator.CreateInstance(ToRequestType(command));
			request.Command = command;
			return request;
		}

		public static Type ToRequestType(this NetCommand command)
		{
			Type type;
			if (!s_requestTypes.TryGetValue(command, out type)) {
				var name = new StringBuilder(typeof(ReqApiBase).Namespace + ".ReqApi");
				// The fixed prefix is cut off and each underscore-separated word is capitalised,
				// so REQ_API_GET_OWNER_VS_INFO gives a name ending in ReqApiGetOwnerVsInfo.
				foreach (string word in command.ToString().Substring("REQ_API_".Length).Split('_')) {
					name.Append(char.ToUpperInvariant(word[0])).Append(word.Substring(1).ToLowerInvariant());
				}
				type = typeof(ReqApiBase).Assembly.GetType(name.ToString());
				if (type == null || !typeof(ReqApiBase).IsAssignableFrom(type)) {
					throw new ArgumentException("[NetCommandExtension] no request class : " + name, "command");
				}
				s_requestTypes[command] = type;
			}
			return type;
		}
	}
}
