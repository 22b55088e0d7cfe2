// The start, in place of the engine: loads the title scene, then runs frames from the lines of its
// input. A line of key names (KeyCode names) is pressed together on one frame; a number is that many
// seconds with no key pressed. It ends at the end of the input or on quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {

	public static void Main () {
		Run(Console.In);
	}

	public static void Run (TextReader input) {
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("TitleScene");
		string line;
		while (!Engine.HasQuit && (line = input.ReadLine()) != null){
			float seconds;
			if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)){
				Engine.Wait(seconds);
				continue;
			}
			List<KeyCode> keys = new List<KeyCode>();
			foreach (string word in line.Split(new[]{' ', '\t', ','}, StringSplitOptions.RemoveEmptyEntries)){
				KeyCode key;
				if (Enum.TryParse(word, true, out key)){
					keys.Add(key);
				}else{
					Console.Error.WriteLine("unknown key: " + word);
				}
			}
			if (keys.Count > 0) Engine.Frame(keys.ToArray());
		}
	}
}
