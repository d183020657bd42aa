/*
 * Defines a player role on team 德意志 with health from config, a 1.45-scale model and a rifle
 * loadout. Init splits by network role. The local player gets sound, mobile buttons, the class
 * banner, movement, footsteps and voice. Other views get a parented model with hitboxes. The
 * server teleports the player to a random mtfSpawn point and hands out items. OnStop turns
 * whichever body exists into a ragdoll.
 */
using UnityEngine;
using Akequ.Base;
using Mirror;
using System.Collections.Generic;

namespace Plugin.Classes
{
    public class 党卫军 : PlayerClass
    {
        public override void Init()
        {
            /*
             * 初始化Player
             * 当你使用player.SetClass方法时Init()自动被调用
             */

            uint hp = (uint)Config.GetInt("dwj_health", 160);
            // hp comes from config key dwj_health, with 160 passed as the default.
            player.InitHealth(hp, Color.red);

            // The local player never builds a third-person model, so playerModel stays null for it
            // and OnStop takes the resource ragdoll path.
            if (player.isLocalPlayer)
            {
                // 玩家 提示音
                player.PlayBellSound();

                UIManager.SetMobileButtons(new List<string> { "Move", "Rotate", "Pause", "PlayerList", "Interact", "Jump", "Run", "Inventory", "Voice" });

                // 玩家 职业UI
                TransitionManager.ShowClass("#FF0000", "党卫军", "听从元首希特勒的指挥\n消灭所有不是德意志阵营的人和犹太人");
                // 玩家 速度
                player.SetSpeed(4.875f, 12.75f);

                // On a host, where the player is both local and server, the server branch below
                // makes the final SetSpeed call with 3.25 and 8.5.
                player.SetJumpPower(2.75f);

                // 玩家 脚步声
                player.SetFootsteps(ResourcesManager.GetClips(new string[]
                {
                          "Step1",
                          "Step2",
                          "Step3",
                          "Step4",
                          "Step5",
                          "Step6",
                          "Step7",
                          "Step8"
                }));

                // 玩家 语音聊天
                PlayerUtilities.SetVoiceChat("3D");
            }
            else
            {

                // 玩家模型 
                playerModel = UnityEngine.Object.Instantiate(ResourcesManager.GetObject("ply_classD")) as GameObject;

                // 玩家 父
                playerModel.transform.parent = player.transform;

                // 玩家 本地坐标
                playerModel.transform.localPosition = new Vector3(0, -1.075f, 0);

                // 玩家 本地旋转
                playerModel.transform.localRotation = Quaternion.identity;

                // 玩家 本地大小
                playerModel.transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);

                // Hitboxes are attached to the model instance, so they exist only in views that
                // build it.
                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }

            if (player.isServer)
            {
                // 玩家 传送到指定位置
                if (player.isClient)
                {
                    // A host, being server and client at once, looks up points through the Zone1
                    // API, while a dedicated server searches the scene by tag. Either way
                    // Random.Range excludes its upper bound, so the index stays in 0..Length-1. An
                    // empty result leaves no valid index to read.
                    Transform[] points = player.GetSpawnPoints("Zone1", "mtfSpawn");
                    Vector3 place = points[Random.Range(0, points.Length)].position;
                    // Lifts the player 1.25 units above the chosen marker's position.
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));
                }
                else
                {
                    GameObject[] obj = GameObject.FindGameObjectsWithTag("mtfSpawn");
                    Vector3 place = obj[Random.Range(0, obj.Length)].transform.position;
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));
                }
                // 玩家 Give物品
                player.GiveItem("AK15");
                player.GiveItem("FragGrenade");
                player.GiveItem("MTFOperativeCard");
                // Three separate calls give three ammo items for the AK15.
                player.GiveItem("Ammo.A762x39");
                player.GiveItem("Ammo.A762x39");
                player.GiveItem("Ammo.A762x39");
                // 玩家 走动速度
                player.SetSpeed(3.25f, 8.5f);
            }
        }

        public override void OnStop()
        {
            /*
             * 玩家被移除职业
             * 当你使用player.UnsetClass方法时OnStop()自动被调用
             */

            if (playerModel != null)
            {
                PlayerUtilities.SpawnRagdoll(player, playerModel);
                Object.Destroy(playerModel);
            }
            else
            {
                // Without a model, the ragdoll is spawned by resource name and scaled to 1.45 to
                // match the model that other views built.
                PlayerUtilities.SpawnRagdoll(player, "ply_classD_ragdoll").transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
            }
        }
        public override string GetHand()
        {
            /*
             * 获取手的样式
             */

            return "ClassDHand";
        }
        public override bool OnOpenInventory()
        {
            /*
             * 当玩家打开背包时执行
             * 可用于控制是否可以打开背包
             */
            return true;

        }

        public override string GetName()
        {
            /*
             * 获取职业名称
             */
            return "党卫军";
        }

        public override string GetTeamID()
        {
            /*
             * 获取职业阵营
             */
            return "德意志";
        }

        public override string GetClassColor()
        {
            /*
             * 获取职业颜色
             */
            return "FF0000";
        }
    }
}
