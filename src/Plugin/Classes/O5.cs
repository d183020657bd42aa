/*
 * Defines the O5 class on the scientist model and spawn points. Health comes from config, the
 * owning client gets controls while other views get a model, and the server places the player and
 * grants an O5Card. Escape reports onScientistEscape and switches the player to an MTF or Chaos
 * class; OnStop leaves a ragdoll.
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
    public class O5 : PlayerClass
    {

        public override void Init()
        {
            // Reads config key O5_health with 70 as the default argument, cast to uint for
            // InitHealth.
            uint num = (uint)Config.GetInt("O5_health", 70);
            player.InitHealth(num, Color.black);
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

                TransitionManager.ShowClass("#000000", "O5", "基金会核心人员\n和<color=yellow>博士</color>合作\n逃离设施!");

                player.SetSpeed(3.25f, 8.5f);
                player.SetJumpPower(2.5f);
                player.SetFootsteps(ResourcesManager.GetClips("Step1", "Step2", "Step3", "Step4", "Step5", "Step6", "Step7", "Step8"));
                PlayerUtilities.SetVoiceChat("3D", "");
            }
            else
            {
                // Reuses ply_scientist, scaled by 1.45 like the guard model.
                playerModel = Object.Instantiate(ResourcesManager.GetObject("ply_scientist")) as GameObject;
                playerModel.transform.parent = player.transform;
                playerModel.transform.localPosition = new Vector3(0, -1.075f, 0);
                playerModel.transform.localRotation = Quaternion.identity;
                playerModel.transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }
            if (player.isServer)
            {
                // The host and dedicated-server branches differ only in how spawn points are
                // found: GetSpawnPoints for the host, a scientistSpawn tag lookup otherwise.
                if (player.isClient)
                {
                    Transform[] spawns = player.GetSpawnPoints("Zone1", "scientistSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].position;
                    // Spawns 1.25 above the marker's y.
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));

                }
                else
                {
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("scientistSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].transform.position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                }
                // This sits outside both branches, so every server-side spawn gets exactly one
                // O5Card.
                player.GiveItem("O5Card");
                player.SetSpeed(3.25f, 8.5f);
            }
        }

        public override void OnEscape()
        {
            HookManager.Run("onScientistEscape", player);
            // canPickup true gives MTFLieutenant, false gives ChaosInsurgency, after the hook has
            // run.
            if (player.canPickup)
                player.SetClass("MTFLieutenant");
            else
                player.SetClass("ChaosInsurgency");
        }
        public override void OnStop()
        {
            // Only non-owning views have playerModel; the owning client spawns the scientist
            // ragdoll prefab and scales it to 1.45 to match.
            if (playerModel != null)
            {
                PlayerUtilities.SpawnRagdoll(player, playerModel);
                Object.Destroy(playerModel);
            }
            else
            {
                PlayerUtilities.SpawnRagdoll(player, "ply_scientist_ragdoll").transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
            }
        }

        public override string GetHand()
        {
            return "ScientistHand";
        }

        public override bool OnOpenInventory()
        {
            return true;
        }

        public override string GetName()
        {
            return "O5";
        }

        public override string GetTeamID()
        {
            return "MTF";
        }

        public override string GetClassColor()
        {
            // A bare hex value for black, while ShowClass receives "#000000".
            return "000000";
        }
    }
}
