/*
 * Defines a staff-only role on team 教程角色 whose CanTakeDamage returns false and IgnoreSCP returns
 * true, despite a health of 1. Init follows the shared split. Remote views get a purple-tinted
 * guard model at 0.75 scale, and the server teleports the player to a guardSpawn point without
 * giving items. CheckpointPass returns true, and OnTakeDamage forwards each damage event to the
 * onKill hook.
 */
using UnityEngine;
using Akequ.Base;
using Mirror;
using System.Collections.Generic;

namespace Plugin.Classes
{
    public class 教程角色保安版 : PlayerClass
    {
        public override void Init()
        {
            /*
             * 初始化Player
             * 当你使用player.SetClass方法时Init()自动被调用
             */

            player.InitHealth(1u, new Color(1, 0, 1, 1));


            // The local player gets the magenta class banner labelled 管理专用 and builds no model of
            // its own.
            if (player.isLocalPlayer)
            {
                // 玩家 提示音
                player.PlayBellSound();

                UIManager.SetMobileButtons(new List<string> { "Move", "Rotate", "Pause", "PlayerList", "Interact", "Jump", "Run", "Inventory", "Voice" });

                // 玩家 职业UI
                TransitionManager.ShowClass("#FF00FF", "教程角色", "管理专用");
                // 玩家 速度
                player.SetSpeed(4.875f, 12.75f);

                // Jump power is 3.75 here, against 2.75 in the other roles.
                player.SetJumpPower(3.75f);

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
                // A separate Standard-shader material is built with the same purple, while the
                // renderer tint below sets its own color value.
                Material yellowMaterial = new Material(Shader.Find("Standard"));
                yellowMaterial.color = new Color(0.5f, 0, 0.5f);
                // 玩家模型 
                playerModel = UnityEngine.Object.Instantiate(ResourcesManager.GetObject("ply_guard")) as GameObject;

                // Only the first Renderer found under the model is tinted, set to half-intensity
                // purple (0.5, 0, 0.5).
                playerModel.GetComponentInChildren<Renderer>().material.color = new Color(0.5f, 0f, 0.5f);
                // 玩家 父
                playerModel.transform.parent = player.transform;

                // 玩家 本地坐标
                playerModel.transform.localPosition = new Vector3(0, -1.075f, 0);

                // 玩家 本地旋转
                playerModel.transform.localRotation = Quaternion.identity;

                // 玩家 本地大小
                playerModel.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }

            if (player.isServer)
            {
                // 玩家 传送到指定位置
                if (player.isClient)
                {
                    // Both server branches search by the guardSpawn tag, so host and dedicated
                    // server use the same lookup here, unlike the zone API used by the other
                    // roles.
                    GameObject[] obj = GameObject.FindGameObjectsWithTag("guardSpawn");
                    Vector3 place = obj[Random.Range(0, obj.Length)].transform.position;
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));
                }
                else
                {
                    GameObject[] obj = GameObject.FindGameObjectsWithTag("guardSpawn");
                    Vector3 place = obj[Random.Range(0, obj.Length)].transform.position;
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));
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
                // Scaled to 0.75 to match the smaller guard model built for remote views.
                PlayerUtilities.SpawnRagdoll(player, "ply_guard_ragdoll").transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            }
        }
        public override string GetHand()
        {
            /*
             * 获取手的样式
             */

            return "GuardHand";
        }
        public override bool OnOpenInventory()
        {
            /*
             * 当玩家打开背包时执行
             * 可用于控制是否可以打开背包
             */
            return true;

        }

        public override void OnTakeDamage(DamageHandler handler)
        {
            // Passes the attacker and amount from the handler to hooks registered under onKill.
            // Nothing here changes the damage itself.
            HookManager.Run("onKill", handler.killer, handler.damage);
        }

        public override bool IgnoreSCP()
        {
            /*
            * 当玩家是否会忽略来自SCP的攻击
            */
            return true;
        }
        /// <summary>
        /// Returns true with no check of held cards or other state.
        /// </summary>
        public override bool CheckpointPass()
        {
            return true;
        }
        public override string GetName()
        {
            /*
             * 获取职业名称
             */
            return "教程角色";
        }

        public override string GetTeamID()
        {
            /*
             * 获取职业阵营
             */
            return "教程角色";
        }

        public override bool CanTakeDamage()
        {
            return false;
        }

        public override string GetClassColor()
        {
            /*
             * 获取职业颜色
             */
            return "FF00FF";
        }
    }
}
