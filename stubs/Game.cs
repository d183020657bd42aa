// Stand-in of the game's round, frames, input and Mirror network: it starts the plug-in in a plain
// scene, joins players, runs frames and timers, and carries calls between client and server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Akequ.Base;
using Akequ.Plugins;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    public static readonly List<Room> rooms = new List<Room>();
    public static readonly List<AdminPanel> adminPanels = new List<AdminPanel>();
    internal static KeyCode keyDown;
    static KeyCode nextKey;
    static readonly List<(double due, Action action)> timers = new List<(double, Action)>();
    static double time;
    static short lastId;
    static bool dedicated;
    static Assembly plugin;
    static PluginInfo info;

    /// <summary>Loads the plug-in into a new scene: joins the local player (host mode), then spawns the rooms.</summary>
    public static void Start(Assembly pluginAssembly, string localName = "Host", bool admin = false,
        bool dedicatedServer = false, string platform = "Windows", string configFile = null)
    {
        GameObject.roots.Clear();
        timers.Clear();
        InputController.mouseLocks.Clear();
        InputController.keyLocks.Clear();
        time = lastId = 0;
        plugin = pluginAssembly;
        dedicated = dedicatedServer;
        ScriptHelper.platform = platform;
        Config.Load(configFile);

        new GameObject("PlayerCanvas");
        Transform zone = new GameObject("Zone1").transform;
        string[] tags = { "guardSpawn", "scientistSpawn", "classDSpawn", "mtfSpawn" };
        for (int i = 0; i < 8; i++)
        {
            GameObject point = new GameObject(tags[i / 2] + i % 2) { tag = tags[i / 2] };
            point.transform.parent = zone;
            point.transform.position = new Vector3(i / 2 * 20, 0, i % 2 * 5);
        }
        for (int i = 1; i <= 3; i++) new GameObject("Door" + i).AddComponent<Door>();
        ACES.singleton = new GameObject("ACES").AddComponent<ACES>();
        NewHookManager();

        info = (PluginInfo)Activator.CreateInstance(plugin.GetTypes().First(t => t.IsSubclassOf(typeof(PluginInfo))));
        Console.WriteLine($"Plug-in {info.Name} {info.Version} ({info.Id})");
        if (!dedicated) Join(localName, admin, true);
        SpawnRooms();
    }

    static void SpawnRooms()
    {
        List<Type> roomTypes = plugin.GetTypes().Where(t => t.IsSubclassOf(typeof(Room)) && !t.IsAbstract).ToList();
        List<Type> must = info.MustSpawnClasses.Select(name => roomTypes.FirstOrDefault(t => t.Name == name)
            ?? throw new InvalidOperationException($"MustSpawnClasses: no Room class named {name}")).ToList();
        rooms.Clear();
        adminPanels.Clear();
        foreach (Type type in must.Concat(roomTypes.Except(must)))
        {
            Room room = (Room)Activator.CreateInstance(type);
            room.netEvent = new NetEvent { isServer = true, isClient = !dedicated };
            rooms.Add(room);
            Console.WriteLine("Room " + type.Name);
            room.Init();
        }
        foreach (Type type in plugin.GetTypes().Where(t => t.IsSubclassOf(typeof(AdminPanel)) && !t.IsAbstract))
        {
            AdminPanel panel = (AdminPanel)Activator.CreateInstance(type);
            panel.adminPanel = new AdminPanelWindow { isClient = !dedicated, panel = new GameObject("AdminPanel") };
            panel.adminPanel.panel.transform.parent = GameObject.Find("PlayerCanvas").transform;
            adminPanels.Add(panel);
            Console.WriteLine("Admin panel " + panel.GetName());
            panel.Init();
        }
    }

    /// <summary>A new round's hooks: the game listens to RestartRoundAP; the rooms add theirs again when they spawn.</summary>
    static void NewHookManager()
    {
        Object.Destroy(HookManager.instance);
        HookManager.instance = new GameObject("HookManager").AddComponent<HookManager>();
        HookManager.AddAfter("RestartRoundAP", args => Restart());
    }

    /// <summary>The game's answer to RestartRoundAP: everyone back to Spectator, the HUD cleared, the rooms spawned again.</summary>
    static void Restart()
    {
        Console.WriteLine("Round restart");
        timers.Clear();
        NewHookManager();
        foreach (Transform child in GameObject.Find("PlayerCanvas").transform.children.ToList()) Object.Destroy(child.gameObject);
        foreach (Player player in Object.FindObjectsOfType<Player>()) player.SetClass("Spectator");
        SpawnRooms();
    }

    public static Player Join(string name, bool admin = false) => Join(name, admin, false);

    static Player Join(string name, bool admin, bool local)
    {
        GameObject body = new GameObject(name);
        GameObject recoil = new GameObject("Recoil");
        recoil.transform.parent = body.transform;
        new GameObject("MainCamera").transform.parent = recoil.transform;
        Player player = body.AddComponent<Player>();
        player.playerId = ++lastId;
        // The account UID comes from the name, so that a data file (the music replacement's) can name a player.
        player.accountUID = 76561190000000000 + (name.Aggregate(7, (h, c) => h * 31 + c) & 0xFFFFFF);
        player.accountName = name;
        player.isAdmin = admin;
        player.isLocalPlayer = local;
        player.isClient = !dedicated;
        player.connection = new NetworkConnectionToClient(lastId);
        Console.WriteLine($"{name} joined as player {lastId}{(admin ? " (admin)" : "")}");
        player.SetClass("Spectator");
        return player;
    }

    internal static Type FindPluginType<T>(string name) => plugin.GetTypes()
        .Where(t => t.IsSubclassOf(typeof(T)) && !t.IsAbstract)
        .FirstOrDefault(t => t.Name == name || (string)t.GetMethod("GetName").Invoke(Activator.CreateInstance(t), null) == name);

    public static void Escape(Player player, bool cuffed)
    {
        player.canPickup = !cuffed;
        (player.playerClass as PlayerClassProxy)?.pluginClass.OnEscape();
    }

    public static void Use(Player player, string itemName)
    {
        player.items.OfType<Item>().First(i => i.GetName() == itemName || i.GetType().Name == itemName).OnUse();
    }

    // ---- Time and input ----

    internal static void Schedule(Action action, float delay) => timers.Add((time + delay - 1e-6, action));

    public static void Wait(float seconds)
    {
        for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
        {
            time += Time.deltaTime;
            keyDown = nextKey;
            nextKey = KeyCode.None;
            foreach (Room room in rooms.ToList()) room.Update();
            foreach (Player player in Object.FindObjectsOfType<Player>())
                (player.playerClass as PlayerClassProxy)?.pluginClass.Update();
            keyDown = KeyCode.None;
            while (timers.Count > 0 && timers.MinBy(t => t.due) is var timer && timer.due <= time)
            {
                timers.Remove(timer);
                timer.action();
            }
        }
    }

    public static void Key(KeyCode key) => nextKey = key;

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        void Show(GameObject g)
        {
            if (!g.activeSelf) return;
            if (g.GetComponent<Button>() != null)
            {
                screen.AppendLine($"[{g.GetComponentInChildren<Text>()?.text}]");
                return;
            }
            if (g.GetComponent<InputField>() is InputField field)
            {
                screen.AppendLine($"<input: {field.text}>");
                return;
            }
            if (g.GetComponent<Slider>() is Slider slider) screen.AppendLine($"<slider {slider.minValue}-{slider.maxValue}: {slider.value}>");
            if (g.GetComponent<Text>() is Text text && text.text != "") screen.AppendLine(text.text);
            foreach (Transform child in g.transform.children) Show(child.gameObject);
        }
        Show(GameObject.Find("PlayerCanvas"));
        return screen.ToString();
    }

    public static void Click(string label)
    {
        // Invokes the first button whose text matches exactly, with no check that it is
        // interactable, which a click on a Unity Button needs.
        Object.FindObjectsOfType<Button>().First(b => b.GetComponentInChildren<Text>()?.text == label).onClick.Invoke();
    }

    /// <summary>
    /// Text goes straight into the first InputField found; in Unity, typed text reaches only the
    /// field that has focus.
    /// </summary>
    public static void Type(string text) => Object.FindObjectsOfType<InputField>().First().text = text;
    public static void Slide(float value) => Object.FindObjectsOfType<Slider>().First().value = value;

    // ---- Network ----

    internal static void SendToServer(object target, string method, object[] args) =>
        Call(target, method, PlayerUtilities.GetLocalPlayer()?.connection, args);

    internal static void SendToClient(object target, string method, NetworkConnectionToClient conn, object[] args)
    {
        Player player = PlayerUtilities.GetServerPlayer(conn);
        // Only the local player's client runs the call; a message for any other player is printed
        // and dropped, where a networked game delivers it to that player's client.
        if (player != null && player.isLocalPlayer) Call(target, method, conn, args);
        else Console.WriteLine($"-> {player?.accountName}: {target.GetType().Name}.{method}({string.Join(", ", args)})");
    }

    internal static void SendToEveryone(object target, string method, object[] args)
    {
        foreach (Player player in Object.FindObjectsOfType<Player>()) SendToClient(target, method, player.connection, args);
    }

    /// <summary>What a remote player's client sends to the server, to a room or admin panel named by its class.</summary>
    public static void Send(Player from, string objectName, string method, params object[] args) =>
        Call(rooms.Concat<object>(adminPanels).First(o => o.GetType().Name == objectName), method, from.connection, args);

    public static void Hook(string name, params object[] args) => HookManager.Run(name, args);

    static void Call(object target, string method, NetworkConnectionToClient conn, object[] args)
    {
        MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance)
            ?? throw new MissingMethodException(target.GetType().Name, method);
        ParameterInfo[] parameters = m.GetParameters();
        object[] values = new object[parameters.Length];
        int next = 0;
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (type == typeof(NetworkConnectionToClient)) values[i] = conn;
            else if (next < args.Length) values[i] = args[next] == null || type.IsInstanceOfType(args[next])
                ? args[next++] : Convert.ChangeType(args[next++], type, CultureInfo.InvariantCulture);
            else values[i] = parameters[i].DefaultValue;
        }
        m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
    }
}
