// The player: does the host's part for the launcher's scene, and nothing else.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
// Takes the first command-line argument as the persistent folder, else a persistent folder beside
// the binary; CreateDirectory makes it exist and gives its full path.
Application.persistentDataPath = Directory.CreateDirectory(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "persistent")).FullName;
Application.version = Assembly.GetEntryAssembly().GetName().Version.ToString();

new GameObject("Main").AddComponent<mainbegin>();
new GameObject("GlobalVolume");
var reporter = new GameObject("Reporter");
reporter.AddComponent<Reporter>();
reporter.AddComponent<ReporterGUI>();

// Each frame starts components not yet started, then sends Update, LateUpdate and OnGUI, so a
// component added during a frame starts in the next one.
for (int i = 0; i < 5; i++)
{
	Player.RunFrame();
}
foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
{
	Console.WriteLine($"{go.name}: {string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name))}");
}
