/*
 * Holds a console logger with a replaceable name and format, and admin-triggered round events that
 * write the admin name to 娱乐.log and then reassign classes from the live player list.
 * GetRandomPlayer feeds the SCP049 event, while MTFvsChaos splits the list in array order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalvoMex    // 名称空间
{
    public class Debug
    {
        /// <summary>
        /// Shared default instance; changes made to its Name or Format through this reference apply
        /// to every caller that logs through it.
        /// </summary>
        public static Debug Instance = new Debug();

        private string name = "JalvoMex";

        /// <summary>
        /// Placeholders: %H is the current time, %N is Name, %F is the per-call format argument and
        /// %MSG is the message.
        /// </summary>
        private string format = "[%H %N %F] %MSG";

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }

        public string Log(string msg, string format)
        {
            // Replacements run in order, so a later placeholder inside an earlier inserted value
            // is replaced too. With the default format, msg "hi" and format "INFO", the result is
            // "[<time> JalvoMex INFO] hi".
            string log = Format.Replace("%H", System.DateTime.Now.ToString()).Replace("%N", Name).Replace("%F", format).Replace("%MSG", msg);
            UnityEngine.Debug.Log(log);
            return log;
        }
    }
    public class 娱乐
    {
        /// <summary>
        /// Picks distinct indexes into the current player list. Each repeated index raises len, so
        /// the loop runs until the list holds len+1 distinct values.
        /// </summary>
        public static Player[] GetRandomPlayer(int len)
        {
            List<int> indexes = new List<int>();
            List<Player> players = new List<Player>();
            int i = 0;
            // The loop runs while i <= len, so it collects one more index than requested. With
            // len 0, one player is still picked.
            while (i <= len)
            {
                // Unity's integer Random.Range excludes the max, so the index stays inside the
                // list.
                int index = Random.Range(0, Object.FindObjectsOfType<Player>().Length);
                if (indexes.Contains(index))
                {
                    len++;
                }
                else
                    indexes.Add(index);
                i++;
            }
            foreach (int index in indexes)
            {
                // The player list is fetched again on every pass and not cached.
                players.Add(Object.FindObjectsOfType<Player>()[index]);
            }
            return players.ToArray();
        }

        public static void _173逃亡(string adminName)
        {
            CustomLogger.LogInFile("娱乐.log", "173逃亡", adminName + "开启了173大逃亡!");
            foreach (Player player in Object.FindObjectsOfType<Player>())
            {
                // Every player becomes SCP173 before the hooks run; onAWStart receives a single
                // float argument.
                player.SetClass("SCP173");
            }
            HookManager.Run("onAWStart", new object[1] { 100.9f });
            HookManager.Run("onAWPanelPress");
        }
        public static void MTFvsChaos(string adminName)
        {
            CustomLogger.LogInFile("娱乐.log", "MTFvsChaos", adminName + "开启了MTFvsChaos");
            int len = Object.FindObjectsOfType<Player>().Length;
            Player[] players = Object.FindObjectsOfType<Player>();
            // Integer division gives the odd player to Chaos: 5 players make half 2, so 2 become
            // MTFCommander and 3 become ChaosInsurgency.
            int half = len / 2;
            Player[] MTF = new Player[half];
            Player[] Chaos = new Player[len - half];

            System.Array.Copy(players, 0, MTF, 0, half);
            System.Array.Copy(players, half, Chaos, 0, len - half);

            foreach (Player s in MTF)
                s.SetClass("MTFCommander");

            foreach (Player s in Chaos)
                s.SetClass("ChaosInsurgency");
        }

        public static void _049生化危机(string adminName)
        {
            CustomLogger.LogInFile("娱乐.log", "049生化危机", adminName + "开启了049生化危机!");
            // With 10 players, 10 / 5 is 2, so 3 players become SCP049; with 4 players the
            // argument is 0.
            foreach (Player player in GetRandomPlayer(Object.FindObjectsOfType<Player>().Length / 5))
            {
                player.SetClass("SCP049");
            }
        }
    }
}
