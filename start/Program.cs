// The start: registers the scene builders and runs the player loop on the typed commands.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		Engine.Run(Console.In, !Console.IsInputRedirected);
		return 0;
	}
}
