// Stand-in of the game that loads the plug-in: its players, classes, damage, UI builders,
// hooks and services, as the plug-in calls them (global namespace, as in the game).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Akequ.Base;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>The game's own class base: vanilla classes and the proxy of a plug-in class.</summary>
public class BaseClass
{
    public virtual string GetName() => GetType().Name;
    public virtual string GetTeamID() => GetName();
    public virtual string GetHand() => "ClassDHand";
}

public class Spectator : BaseClass { }

public class VanillaClass : BaseClass
{
    readonly string name;
    public VanillaClass(string name) { this.name = name; }
    public override string GetName() => name;
}

public class PlayerClassProxy : BaseClass
{
    public readonly PlayerClass pluginClass;
    public PlayerClassProxy(PlayerClass pluginClass) { this.pluginClass = pluginClass; }
    public override string GetName() => pluginClass.GetName();
    public override string GetTeamID() => pluginClass.GetTeamID();
    public override string GetHand() => pluginClass.GetHand();
}

public class DamageHandler
{
    public float damage;
    public bool instant;
    public string deathReason = "";
    public Player killer;
}

public class Player : MonoBehaviour
{
    public short playerId;
    public long accountUID;
    public string accountName;
    public string globalTag = "";
    public bool isAdmin, isLocalPlayer, isClient, isServer = true, canPickup = true;
    public BaseClass playerClass;
    public float health, walkSpeed, runSpeed, jumpPower;
    public int handAnim;
    public AudioClip[] footsteps;
    public readonly List<object> items = new List<object>();
    internal NetworkConnectionToClient connection;

    public override string ToString() => accountName;
    public string ItemName(object item) => item is Item i ? i.GetName() : (string)item;

    public void InitHealth(uint hp, Color color) => health = hp;
    public void SetSpeed(float walk, float run) { walkSpeed = walk; runSpeed = run; }
    public void SetJumpPower(float power) => jumpPower = power;
    public void SetFootsteps(AudioClip[] clips) => footsteps = clips;
    public void SetHandAnim(int anim) => handAnim = anim;
    public void PlayBellSound() => Console.WriteLine($"{accountName}: bell sound");
    public void Teleport(Vector3 position) => transform.position = position;
    public Transform GetBoneTransform(string bone) => transform;

    public Transform[] GetSpawnPoints(string zone, string tag) =>
        GameObject.Find(zone).transform.children.Where(t => t.gameObject.tag == tag).ToArray();

    public void SetClass(string name)
    {
        (playerClass as PlayerClassProxy)?.pluginClass.OnStop();
        items.Clear();
        Type type = Game.FindPluginType<PlayerClass>(name);
        Console.WriteLine($"{accountName} becomes {name}");
        if (type == null)
        {
            playerClass = name == "Spectator" ? new Spectator() : new VanillaClass(name);
            health = name == "Spectator" ? 0 : 100;
            return;
        }
        PlayerClass pluginClass = (PlayerClass)Activator.CreateInstance(type);
        pluginClass.player = this;
        playerClass = new PlayerClassProxy(pluginClass);
        pluginClass.Init();
    }

    public void GiveItem(string name)
    {
        Type type = Game.FindPluginType<Item>(name);
        if (type == null)
        {
            items.Add(name);
            return;
        }
        Item item = (Item)Activator.CreateInstance(type);
        item.player = this;
        items.Add(item);
        item.Init();
    }

    public void ChangeHealth(DamageHandler handler)
    {
        if (playerClass is Spectator) return;
        if (playerClass is PlayerClassProxy proxy)
        {
            proxy.pluginClass.OnTakeDamage(handler);
            if (!proxy.pluginClass.CanTakeDamage()) return;
        }
        health = handler.instant ? 0 : Math.Max(0, health - handler.damage);
        if (health > 0) return;
        Console.WriteLine($"{accountName} died: {handler.deathReason}");
        SetClass("Spectator");
    }
}

public static class PlayerUtilities
{
    public static string voiceChat;

    public static Player GetLocalPlayer() => Object.FindObjectsOfType<Player>().FirstOrDefault(p => p.isLocalPlayer);
    public static Player GetServerPlayer(NetworkConnectionToClient conn) => Object.FindObjectsOfType<Player>().FirstOrDefault(p => p.connection == conn);
    public static Player GetPlayer(short id) => Object.FindObjectsOfType<Player>().FirstOrDefault(p => p.playerId == id);
    public static void SetVoiceChat(string mode, string channel = "") => voiceChat = mode + channel;
    public static void SpawnHitboxes(Player player, GameObject model) { }

    public static GameObject SpawnRagdoll(Player player, GameObject model)
    {
        Console.WriteLine($"{player.accountName}: ragdoll from the model");
        return (GameObject)Object.Instantiate(model);
    }

    public static GameObject SpawnRagdoll(Player player, string name)
    {
        Console.WriteLine($"{player.accountName}: ragdoll {name}");
        return ResourcesManager.SpawnObject(name);
    }
}

public static class UIManager
{
    public static List<string> mobileButtons;

    public static GameObject SpawnImage()
    {
        GameObject image = new GameObject("Image");
        image.AddComponent<Image>();
        return image;
    }

    public static GameObject SpawnText()
    {
        GameObject text = new GameObject("Text");
        text.AddComponent<Text>();
        return text;
    }

    public static GameObject SpawnButton()
    {
        GameObject button = SpawnImage();
        button.name = "Button";
        button.AddComponent<Button>();
        SpawnText().transform.parent = button.transform;
        return button;
    }

    public static GameObject SpawnInputField()
    {
        GameObject field = SpawnImage();
        field.name = "InputField";
        field.AddComponent<InputField>();
        foreach (string child in new[] { "Placeholder", "Text (Legacy)" })
        {
            GameObject text = SpawnText();
            text.name = child;
            text.transform.parent = field.transform;
        }
        return field;
    }

    public static GameObject SpawnSlider()
    {
        GameObject slider = new GameObject("Slider");
        slider.AddComponent<Slider>();
        return slider;
    }

    public static void BindAction(Button.ButtonClickedEvent clickEvent, Action action) => clickEvent.listeners.Add(action);
    public static void SetMobileButtons(List<string> buttons) => mobileButtons = buttons;
}

public static class TransitionManager
{
    public static void ShowClass(string color, string name, string description) => Console.WriteLine($"ShowClass: {name}");
}

public class HookManager : MonoBehaviour
{
    internal static HookManager instance;
    private Dictionary<string, List<Action<object[]>>> hooks = new Dictionary<string, List<Action<object[]>>>();
    private Dictionary<string, List<Action<object[]>>> afterHooks = new Dictionary<string, List<Action<object[]>>>();

    static void AddTo(Dictionary<string, List<Action<object[]>>> table, string name, Action<object[]> action)
    {
        if (!table.TryGetValue(name, out List<Action<object[]>> list)) table[name] = list = new List<Action<object[]>>();
        list.Add(action);
    }

    public static void Add(string name, Action<object[]> action) => AddTo(instance.hooks, name, action);
    public static void Add(string name, Action<object> action) => AddTo(instance.hooks, name, args => action(args));
    internal static void AddAfter(string name, Action<object[]> action) => AddTo(instance.afterHooks, name, action);

    public static void Run(string name, params object[] args)
    {
        Console.WriteLine($"Hook {name}({string.Join(", ", args)})");
        foreach (var table in new[] { instance.hooks, instance.afterHooks })
            if (table.TryGetValue(name, out List<Action<object[]>> list))
                foreach (Action<object[]> action in list.ToArray()) action(args);
    }
}

public static class CustomLogger
{
    public static string folder = "logs";

    public static void LogInFile(string fileName, string tag, string message)
    {
        Directory.CreateDirectory(folder);
        File.AppendAllText(Path.Combine(folder, fileName), $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] [{tag}] {message}\n");
    }
}

public static class Config
{
    static Dictionary<string, string> values = new Dictionary<string, string>();

    public static void Load(string file)
    {
        values = file == null ? new Dictionary<string, string>() : File.ReadAllLines(file)
            .Select(line => line.Split('=', 2)).Where(kv => kv.Length == 2)
            .ToDictionary(kv => kv[0].Trim(), kv => kv[1].Trim());
    }

    public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
    public static bool GetBool(string key, bool defaultValue) => values.TryGetValue(key, out string v) ? bool.Parse(v) : defaultValue;
}

public static class ResourcesManager
{
    public static AudioClip[] GetClips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    public static Object GetObject(string name)
    {
        if (name.EndsWith("Hand") || name.StartsWith("mat_")) return new Material { name = name };
        GameObject prefab = new GameObject(name, false);
        prefab.AddComponent<MeshRenderer>();
        GameObject skin = new GameObject("Skin", false);
        skin.AddComponent<SkinnedMeshRenderer>();
        skin.transform.parent = prefab.transform;
        return prefab;
    }

    public static GameObject SpawnObject(string name) => (GameObject)Object.Instantiate(GetObject(name));
}

public static class ScriptHelper
{
    internal static string platform = "Windows";
    static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    public static string GetActivePlatform() => platform;

    static byte[] Download(string url)
    {
        try
        {
            byte[] data = http.GetByteArrayAsync(url).Result;
            Console.WriteLine($"Downloaded {url} ({data.Length} bytes)");
            return data;
        }
        catch (Exception e)
        {
            Console.WriteLine($"Download failed: {url}: {e.GetBaseException().Message}");
            return null;
        }
    }

    public static void DownloadText(string url, Action<string> callback)
    {
        byte[] data = Download(url);
        if (data != null) callback(System.Text.Encoding.UTF8.GetString(data));
    }

    public static void DownloadClip(string url, AudioType type, Action<AudioClip> callback)
    {
        byte[] data = Download(url);
        if (data != null) callback(new AudioClip { name = Path.GetFileName(new Uri(url).AbsolutePath), data = data });
    }
}

public static class InputController
{
    public static readonly HashSet<string> mouseLocks = new HashSet<string>(), keyLocks = new HashSet<string>();
    public static void AddMouseLock(string key) => mouseLocks.Add(key);
    public static void RemoveMouseLock(string key) => mouseLocks.Remove(key);
    public static void AddKeyLock(string key) => keyLocks.Add(key);
    public static void RemoveKeyLock(string key) => keyLocks.Remove(key);
}

public class ACES : MonoBehaviour
{
    public static ACES singleton;
    public void ServerOnlyAddGlitchyPhrase(string phrase, float glitchChance, float jamChance) =>
        Console.WriteLine($"ACES: {phrase} ({glitchChance}, {jamChance})");
}

public class Door : MonoBehaviour
{
    public bool state;

    public void ForceState(bool value)
    {
        state = value;
        Console.WriteLine($"{gameObject.name}: {(value ? "open" : "closed")}");
    }
}
