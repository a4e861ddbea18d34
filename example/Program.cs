// Starts the game as Unity does, from scene 0, and feeds it the player's actions, one a line, from standard input.
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		while (Engine.running && (line = System.Console.ReadLine()) != null) Host.Do(line);
	}
}

public static class Host
{
	public static void Start()
	{
		Scenes.Register();
		Engine.running = true;
		Engine.Load(0);
	}

	// wait S, tap NAME, back, touch, press NAME, release NAME, axis NAME V.
	public static void Do(string line)
	{
		string[] word = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		float value;
		switch (word.Length > 0 ? word[0] : "")
		{
			case "wait" when word.Length == 2 && Number(word[1], out value):
				Engine.Play(value);
				return;
			case "tap" when word.Length == 2:
				if (Engine.Tap(word[1])) Engine.Frame();
				else System.Console.WriteLine("nothing on the screen answers tap " + word[1]);
				return;
			case "back" when word.Length == 1:
				Input.keysDown.Add(KeyCode.Escape);
				break;
			case "touch" when word.Length == 1:
				Input.mouseButtonsDown.Add(0);
				break;
			case "press" when word.Length == 2:
				Input.buttonsDown.Add(word[1]);
				break;
			case "release" when word.Length == 2:
				Input.buttonsUp.Add(word[1]);
				break;
			case "axis" when word.Length == 3 && Number(word[2], out value):
				Input.axes[word[1]] = value;
				return;
			default:
				System.Console.WriteLine("can't read: " + line);
				return;
		}
		Engine.Frame();
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
