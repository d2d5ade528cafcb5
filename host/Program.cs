using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Start();
			Console.WriteLine("Ready: tap PATH | call Type.Method ARGS | type PATH TEXT | play PATH STATE | touch X Y|off | key KEY | pause on|off | network STATE | frames N | show PATH | quit (in a PATH, NAME#N is the N-th object of that name)");
			string line;
			while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				Game.Command(line);
			}
			Game.Stop();
			return 0;
		}
	}
}
