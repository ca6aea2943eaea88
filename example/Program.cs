using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene and runs the engine loop on the typed commands of standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Engine.Run(Console.In);
	}
}
