using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: installs the app's data, builds the app's scene, then reads the phone app's commands, one a line, from the file
/// given or from standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		EngineHost.Reset(Path.Combine(Path.GetTempPath(), "face-player-example"));
		// The app's package ships its StreamingAssets (the Lua hotfix's first lua.zip).
		Directory.CreateDirectory(Application.streamingAssetsPath);
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")))
			File.Copy(file, Path.Combine(Application.streamingAssetsPath, Path.GetFileName(file)), true);
		AppScene.Build();
		EngineHost.Step();
		using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
		{
			string line;
			while ((line = input.ReadLine()) != null)
				PhoneApp.Run(line, Console.Out);
		}
	}
}
