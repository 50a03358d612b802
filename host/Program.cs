using System;
using UnityEngine;

/// <summary>
/// Starts in StartScene and reads one command a line from standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadScene("StartScene");
		EngineHost.Frame();
		Commands commands = new Commands();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				commands.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
		PlayerPrefs.Save();
	}
}
