/*
 * Runs the game from the command line. The first argument builds the menu or a gameplay scene;
 * free turns on free mode, and an optional second argument names the race type. Each input line
 * then advances time by that many seconds or calls a public parameterless method by name. A status
 * line follows every input until input ends.
 */
using System;
using System.Linq;
using RGSK;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string mode = args.FirstOrDefault();
        if (mode == "menu") Scenes.Menu();
        else if (mode == "race" || mode == "free") Scenes.Gameplay(Enum.Parse<RaceManager.RaceType>(args.ElementAtOrDefault(1) ?? "Circuit"), mode == "free");
        else
        {
            Console.Error.WriteLine("usage: menu | race [Circuit|Checkpoints|SpeedTrap|Elimination] | free");
            return 1;
        }
        string line;
        while ((line = Console.ReadLine()?.Trim()) != null)
        {
            if (float.TryParse(line, out float seconds)) Engine.Run(seconds);
            else if (mode == "menu" && line == "PlayerSelectionMenu") Scenes.OpenPlayerSelectionMenu();
            else
            {
                // The HUD is tried before the player; in menu mode both are null, so such lines
                // print unknown.
                MonoBehaviour target = new MonoBehaviour[] { Scenes.hud, Scenes.player }.FirstOrDefault(b => b && b.GetType().GetMethod(line, Type.EmptyTypes) != null);
                if (target) target.GetType().GetMethod(line, Type.EmptyTypes).Invoke(target, null);
                else Console.WriteLine($"unknown: {line}");
            }
            Console.WriteLine(mode == "menu" ? Scenes.MenuLine() : Scenes.GameplayLine());
        }
        return 0;
    }
}
