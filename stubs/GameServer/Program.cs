// Plain stand-in of the game's server, for local runs and tests.
using System;
using System.IO;
using System.Threading;

string puerto = Environment.GetEnvironmentVariable("GAMESERVER_PORT") ?? "5080";
string segundos = Environment.GetEnvironmentVariable("GAMESERVER_BEARER_SECONDS") ?? "3600";
new Servidor(int.Parse(puerto), Path.Combine(AppContext.BaseDirectory, "datos.json"), TimeSpan.FromSeconds(double.Parse(segundos))).iniciar();
Console.WriteLine($"http://127.0.0.1:{puerto}/api/");
Thread.Sleep(Timeout.Infinite);
