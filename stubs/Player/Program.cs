// The start: a short program that does the engine's part. It boots the game and runs the frame loop
// in real time, taking one command a line from standard input, until Application.Quit or the end of
// the input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private const float FRAME_TIME = 1f / 30f;

        public static int Main(string[] args)
        {
            string dataDir = "PlayerData";
            string device = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                {
                    dataDir = args[i + 1];
                }
                else if (args[i] == "--device")
                {
                    device = args[i + 1];
                }
            }
            EngineSettings settings = Launcher.LoadSettings(dataDir);
            // Another device, for a second player on the same server.
            settings.androidId = device ?? settings.androidId;
            Launcher.Boot(settings);

            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            double waitUntil = 0;
            while (!Engine.quitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                Engine.Step((float)(now - last));
                last = now;
                while (now >= waitUntil && !Engine.quitRequested && lines.TryTake(out string line))
                {
                    Console.WriteLine("> " + line);
                    waitUntil = now + Commands.Run(line);
                }
                if (lines.IsCompleted && now >= waitUntil)
                {
                    Engine.SendQuit();
                    Engine.Step(FRAME_TIME);
                    break;
                }
                Thread.Sleep(TimeSpan.FromSeconds(FRAME_TIME));
            }
            return 0;
        }
    }
}
