// Starts the SolveDex server stand-in: dotnet run --project stubs/SolveDex -- <folder> [port]
using System;
using System.Threading;

using var server = new SolveDex.Server(args[0], args.Length > 1 ? int.Parse(args[1]) : 5050);
Console.WriteLine($"SolveDex stand-in listening on 127.0.0.1:{server.Port}, databases from {args[0]}");
Thread.Sleep(Timeout.Infinite);
