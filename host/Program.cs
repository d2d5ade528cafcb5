using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Engine.RunFrames(1);
			return 0;
		}
	}
}
