using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Start();
			Console.WriteLine("Ready: tap PATH | call Type.Method ARGS | key KEY | frames N | show PATH | quit");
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
