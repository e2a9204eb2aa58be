// The start of the game: loads the scene, then takes the player's clicks as typed commands, one a
// line, runs the frames after each and prints the screen. See README.md for the commands.
using System;

Scene scene = new Scene();
Console.WriteLine(scene.Show());
string line;
while (!scene.quit && (line = Console.ReadLine()) != null)
{
	Console.WriteLine("> " + line);
	string refusal = scene.Command(line);
	if (refusal != null)
	{
		Console.WriteLine(refusal);
		continue;
	}
	if (scene.quit)
		break;
	scene.Run();
	Console.WriteLine(scene.Show());
}
