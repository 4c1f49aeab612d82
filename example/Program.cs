// The host: loads scene 0, then reads one action a line: a button's name taps it, a number lets
// that many seconds pass. After each action it runs a frame and prints the screen.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(0);
Step(() => { });
string line;
while ((line = Console.ReadLine()) != null)
{
    string action = line.Trim();
    Step(() =>
    {
        if (float.TryParse(action, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            for (float passed = 0; passed < seconds; passed += Time.deltaTime)
                Application.RunFrame();
        }
        else
        {
            Console.WriteLine(Scenes.Click(action));
        }
    });
}

static void Step(Action action)
{
    try
    {
        action();
        Application.RunFrame();
    }
    catch (Exception e)
    {
        Console.WriteLine(e);
    }
    Console.WriteLine("--- screen ---\n" + Scenes.Show() + "\n--------------");
}
