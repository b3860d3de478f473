// Does the engine's part for the game's first scene: builds it in code as the scene file would,
// then runs frames until the main menu's background load has made scene 5 active.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

GameObject localization = new GameObject("Localization");
localization.SetActive(false);
localization.AddComponent<Localization>().textCSV = Resources.Load<TextAsset>("Localization");
FontHolder fonts = localization.AddComponent<FontHolder>();
foreach (var field in typeof(FontHolder).GetFields())
{
	if (field.FieldType == typeof(Font)) field.SetValue(fonts, new Font { name = field.Name });
}
localization.SetActive(true);
new GameObject("MainMenu").AddComponent<MainMenu>();

for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().buildIndex != 5; frame++)
{
	Engine.RunFrame(1f / 60f);
}
Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().buildIndex);
