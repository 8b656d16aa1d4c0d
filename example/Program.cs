using System;
using System.Linq;
using UnityEngine;

// The start: does the host's part for the game's scripts on the engine stand-in. It loads the
// Title scene, then reads one line of standard input per frame: the KeyCode names held in that
// frame, such as "Return" or "RightArrow Space", or an empty line for none. After each frame it
// prints a status line below the game's log. Escape on the title quits.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load("Title");
        string line;
        for (int frame = 1; !Host.QuitRequested && (line = Console.ReadLine()) != null; frame++)
        {
            var keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray();
            Host.Step(keys);
            var player = GameObject.Find("Player")?.GetComponent<PlayerController>();
            // The tutorial's stage event would let the player move here.
            player?.UnlockStopForEvent();
            string status = player == null ? "" : $" player {player.transform.position} HP {player.GetComponent<PlayerStatusManager>().GetStatus("nowhp")}";
            Console.WriteLine($"[frame {frame}] scene {Host.SceneName}{status}");
        }
    }
}
