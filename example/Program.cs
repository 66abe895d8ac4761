using System;
using UnityEngine;

// Unity's part for the train selection screen: builds the scene, runs it on the clock, and takes
// one button name a line from standard input; 5 seconds pass after each.
TrainSelectionScene scene = TrainSelectionScene.Build();
Time.Run(5f);
Console.WriteLine(scene.Screen());
for (string button = Console.ReadLine(); button != null; button = Console.ReadLine())
{
	scene.Press(button.Trim());
	Time.Run(5f);
	if (Application.loadedLevelName != "TrainSelection")
	{
		Console.WriteLine("scene " + Application.loadedLevelName + " loads; it is not in this project");
		return;
	}
	Console.WriteLine(scene.Screen());
}
