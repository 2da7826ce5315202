// Does the Android launcher's part: starts BraneViaActivity through the stand-in host with the
// server's host:port and the database name given, then prints the screen.
// dotnet run --project example -- 127.0.0.1:5050 Demo
using System;
using Android.App;
using Android.Content;
using BraneVia;

var intent = new Intent(null, typeof(BraneViaActivity));
intent.PutExtra("AppEndPoint", args[0]);
intent.PutExtra("DatabaseName", args[1]);
intent.PutExtra("Terminal", "T1");
intent.PutExtra("CodeClient", 1);
var host = new Host();
host.Start(intent);
Console.Write(host.Screen());
