/*
 * Runs a server-timed random event every 360 seconds. The server counts down, picks an index into
 * the shared Events list and sends RunEvent with that index to everyone, and each receiver invokes
 * the matching action. Init refills Events with four entries in a fixed order, so an index means
 * the same event on every side that ran Init. The two item events show a banner and send Give to
 * the server, where canGive lets only the first request after a pick hand an item to a random
 * player. Each banner is destroyed through Invoke after a delay of 10.
 */
using Akequ.Base;
using Akequ.UI;
using Mirror;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Plugin.Additional
{
    public class RandomEvent : Room
    {
        /// <summary>
        /// Events is static, so it is shared by every RandomEvent instance. RunEvent indexes it
        /// directly, which is why the list order must match between server and clients.
        /// </summary>
        public static List<events> Events=new List<events>();
        /// <summary>
        /// Give accepts only these two item names and drops a request naming anything else.
        /// </summary>
        private static readonly HashSet<string> GivableItems = new HashSet<string> { "SCP500", "MicroHID" };
        /// <summary>
        /// Seconds left until the next event; Update subtracts frame time from it on the server.
        /// </summary>
        public float jg = 360f;
        // 服务端选出事件后，只给第一个请求发一次物品
        bool canGive = false;

        public override void Init()
        {
            // 新回合重新添加事件，不保留上一回合的
            Events.Clear();
            // This is index 0. Each banner action builds a 200 by 200 wrapped text at size 35, 200
            // units above the canvas anchor, with raycastTarget off so it does not block clicks.
            Add("给500", new Action(() => 
            {
                GameObject Textobj = UIManager.SpawnText();
                Textobj.transform.parent = GameObject.Find("PlayerCanvas").transform;
                Text text = Textobj.GetComponentInChildren<Text>();
                RectTransform rt = Textobj.GetComponent<RectTransform>();
                Textobj.layer = 0;
                text.horizontalOverflow = HorizontalWrapMode.Wrap;
                text.verticalOverflow = VerticalWrapMode.Truncate;
                text.raycastTarget = false;
                rt.sizeDelta = new Vector2(200, 200);
                text.text = "一位玩家得到了一粒SCP-500!";
                text.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
                text.color = Color.white;
                text.fontSize = 35;
                Textobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
                // This runs on every client that received RunEvent, so several Give requests can
                // arrive; the canGive check on the server keeps only the first.
                SendToServer("Give", "SCP500");
                Invoke(new Action(() => 
                {
                    DestroyObject(Textobj);
                }), 10);
            }));
            // Index 1 works like index 0 but asks for the other givable item.
            Add("给电磁炮", new Action(() =>
            {
                GameObject Textobj = UIManager.SpawnText();
                Textobj.transform.parent = GameObject.Find("PlayerCanvas").transform;
                Text text = Textobj.GetComponentInChildren<Text>();
                RectTransform rt = Textobj.GetComponent<RectTransform>();
                Textobj.layer = 0;
                text.horizontalOverflow = HorizontalWrapMode.Wrap;
                text.verticalOverflow = VerticalWrapMode.Truncate;
                text.raycastTarget = false;
                rt.sizeDelta = new Vector2(200, 200);
                text.text = "一位玩家得到了一个电磁炮!";
                text.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
                text.color = Color.white;
                text.fontSize = 35;
                Textobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
                SendToServer("Give", "MicroHID");
                Invoke(new Action(() =>
                {
                    DestroyObject(Textobj);
                }), 10);
            }));
            // Index 2 only shows a message and sends nothing to the server.
            Add("随机广播", new Action(() => 
            {
                GameObject Textobj = UIManager.SpawnText();
                Textobj.transform.parent = GameObject.Find("PlayerCanvas").transform;
                Text text = Textobj.GetComponentInChildren<Text>();
                RectTransform rt = Textobj.GetComponent<RectTransform>();
                Textobj.layer = 0;
                text.horizontalOverflow = HorizontalWrapMode.Wrap;
                text.verticalOverflow = VerticalWrapMode.Truncate;
                text.raycastTarget = false;
                rt.sizeDelta = new Vector2(200, 200);
                text.text = "<color=yellow>欢迎加入示例服务器!</color>\nQQ群:123456789";
                text.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
                text.color = Color.white;
                text.fontSize = 35;
                Textobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
                Invoke(new Action(() =>
                {
                    DestroyObject(Textobj);
                }), 10);
            }));
            // Index 3 calls PlayerTeleport on the first element of GetAllPlayer before showing its
            // banner.
            Add("随机传送", new Action(() =>
            {
                ClassifiedCore.API.Players.PlayerTeleport(ClassifiedCore.API.Players.GetAllPlayer()[0]);
                GameObject Textobj = UIManager.SpawnText();
                Textobj.transform.parent = GameObject.Find("PlayerCanvas").transform;
                Text text = Textobj.GetComponentInChildren<Text>();
                RectTransform rt = Textobj.GetComponent<RectTransform>();
                Textobj.layer = 0;
                text.horizontalOverflow = HorizontalWrapMode.Wrap;
                text.verticalOverflow = VerticalWrapMode.Truncate;
                text.raycastTarget = false;
                rt.sizeDelta = new Vector2(200, 200);
                text.text = "一个人被随机传送走了!!!";
                text.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
                text.color = Color.white;
                text.fontSize = 35;
                Textobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
                Invoke(new Action(() =>
                {
                    DestroyObject(Textobj);
                }), 10);
            }));
        }

        public override void Update()
        {
            // 由服务端计时并选出事件，所有客户端运行同一个事件
            if (netEvent.isServer)
            {
                // For example, at 60 frames per second each frame removes about 0.0167, so 360
                // lasts about 21,600 frames.
                jg -= Time.deltaTime;
                if (jg <= 0)
                {
                    // The int overload's upper bound is exclusive, so with four events select is 0
                    // to 3.
                    int select = UnityEngine.Random.Range(0, Events.Count);
                    // canGive is armed on every pick, and Give clears it after one item, for
                    // whichever client asks first.
                    canGive = true;
                    SendToEveryone("RunEvent", select);
                    Log("正在运行随机事件:" + Events[select].name);
                    // The timer is reset to a fixed 360 rather than added to, so any overshoot is
                    // dropped; a tick that lands at -0.01 still starts a full 360-second wait.
                    jg = 360;
                }
            }
        }
        public void RunEvent(int select)
        {
            // The index is trusted as valid for this side's Events, which holds when Init filled
            // the list here the same way as on the server.
            Events[select].action.Invoke();
        }
        public void Give(string item)
        {
            // A request is rejected when no pick is pending, the name is null, or the name is not
            // in GivableItems.
            if (!canGive || item == null || !GivableItems.Contains(item))
            {
                return;
            }
            // canGive is cleared before giving, so any later request for the same pick returns at
            // the top.
            canGive = false;
            Player[] players = ClassifiedCore.API.Players.GetAllPlayer();
            // A random player gets the item, not necessarily the player whose client sent the
            // request.
            players[UnityEngine.Random.Range(0,players.Length)].GiveItem(item);
        }
        public void Log(string s)
        {
            Debug.Log(s);
        }
        public static void Add(string name, Action action)
        {
            Events.Add(new events() { name = name, action = action });
        }

        /// <summary>
        /// Pairs a label, used only in the server log, with the action that RunEvent invokes.
        /// </summary>
        public class events
        {
            public string name;
            public Action action;
        }
    }
}
