/*
 * Reads console lines on a background thread into a queue while the main thread runs engine frames
 * in real time, taking at most one command per frame and holding later ones back until a `wait`
 * has passed.
 */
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
				Thread.Sleep(15);
				double now = clock.Elapsed.TotalSeconds;
				// Each frame steps by the real time since the last one, capped at 0.1 seconds: a
				// 0.3 second stall still gives a 0.1 step.
				EngineHost.RunFrame((float)Math.Min(0.1, now - last));
				last = now;
				string line;
				if (now >= waitUntil && lines.TryTake(out line))
				{
					Console.WriteLine("> " + line);
					try { waitUntil = now + Commands.Run(line, false); }
					catch (Exception e) { Console.WriteLine("Exception: " + (e.InnerException ?? e).Message); }
				}
			}
			EngineHost.RunFrame(0f);
		}
	}
}
