// Stand-in of the game's plug-in base types (Akequ.Base, Akequ.Plugins), of Mirror's connection,
// of ControlFreak2's input and of the namespaces the plug-in imports but does not use.
using System;
using Mirror;
using UnityEngine;

namespace Akequ.Base
{
    /// <summary>What Room, PlayerClass, Item and AdminPanel share: network calls and timers.</summary>
    public abstract class NetworkedObject
    {
        public void SendToServer(string method, params object[] args) => Game.SendToServer(this, method, args);
        public void SendToClient(string method, NetworkConnectionToClient conn, params object[] args) => Game.SendToClient(this, method, conn, args);
        public void SendToEveryone(string method, params object[] args) => Game.SendToEveryone(this, method, args);
        public void Invoke(Action action, float delay) => Game.Schedule(action, delay);
        public static void DestroyObject(UnityEngine.Object obj) => UnityEngine.Object.Destroy(obj);
    }

    public class NetEvent
    {
        public bool isServer;
        public bool isClient;
    }

    public abstract class Room : NetworkedObject
    {
        public NetEvent netEvent;
        public virtual void Init() { }
        public virtual void Update() { }
    }

    public abstract class PlayerClass : NetworkedObject
    {
        public Player player;
        public GameObject playerModel;
        public virtual void Init() { }
        public virtual void Update() { }
        public virtual void OnStop() { }
        public virtual void OnEscape() { }
        public virtual void OnTakeDamage(DamageHandler handler) { }
        public virtual bool CanTakeDamage() => true;
        public virtual bool IgnoreSCP() => false;
        public virtual bool CheckpointPass() => false;
        public virtual bool OnOpenInventory() => true;
        public virtual string GetHand() => "ClassDHand";
        public virtual string GetName() => GetType().Name;
        public virtual string GetTeamID() => GetName();
        public virtual string GetClassColor() => "FFFFFF";
    }

    public abstract class Item : NetworkedObject
    {
        public Player player;
        public GameObject itemPickup;
        public virtual void Init() { }
        public virtual void OnDrop() { }
        public virtual void OnPickup() { }
        public virtual void OnUse() { }
        public virtual void OnHolster() { }
        public virtual string GetName() => GetType().Name;
        public virtual string GetImage() => "";
    }

    /// <summary>The admin panel page's host: a panel under PlayerCanvas that builds its parts.</summary>
    public class AdminPanelWindow
    {
        public bool isClient;
        internal GameObject panel;

        public GameObject CreateGridLayout()
        {
            GameObject view = new GameObject("Viewport");
            view.transform.parent = panel.transform;
            GameObject grid = new GameObject("GridLayout");
            grid.transform.parent = view.transform;
            GameObject template = UIManager.SpawnButton();
            template.transform.parent = grid.transform;
            template.SetActive(false);
            return grid;
        }

        public GameObject CreateButtonWithHeader(string header, string label)
        {
            GameObject headerText = UIManager.SpawnText();
            headerText.GetComponent<UnityEngine.UI.Text>().text = header;
            headerText.transform.parent = panel.transform;
            GameObject button = UIManager.SpawnButton();
            button.GetComponentInChildren<UnityEngine.UI.Text>().text = label;
            button.transform.parent = panel.transform;
            return button;
        }
    }

    public abstract class AdminPanel : NetworkedObject
    {
        public AdminPanelWindow adminPanel;
        public virtual void Init() { }
        public virtual void OnOpen() { }
        public virtual string GetName() => GetType().Name;
    }

    public enum CommandSenderType { Client }

    /// <summary>Data only: the stand-in does not enforce it.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public CommandSenderType senderType;
        public bool isCheat, requiresDataBlock, overrideBasePlayerRole, ignoreOutsideRange, requiresInsideFacility;
        public bool requiredRoomTypesInherits, requiredBlastDoorTargetInherits, serverOnly;
        public float rateLimitTime, delayTime;
        public int rateLimitCount;
        public uint requiredRoomTypes;
        public string requiredBlastDoorTarget, requiredVanillaPermissions, requiredCustomPermissions;
    }
}

namespace Akequ.Plugins
{
    public abstract class PluginInfo
    {
        public abstract string Name { get; }
        public abstract string Version { get; }
        public abstract string Id { get; }
        public virtual string[] MustSpawnClasses => new string[0];
        public virtual ushort BundleVersion => 0;
    }
}

namespace Mirror
{
    public class NetworkConnectionToClient
    {
        /// <summary>
        /// Only the id is kept here; Mirror's NetworkConnectionToClient also holds the client's
        /// address and can send messages and disconnect.
        /// </summary>
        public int connectionId;
        public NetworkConnectionToClient(int connectionId) { this.connectionId = connectionId; }
    }
}

namespace Mirror.RemoteCalls { internal class Placeholder { } }

namespace ControlFreak2
{
    public static class CF2Input
    {
        /// <summary>
        /// At most one key counts as down per frame here, the one Game.Key queued; ControlFreak2,
        /// like Unity's Input, can report several keys going down in the same frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Game.keyDown == key;
    }
}

namespace Akequ.UI { internal class Placeholder { } }
namespace CustomEscape { internal class Placeholder { } }
namespace FMOD { internal class Placeholder { } }
namespace FMOD.Studio { internal class Placeholder { } }
namespace ProGif { internal class Placeholder { } }
namespace MapGenerator { internal class Placeholder { } }
