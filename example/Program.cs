using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The start: does Unity's part. Loads "Title", runs frames in real time and reads commands from the console.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) lines.Add(line);
				lines.Add("quit");
			});
			reader.IsBackground = true;
			reader.Start();

			Scenes.Start();
			Stopwatch clock = Stopwatch.StartNew();
			double last = 0, waitUntil = 0;
			while (!EngineHost.QuitCalled)
			{
				double now = clock.Elapsed.TotalSeconds;
				if (now >= waitUntil)
				{
					string line;
					if (lines.TryTake(out line))
					{
						Console.WriteLine("> " + line);
						waitUntil = now + Commands.Run(line, false);
					}
				}
				Thread.Sleep(15);
				now = clock.Elapsed.TotalSeconds;
				EngineHost.RunFrame((float)Math.Min(0.1, now - last));
				last = now;
			}
			EngineHost.RunFrame(0f);
		}
	}
}
