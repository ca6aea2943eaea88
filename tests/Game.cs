using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using StepNetServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on a fresh scene as example/ does, and types commands at it.
/// </summary>
public static class Game
{
	public static string prefs = Path.GetTempFileName();

	public static void Start(string platform = null, string user = null, string gateway = null)
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		Environment.SetEnvironmentVariable("PLATFORM", platform);
		Environment.SetEnvironmentVariable("SOCIAL_USER_ID", user);
		Environment.SetEnvironmentVariable("SOCIAL_USER_NAME", user);
		Environment.SetEnvironmentVariable("STEPNET_URL", gateway ?? "http://localhost:1/unityphp/");
		Scene.Build();
	}

	// A fresh start with no saved preferences, the tutorial closed.
	public static string New(string commands = "")
	{
		File.Delete(prefs);
		Start();
		Run("key Escape");
		return Run(commands);
	}

	public static string Run(string commands)
	{
		StringWriter output = new StringWriter();
		Engine.output = output;
		Engine.Run(new StringReader(commands));
		Engine.output = Console.Out;
		return output.ToString();
	}

	// A gateway stand-in on a free port of this machine; returns its url.
	public static string Serve(out Gateway gateway, string seedFile = null)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/unityphp/";
		probe.Stop();
		gateway = new Gateway(seedFile);
		gateway.Start(url);
		return url;
	}
}
