using UnityEngine;

// The engine's part: the scene is set up and run as the engine would.
var gw = new GameObject("GlobalWork").AddComponent<GlobalWork>();
System.Console.WriteLine("language: " + gw.language);
