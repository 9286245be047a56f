// The start: loads the scene named by the first argument (the menu by default), then plays standard
// input, a frame of 1/50 s a step: each character of a line is a frame with that key pressed, an empty
// line a frame with none; "/click NAME" clicks a shown button, "/mouse" presses mouse button 0, and
// "/wait S" runs S seconds. At the end it prints the shown objects, with each Text's text.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
Host.Load(args.Length > 0 ? args[0] : "Menu");
Host.Frame();
string line;
while (!Application.HasQuit && (line = Console.ReadLine()) != null)
{
    if (line.StartsWith("/click "))
    {
        Host.Click(line.Substring(7));
        Host.Frame();
    }
    else if (line == "/mouse")
    {
        Input.MouseDown = true;
        Host.Frame();
    }
    else if (line.StartsWith("/wait ")) Host.Run(float.Parse(line.Substring(6), CultureInfo.InvariantCulture));
    else if (line == "") Host.Frame();
    else Host.Type(line);
}
Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + ":");
foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(root.transform, "  ");

static void Print(Transform shown, string indent)
{
    if (!shown.gameObject.activeSelf) return;
    Text text = shown.GetComponent<Text>();
    Console.WriteLine(indent + shown.name + (text != null ? ": " + text.text : ""));
    for (int i = 0; i < shown.childCount; i++) Print(shown.GetChild(i), indent + "  ");
}
