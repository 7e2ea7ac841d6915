// Starts the game at scene AppInit, steps 30 frames a second in real time, and runs typed commands from standard
// input between frames. At the end of input it keeps running until quit or Ctrl-C.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

public static class Program
{
	public static int Main()
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = System.Console.ReadLine()) != null) lines.Add(line);
		}) { IsBackground = true }.Start();

		Host.Start();
		Stopwatch clock = Stopwatch.StartNew();
		double next = 0, resumeAt = 0;
		while (true)
		{
			if (clock.Elapsed.TotalSeconds >= resumeAt && lines.TryTake(out string line))
			{
				bool go = Host.Command(line, s => resumeAt = clock.Elapsed.TotalSeconds + s);
				if (!go) return 0;
			}
			if (!Host.paused) Host.Step();
			next += Host.FRAME;
			double sleep = next - clock.Elapsed.TotalSeconds;
			if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
		}
	}
}
