/*
 * Defines a role on team MTF with health from config, a gray-tinted 1.45-scale model and a
 * submachine-gun loadout. Init follows the same split as the other roles. The local player gets
 * sound, buttons, banner, movement, footsteps and voice. Other views get a parented model with
 * hitboxes. On the server, the player is teleported to a random mtfSpawn point and given nine
 * items. OnStop ragdolls the model when one exists, or spawns a scaled resource ragdoll otherwise.
 */
using UnityEngine;
using Akequ.Base;
using Mirror;
using System.Collections.Generic;

namespace Plugin.Classes
{
    public class 科比 : PlayerClass
    {
        public override void Init()
        {
            /*
             * 初始化Player
             * 当你使用player.SetClass方法时Init()自动被调用
             */

            uint hp = (uint)Config.GetInt("kebi_health", 160);
            // Health is read from config key kebi_health with 160 passed as the default, and the
            // bar colour is plain red.
            player.InitHealth(hp, new Color(1, 0, 0, 1));

            // playerModel is assigned only outside this branch, so the local player's OnStop goes
            // through the resource ragdoll.
            if (player.isLocalPlayer)
            {
                // 玩家 提示音
                player.PlayBellSound();

                UIManager.SetMobileButtons(new List<string> { "Move", "Rotate", "Pause", "PlayerList", "Interact", "Jump", "Run", "Inventory", "Voice" });

                // 玩家 职业UI
                TransitionManager.ShowClass("#FF8E00", "科比", "你已成为<color=#FF8E00>科比</color>\n" +
                    "帮助九尾狐收容SCP\n" +
                    "必要时肘击<color=red>SCP</color>!");
                // 玩家 速度
                player.SetSpeed(4.875f, 12.75f);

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
                // Only the first Renderer under the model is tinted gray.
                playerModel.GetComponentInChildren<Renderer>().material.color = Color.gray;
                // 玩家 父
                playerModel.transform.parent = player.transform;

                // 玩家 本地坐标
                playerModel.transform.localPosition = new Vector3(0, -1.075f, 0);

                // 玩家 本地旋转
                playerModel.transform.localRotation = Quaternion.identity;

                // 玩家 本地大小
                playerModel.transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);

                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }

            if (player.isServer)
            {
                // 玩家 传送到指定位置
                if (player.isClient)
                {
                    // On a host the spawn point comes from the Zone1 lookup. The dedicated-server
                    // branch below finds mtfSpawn by tag, and both hand out the identical item
                    // list.
                    Transform[] points = player.GetSpawnPoints("Zone1", "mtfSpawn");
                    Vector3 place = points[Random.Range(0, points.Length)].position;
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));
                    player.GiveItem("UMP45");
                    player.GiveItem("Cuffer");
                    player.GiveItem("FragGrenade");
                    player.GiveItem("FlashGrenade");
                    player.GiveItem("Radio");
                    player.GiveItem("MTFOperativeCard");
                    // Three separate Ammo.A45 calls give three ammo items for the UMP45.
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                }
                else
                {
                    // Random.Range with an int upper bound never returns Length. With one tagged
                    // object the index is always 0, and with none there is no element to read.
                    GameObject[] obj = GameObject.FindGameObjectsWithTag("mtfSpawn");
                    Vector3 place = obj[Random.Range(0, obj.Length)].transform.position;
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));
                    player.GiveItem("UMP45");
                    player.GiveItem("Cuffer");
                    player.GiveItem("FragGrenade");
                    player.GiveItem("FlashGrenade");
                    player.GiveItem("Radio");
                    player.GiveItem("MTFOperativeCard");
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                    player.GiveItem("Ammo.A45");
                }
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
                // Scaled to 1.45 so the ragdoll matches the model size used in remote views.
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
            return "科比";
        }

        /// <summary>
        /// This MTF team ID differs from the 德意志 roles, and the 希特勒 summon only converts players
        /// whose ID is Spectator.
        /// </summary>
        public override string GetTeamID()
        {
            /*
             * 获取职业阵营
             */
            return "MTF";
        }

        public override string GetClassColor()
        {
            /*
             * 获取职业颜色
             */
            return "FF8E00";
        }
    }
}
