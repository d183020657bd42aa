/*
 * Defines SCP-181 as a Class-D team class with configurable health, the Class-D model and spawn
 * points, and a JanitorCard granted on the server. Escape reports onClassDEscape and sends the
 * player to Chaos or MTF, with canPickup choosing the opposite way from the guard and O5 classes.
 * Lethal hits run onKill, and CheckpointPass returns true.
 */
using System.Collections.Generic;

using CustomEscape;

using ClassifiedCore.API;

using Akequ.Base;

using UnityEngine;
using Mirror;
using ProGif;
using UnityEngine.Networking;
using MapGenerator;

namespace Plugin.Classes
{
    public class SCP181 : PlayerClass
    {
        public override void Init()
        {
            // Reads config key SCP181_health with 120 as the default argument, cast to uint.
            uint num = (uint)Config.GetInt("SCP181_health", 120);
            player.InitHealth(num, new Color(1, 0, 0, 1));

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
                // The color is passed with '#', while GetClassColor returns the same hex bare.
                TransitionManager.ShowClass("#FF8E00", "SCP-181", "与<color=green>混沌分裂者</color>合作,逃离设施\n尽量避开其他阵营.\n血量加成20%,可以绕过检查点");

                player.SetSpeed(3.25f, 8.5f);
                player.SetJumpPower(2.5f);
                player.SetFootsteps(ResourcesManager.GetClips("Step1", "Step2", "Step3", "Step4", "Step5", "Step6", "Step7", "Step8"));
                PlayerUtilities.SetVoiceChat("3D", "");
            }
            else
            {
                playerModel = Object.Instantiate(ResourcesManager.GetObject("ply_classD")) as GameObject;
                playerModel.transform.parent = player.transform;
                playerModel.transform.localPosition = new Vector3(0, -1.075f, 0);
                playerModel.transform.localRotation = Quaternion.identity;
                // Scaled by 1.6 like SCP-035; the fallback ragdoll in OnStop uses the same 1.6.
                playerModel.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }
            if (player.isServer)
            {
                // The host finds classDSpawn points through GetSpawnPoints in Zone1; a server
                // without a client uses the tag lookup. Both branches grant one JanitorCard.
                if (player.isClient)
                {
                    Transform[] spawns = player.GetSpawnPoints("Zone1", "classDSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                    player.GiveItem("JanitorCard");

                }
                else
                {
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("classDSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].transform.position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                    player.GiveItem("JanitorCard");

                }
                // Repeated on the server because the earlier SetSpeed call runs only for the
                // owning client.
                player.SetSpeed(3.25f, 8.5f);
            }
        }

        public override void Update()
        {
        }

        public override void OnEscape()
        {
            HookManager.Run("onClassDEscape", player);
            // canPickup true gives ChaosInsurgency, false gives MTFCadet; the hook runs first.
            if (player.canPickup)
                player.SetClass("ChaosInsurgency");
            else
                player.SetClass("MTFCadet");
        }

        public override void OnStop()
        {
            // Non-owning views ragdoll their model and destroy it; the owning client spawns the
            // Class-D ragdoll prefab at scale 1.6.
            if (playerModel != null)
            {
                PlayerUtilities.SpawnRagdoll(player, playerModel);
                Object.Destroy(playerModel);
            }
            else
            {
                PlayerUtilities.SpawnRagdoll(player, "ply_classD_ragdoll").transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            }
        }

        public override string GetHand()
        {
            return "ClassDHand";
        }

        public override bool OnOpenInventory()
        {
            return true;
        }

        public override bool IgnoreSCP()
        {
            // Returns false, unlike SCP-035, which returns true.
            return false;
        }

        public override void OnTakeDamage(DamageHandler handler)
        {
            // A hit is lethal when it is instant or when damage reaches the remaining health:
            // health 120 and damage 120 give 0, so onKill runs with handler.killer.
            if (handler.instant || player.health - handler.damage <= 0)
            {
                HookManager.Run("onKill", handler.killer);
            }
        }

        public override bool CheckpointPass()
        {
            return true;
        }


        public override string GetName()
        {
            return "SCP-181";
        }

        public override string GetTeamID()
        {
            // The team is ClassD despite the SCP name, matching the escape hook used above.
            return "ClassD";
        }

        public override string GetClassColor()
        {
            return "FF8E00";
        }
    }
}
