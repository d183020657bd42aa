/*
 * Defines SCP-3035, an SCP-team class that starts as a Class-D at Class-D spawn points with no
 * items and becomes a randomly chosen SCP class on escape. Health is fixed at 200 rather than read
 * from config. OnStop also removes the weizhuangPanel and weizhuangButton objects before leaving a
 * ragdoll.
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
    public class SCP3035 : PlayerClass
    {
        public override void Init()
        {
            player.InitHealth(200, new Color(1, 0, 0, 1));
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

                TransitionManager.ShowClass("#FF0000", "SCP-3035", "你是SCP-3035 跑出去随机变一个SCP");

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
                // Scaled by 1.45, not the 1.6 that SCP-035 and SCP-181 use on the same Class-D
                // model; the fallback ragdoll matches 1.45.
                playerModel.transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }
            if (player.isServer)
            {
                // The host uses GetSpawnPoints for Zone1 classDSpawn, and a server without a
                // client uses the tag lookup; neither branch grants items.
                if (player.isClient)
                {
                    Transform[] spawns = player.GetSpawnPoints("Zone1", "classDSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));

                }
                else
                {
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("classDSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].transform.position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                }
                // Set again on the server because the first call runs only for the owning client.
                player.SetSpeed(3.25f, 8.5f);
            }
        }

        public override void OnStop()
        {
            // GameObject.Find returns one active object per name, so only the first match of each
            // is destroyed; both are looked up by name across the whole scene, not under this
            // player.
            GameObject.Destroy(GameObject.Find("weizhuangPanel"));
            GameObject.Destroy(GameObject.Find("weizhuangButton"));
            if (playerModel != null)
            {
                PlayerUtilities.SpawnRagdoll(player, playerModel);
                Object.Destroy(playerModel);
            }
            else
            {
                PlayerUtilities.SpawnRagdoll(player, "ply_classD_ragdoll").transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
            }
        }

        public override void OnEscape()
        {
            // Seven class suffixes; each is prefixed with "SCP" before SetClass, so "049" becomes
            // "SCP049".
            List<string> scps = new List<string>
                {
                    "173",
                     "096",
                    "049",
                    "106",
                    "939",
                    "999",
                    "035"
                };
            // Unity's integer Random.Range excludes the max, giving an index from 0 to 6; index 6
            // picks "035" and class SCP035. Unlike the other escape handlers, no hook runs here.
            player.SetClass("SCP" + scps[UnityEngine.Random.Range(0, scps.Count)]);
        }

        public override string GetHand()
        {
            // A Class-D hand, matching the model, though the team is SCP.
            return "ClassDHand";
        }

        public override bool OnOpenInventory()
        {
            return true;
        }

        public override string GetName()
        {
            return "SCP-3035";
        }

        public override string GetTeamID()
        {
            return "SCP";
        }

        public override string GetClassColor()
        {
            return "FF0000";
        }
    }
}
