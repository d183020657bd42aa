/*
 * Defines the facility guard class through PlayerClass overrides. Init sets health, then either
 * local controls or a visible model, and on the server picks a spawn and grants gear. OnTakeDamage
 * reports lethal hits to the onKill hook. OnEscape turns the guard into an MTF or Chaos class and
 * broadcasts a notice through SpawnText_NoColor, and OnStop leaves a ragdoll.
 */
using System.Collections.Generic;

using CustomEscape;

using ClassifiedCore.API;

using Akequ.Base;

using UnityEngine;
using UnityEngine.UI;
using Mirror;
using FMOD;
using FMOD.Studio;

namespace Plugin.Classes
{
    public class Guard : PlayerClass
    {
        /// <summary>
        /// Draws red, top-centered text under the PlayerCanvas object, which must exist, and
        /// destroys it after ShowTime (default 5). OnEscape calls this method by its name string
        /// through SendToEveryone, so renaming it breaks that call.
        /// </summary>
        public void SpawnText_NoColor(string text, float ShowTime = 5f)
        {
            //实例化一个新的UI元素
            GameObject TextObj = new GameObject();

            //将黑场容器这个父类设置为UI元素父类 以显示UI
            GameObject canvas = GameObject.Find("PlayerCanvas");
            TextObj.transform.SetParent(canvas.transform);

            //创建一个文本类，并且绑定到实例化的UI上面
            Text GText = TextObj.AddComponent<Text>();

            //设置高度和宽度
            TextObj.GetComponent<RectTransform>().sizeDelta = new Vector2(320f, 320f);

            //将传入的参数设置成text的值以输出文本
            GText.text = text;

            //设置文本类型
            GText.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");

            //设置文本偏移量
            GText.transform.localPosition = Vector3.zero;

            //设置文本位置
            TextObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);

            //设置文本颜色
            GText.color = Color.red;
            //设置字体大小
            GText.fontSize = 35;

            GText.alignment = TextAnchor.UpperCenter;

            //设置到定时销毁
            Invoke(new System.Action(() => { Object.Destroy(TextObj); }), ShowTime);
        }

        public override void Init()
        {
            player.InitHealth(125, Color.gray);
            // Only the owning client sets up controls, HUD and voice; other views build a visible
            // model instead.
            if (player.isLocalPlayer)
            {
                player.PlayBellSound();

                UIManager.SetMobileButtons(new List<string>
                {
                    "Move",
                    "Rotate",
                    "Pause",
                    "PlayerList",
                    "Interact",
                    "Jump",
                    "Run",
                    "Inventory",
                    "Voice",
                });

                TransitionManager.ShowClass("#888888", "设施保安", "帮助<color=blue>MTF</color>和<color=yellow>科学家</color>\n可以下班");

                player.SetSpeed(3.25f, 8.5f);
                player.SetJumpPower(2.5f);
                player.SetFootsteps(ResourcesManager.GetClips("Step1", "Step2", "Step3", "Step4", "Step5", "Step6", "Step7", "Step8"));
                PlayerUtilities.SetVoiceChat("3D", "");
            }
            else
            {
                // The model is parented to the player, lowered by 1.075 and scaled by 1.45; OnStop
                // turns it into the ragdoll.
                playerModel = Object.Instantiate(ResourcesManager.GetObject("ply_guard")) as GameObject;
                playerModel.transform.parent = player.transform;
                playerModel.transform.localPosition = new Vector3(0, -1.075f, 0);
                playerModel.transform.localRotation = Quaternion.identity;
                playerModel.transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }
            if (player.isServer)
            {
                // A host is both server and client and reads spawns through GetSpawnPoints for
                // Zone1; a server without a client looks them up by the guardSpawn tag. Both
                // branches give the same kit.
                if (player.isClient)
                {
                    Transform[] spawns = player.GetSpawnPoints("Zone1", "guardSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].position;
                    // Raises the spawn point by 1.25 on y, so (10, 0, 4) becomes (10, 1.25, 4).
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                    player.GiveItem("UMP45");
                    player.GiveItem("Cuffer");
                    player.GiveItem("GuardCard");
                    player.GiveItem("FirstAid");
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                }
                else
                {
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("guardSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].transform.position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                    player.GiveItem("UMP45");
                    player.GiveItem("Cuffer");
                    player.GiveItem("GuardCard");
                    player.GiveItem("FirstAid");
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                }
                // Speed is set again on the server, because the earlier call runs only for the
                // owning client.
                player.SetSpeed(3.25f, 8.5f);
            }
        }
        public override void OnTakeDamage(DamageHandler handler)
        {
            // Fires only for a lethal hit: an instant one, or damage at least equal to the
            // remaining health, so health 20 and damage 20 give 0 and count.
            if (handler.instant || player.health - handler.damage <= 0)
            {
                HookManager.Run("onKill", handler.killer);
            }
        }

        public override void OnEscape()
        {
            // The hook runs before the class change; canPickup true gives MTFLieutenant, false
            // gives ChaosInsurgency.
            HookManager.Run("onScientistEscape", player);
            if (player.canPickup)
                player.SetClass("MTFLieutenant");
            else
                player.SetClass("ChaosInsurgency");

            SendToEveryone("SpawnText_NoColor","保安" + player.accountName + "已下班!", 10f);

        }

        public override void OnStop()
        {
            if (playerModel != null)
            {
                // Non-owning views have a model and turn it into the ragdoll; the owning client
                // has none and spawns the ply_guard_ragdoll prefab at the model's 1.45 scale.
                PlayerUtilities.SpawnRagdoll(player, playerModel);
                Object.Destroy(playerModel);
            }
            else
            {
                PlayerUtilities.SpawnRagdoll(player, "ply_guard_ragdoll").transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
            }
        }

        public override string GetHand()
        {
            return "GuardHand";
        }

        public override bool OnOpenInventory()
        {
            return true;
        }

        public override string GetName()
        {
            return "设施保安";
        }

        public override string GetTeamID()
        {
            return "MTF";
        }

        /// <summary>
        /// A bare hex value without '#', unlike the "#888888" passed to ShowClass.
        /// </summary>
        public override string GetClassColor()
        {
            return "888888";
        }
    }
}
