// Stand-in for the update-download server (GET of Data.UpdateAddress): serves a blank placeholder bundle.
using System.Net;
using System.Text;

namespace Servers
{
	internal static class UpdateDownloadRoute
	{
		static readonly byte[] blankBundle = Encoding.ASCII.GetBytes("BLANK-BUNDLE");

		internal static void Handle(HttpListenerContext context)
		{
			StandInServers.Reply(context, 200, "application/octet-stream", blankBundle);
		}
	}
}
