// Stand-in for the licence-config server (POST /game/getLogParam): it always refuses, so the anti-tamper check stays in force.
using System.Net;

namespace Servers
{
	internal static class LicenceConfigRoute
	{
		internal const string Path = "/game/getLogParam";

		internal static void Handle(HttpListenerContext context)
		{
			StandInServers.Reply(context, 403, "text/plain", "refused");
		}
	}
}
