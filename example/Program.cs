/*
 * Runs the intro in half-second steps until the main UI shows, then applies one console command
 * per line, printing the scene's status after each step or command.
 */
using System;
using System.Globalization;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene ();
while (!scene.intro.MainUI.activeSelf) {
	Engine.Run (.5f);
	Console.WriteLine (scene.Status ());
}
for (string line; !Engine.quit && (line = Console.ReadLine ()) != null; ) {
	scene.Command (line);
	Console.WriteLine (scene.Status ());
}
