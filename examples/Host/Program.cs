/*
 * Runs the host one frame at a time and counts frames into a clock of 60 frames per second. After
 * each frame it reads the current scene's objects and prints only text that has changed. Watch
 * learns the scene's name from a wrapper around Host.SceneBuilder, so that wrapper must go in
 * after Scenes.Install and before the first LoadScene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Plays the game as the engine and a thumb would: the lobby for 2 s, Start pressed, auto attack
// switched on in the battle, 180 simulated seconds, then Application.Quit. Prints what a person
// would see, and every error or exception logged; exits non-zero if one was logged.
int errors = 0;
Application.logMessageReceived += (message, stack, type) =>
{
    if (type == LogType.Error || type == LogType.Exception) errors++;
};

// A fresh save folder each run, as on a new install.
string saves = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-example-" + Guid.NewGuid().ToString("N"));
Host.PersistentDataPath = saves;

string scene = null;
int frames = 0;
// This is simulated time, not wall time: 90 frames read as 1.5 s.
float Clock() => frames / 60f;
Scenes.Install();
var build = Host.SceneBuilder;
// Wraps the builder that Scenes.Install set. It records the name before building, so Watch
// switches to the new scene's fields on the frame that follows.
Host.SceneBuilder = name =>
{
    scene = name;
    Console.WriteLine($"== {name} ==");
    build(name);
};
Host.LoadScene("LobbyScene");

var shown = new Dictionary<object, string>();
float nextStatus = 0;
// Prints a line only when it differs from the last line printed for the same key, so a label that
// keeps its text stays quiet. The keys are Text components or the heart manager.
void Print(object key, string line)
{
    string value;
    if (shown.TryGetValue(key, out value) && value == line) return;
    shown[key] = line;
    Console.WriteLine($"[{Clock(),6:F1}s] {line.Replace("\n", " ")}");
}
void Show(Text text, string label = "")
{
    if (text != null && text.gameObject.activeInHierarchy && text.text != "") Print(text, label + text.text);
}

void Watch()
{
    var root = GameObject.Find("GameManager");
    if (scene == "LobbyScene")
    {
        var lobby = root.GetComponent<LobbyManager>();
        Show(lobby.Text_WorldMapName, "World: ");
        Show(lobby.Text_StageDes);
        var hearts = lobby.m_HeartManager;
        Print(hearts, $"Hearts: {hearts.m_HeartOnList.Count(h => h.activeSelf)} of {hearts.iTotalHeartCount}");
        return;
    }
    var game = root.GetComponent<GameManager>();
    foreach (var box in game.m_TextBox) Show(box.GetComponent<Text>(), "» ");
    var end = game.UI_EndDisplay;
    foreach (var text in new[] { end.Text_Win, end.Text_FinalSurvivedDay, end.Text_FinalScore, end.Text_FinalRank }) Show(text, "End: ");
    var player = game.m_PlayerUnit;
    // The status line comes at most once per 5 simulated seconds, which is every 300 frames at 60
    // per second.
    if (Clock() < nextStatus) return;
    nextStatus = Clock() + 5;
    Console.WriteLine($"[{Clock(),6:F1}s] {player.Text_PlayerHP.text} | {player.Text_PlayerMP.text} | Lv {player.Text_Level.text} | Exp {player.iExp} | Gold {player.Text_Gold.text} | "
        + $"{player.TextCurrentLivePerson.text} | {player.TextSurvivedScore.text.Replace("\n", " ")} | zombies {game.m_CurrEnemyList.Count} | swords {game.m_WeaponRoot.transform.GetComponentsInChildren<Projectile>().Length}");
}

void Run(float seconds, Func<bool> until = null)
{
    // The frame count is truncated, so 0.1 s gives 6 frames. The quit request and the until test
    // are checked before every frame, so either one ends the run early.
    for (int i = (int)(seconds * 60); i > 0 && !Host.QuitRequested && (until == null || !until()); i--)
    {
        Host.Frame();
        frames++;
        Watch();
    }
}

Run(2f);
Console.WriteLine("-- Start pressed --");
GameObject.Find("GameManager").GetComponent<LobbyManager>().CallGameScene();
// Allows up to 600 frames for MainScene to load, then runs 6 more frames in it before AutoToggle
// is called on its GameManager.
Run(10f, () => scene == "MainScene");
Run(0.1f);
Console.WriteLine("-- Auto attack on --");
GameObject.Find("GameManager").GetComponent<GameManager>().AutoToggle();
Run(180f);
Application.Quit();
System.IO.Directory.Delete(saves, true);
Console.WriteLine(errors == 0 ? "Done: no error logged." : $"Done: {errors} error(s) logged.");
// The exit code is 1 if any error or exception was logged up to this point, including any logged
// by Application.Quit.
return errors == 0 ? 0 : 1;
