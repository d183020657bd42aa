// The start: loads the plug-in into the stand-in game, then runs one command a line from standard input.
// Arguments: LOCAL_NAME [--admin] [--dedicated] [--platform NAME] [--config FILE]
using System;
using System.Linq;
using Akequ.Base;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        // Returns the argument right after the first occurrence of name, or null when the option
        // is missing or comes last; for Bob --platform Android, Option("--platform") gives
        // Android.
        string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
        // Picks the first argument that is neither a flag nor equal to the value of --platform or
        // --config: for --platform Android Bob that is Bob, and with no such argument it falls
        // back to Host.
        string localName = args.FirstOrDefault(a => !a.StartsWith("--") && a != Option("--platform") && a != Option("--config")) ?? "Host";
        MusicService.Start();
        Game.Start(typeof(Info).Assembly, localName, args.Contains("--admin"), args.Contains("--dedicated"),
            Option("--platform") ?? "Windows", Option("--config"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so a blank line gives no words and is skipped, and
            // repeated spaces make no empty arguments.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line);
            try
            {
                // rest is the line without its first word, rejoined with single spaces, so click
                // and type can take labels and text that contain spaces.
                Run(w, string.Join(' ', w.Skip(1)));
            }
            catch (Exception e)
            {
                // A missing word, a bad number, an unknown player id or a failed lookup ends only
                // this command; the loop goes on to the next line.
                Console.WriteLine($"error: {e.Message}");
            }
        }
    }

    static Player P(string id) => PlayerUtilities.GetPlayer(short.Parse(id));

    static void Run(string[] w, string rest)
    {
        switch (w[0])
        {
            case "join": Game.Join(w[1], w.Length > 2 && w[2] == "admin"); break;
            case "class": P(w[1]).SetClass(w[2]); break;
            case "give": P(w[1]).GiveItem(w[2]); break;
            case "use": Game.Use(P(w[1]), w[2]); break;
            case "hurt": P(w[1]).ChangeHealth(new DamageHandler { damage = float.Parse(w[2]), killer = w.Length > 3 ? P(w[3]) : null }); break;
            case "escape": Game.Escape(P(w[1]), w.Length > 2 && w[2] == "cuffed"); break;
            case "click": Game.Click(rest); break;
            case "type": Game.Type(rest); break;
            case "slide": Game.Slide(float.Parse(w[1])); break;
            // Key names are case-sensitive, and the key counts as down only in the first frame of
            // the next wait.
            case "key": Game.Key(Enum.Parse<KeyCode>(w[1])); break;
            case "wait": Game.Wait(float.Parse(w[1])); break;
            // Words after the method name stay strings; Game.Call converts them to the method's
            // parameter types.
            case "send": Game.Send(P(w[1]), w[2], w[3], w.Skip(4).ToArray<object>()); break;
            case "hook": Game.Hook(w[1], w.Skip(2).ToArray<object>()); break;
            case "screen": Console.Write(Game.Screen()); break;
            case "players":
                foreach (Player p in UnityEngine.Object.FindObjectsOfType<Player>())
                {
                    // Only plug-in classes sit in a PlayerClassProxy, so for Spectator and vanilla
                    // classes c is null and the flag list is left off.
                    PlayerClass c = (p.playerClass as PlayerClassProxy)?.pluginClass;
                    Console.WriteLine($"{p.playerId} {p.accountName} uid {p.accountUID} class {p.playerClass.GetName()} team {p.playerClass.GetTeamID()} " +
                        $"health {p.health} at {p.transform.position} items [{string.Join(", ", p.items.Select(p.ItemName))}]" +
                        (c == null ? "" : $" IgnoreSCP {c.IgnoreSCP()} CheckpointPass {c.CheckpointPass()} CanTakeDamage {c.CanTakeDamage()} OnOpenInventory {c.OnOpenInventory()}"));
                }
                break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }
}
