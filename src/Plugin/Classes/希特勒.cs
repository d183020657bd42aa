/*
 * Defines a leader role on team 德意志 that can turn every spectator into the 党卫军 role, with a
 * 180-second cooldown. The local player's Init adds a button named dwjzh whose click sends
 * SpawnGermanyPolice to the server. That method checks canSpawn, clears it and reassigns
 * spectators. Update counts CD down while canSpawn is false and restores it and the button label
 * at zero. Otherwise Init mirrors the other roles: a 1.7-scale model for remote views, and a
 * teleport plus O5Card and SCP500 on the server.
 */
using UnityEngine;
using Akequ.Base;
using Mirror;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Plugin.Classes
{
    public class 希特勒 : PlayerClass
    {
        /// <summary>
        /// Gate shared by SpawnGermanyPolice and Update. False means the cooldown is running.
        /// </summary>
        bool canSpawn = true;
        /// <summary>
        /// Cooldown seconds left. It only decreases while canSpawn is false and is reset to 180
        /// once it reaches zero or below.
        /// </summary>
        private float CD = 180f;
        /// <summary>
        /// Label of the summon button. It stays null on any instance that never built the button,
        /// which Update checks before writing.
        /// </summary>
        private Text text;
        public override void Init()
        {
            /*
             * 初始化Player
             * 当你使用player.SetClass方法时Init()自动被调用
             */

            uint hp = (uint)Config.GetInt("xtl_health", 200);
            player.InitHealth(hp, Color.red);


            // 玩家 客户端
            if (player.isLocalPlayer)
            {

                // 玩家 提示音
                player.PlayBellSound();

                UIManager.SetMobileButtons(new List<string> { "Move", "Rotate", "Pause", "PlayerList", "Interact", "Jump", "Run", "Inventory", "Voice" });

                // 玩家 职业UI
                TransitionManager.ShowClass("#FF0000", "希特勒", "你已成为<color=#FF0000>希特勒</color>\n" +
                    "德意志阵营\n" +
                    "点击按钮可以召唤党卫军");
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


                GameObject button = UIManager.SpawnButton();
                Transform canvas = GameObject.Find("PlayerCanvas").transform;
                button.transform.parent = canvas;
                // OnStop destroys the button by looking up this name, so both strings must match.
                button.name = "dwjzh";
                text = button.GetComponentInChildren<Text>();
                text.text = "召唤党卫军";

                RectTransform rect = button.GetComponent<RectTransform>();

                rect.sizeDelta = new Vector2(80, 40);

                rect.anchoredPosition = new Vector3(-230, -230, 0);

                // Zeroing localPosition overrides the anchored position set just above, which is
                // why the anchored position is assigned again after the click binding.
                button.transform.localPosition = Vector3.zero;

                button.transform.localScale = Vector3.one;

                UIManager.BindAction(button.GetComponent<Button>().onClick, () =>
                {
                    // The string must match the SpawnGermanyPolice method name. The click does no
                    // cooldown check itself and leaves that to canSpawn.
                    SendToServer("SpawnGermanyPolice");
                });

                rect.anchoredPosition = new Vector3(-230, -230, 0);// 触摸范围偏移 请在这里调节 - -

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
                playerModel.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);

                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }

            // 玩家 服务端
            if (player.isServer)
            {
                // 玩家 传送到指定位置
                if (player.isClient)
                {
                    // Host and dedicated server pick a random classDSpawn point by different
                    // lookups, but both branches give the same two items.
                    Transform[] points = player.GetSpawnPoints("Zone1", "classDSpawn");
                    Vector3 place = points[Random.Range(0, points.Length)].position;
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));

                    player.GiveItem("O5Card");
                    player.GiveItem("SCP500");
                }
                else
                {
                    GameObject[] obj = GameObject.FindGameObjectsWithTag("classDSpawn");
                    Vector3 place = obj[Random.Range(0, obj.Length)].transform.position;
                    player.Teleport(new Vector3(place.x, place.y + 1.25f, place.z));
                    player.GiveItem("O5Card");
                    player.GiveItem("SCP500");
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
            GameObject.Destroy(GameObject.Find("dwjzh"));
            // The summon button is removed by name first, then the body becomes a ragdoll as in
            // the other roles.
            if (playerModel != null)
            {
                PlayerUtilities.SpawnRagdoll(player, playerModel);
                Object.Destroy(playerModel);
            }
            else
            {
                PlayerUtilities.SpawnRagdoll(player, "ply_classD_ragdoll").transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
            }

        }
        public override string GetHand()
        {
            /*
             * 获取手的样式
             */

            return "ClassDHand";
        }

        /// <summary>
        /// Writes to text without a null check, so it needs the button to have been built on this
        /// instance.
        /// </summary>
        public void ChangeState(string message)
        {
            text.text = message;
        }
        /// <summary>
        /// canSpawn is cleared before the loop, so requests arriving during the cooldown do
        /// nothing.
        /// </summary>
        public void SpawnGermanyPolice()
        {
            if (canSpawn)
            {
                Debug.Log("刷新中");
                canSpawn = false;
                // Only players whose current role reports team ID Spectator are switched. SetClass
                // runs the 党卫军 Init for each, which teleports them and gives the loadout.
                foreach (Player p in ClassifiedCore.API.Players.GetAllPlayer())
                {
                    if (p.playerClass.GetTeamID() == "Spectator")
                    {
                        p.SetClass("党卫军");
                    }
                }
            }

        }
        public override void Update()
        {
            if (!canSpawn)
            {
                // Example: after a summon, CD falls from 180 by each frame's delta. On the frame
                // it reaches 0 or below it jumps back to 180, so any overshoot is dropped and the
                // next cooldown is a full 180 seconds.
                CD -= Time.deltaTime;
                if (CD <= 0)
                {
                    CD = 180;
                    if (text != null)
                        text.text = "召唤党卫军";
                    canSpawn = true;
                }
            }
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
            return "希特勒";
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

        /// <summary>
        /// Builds a standalone red Text on PlayerCanvas with the built-in LegacyRuntime font, sized
        /// 320 by 320 and anchored 200 units up. It is destroyed after ShowTime seconds, 10 by
        /// default. The parameter named text shadows the field of the same name.
        /// </summary>
        public void SpawnText_NoColor(string text, float ShowTime = 10f)
        {

            Debug.Log(text);
            GameObject TextObj = new GameObject();
            GameObject canvas = GameObject.Find("PlayerCanvas");
            TextObj.transform.SetParent(canvas.transform);
            Text GText = TextObj.AddComponent<Text>();
            GText.text = text;
            TextObj.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 320);
            GText.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
            GText.transform.localPosition = Vector3.zero;
            // Set after localPosition is zeroed, so the 200-unit offset is kept.
            TextObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
            GText.color = Color.red;
            GText.fontSize = 35;
            GText.alignment = TextAnchor.UpperCenter;
            Invoke(() =>
            {
                Object.Destroy(TextObj);
            }, ShowTime);
        }
    }
}
