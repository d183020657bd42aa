/*
 * Defines SCP-035 as an SCP-team class on the Class-D model, spawning at guard spawn points with
 * an AK15 kit. On server-side spawn and on a lethal hit, it sends on-screen text through
 * SpawnTextToEveryone, which routes to SpawnText_NoColor by name. A lethal hit also adds an ACES
 * announcement that names the killer's class when there is one.
 */
using System.Collections.Generic;

using CustomEscape;

using ClassifiedCore.API;

using Akequ.Base;

using UnityEngine;
using UnityEngine.UI;
using Mirror;

namespace Plugin.Classes
{
    public class SCP035 : PlayerClass
    {
        public float offset = 0.1f;

        /// <summary>
        /// Wraps the text between separator lines in the Unity console.
        /// </summary>
        public void DebugLog(string text)
        {
            UnityEngine.Debug.Log("===================================\n" +
            "Has Message:" + text +
            "\n====================================");
        }
        /// <summary>
        /// Called by name from SpawnTextToEveryone, so that string must match this method's name.
        /// Needs a PlayerCanvas object, and shows red, top-centered 35-point text until ShowTime
        /// (default 5) elapses.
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
    
            GText.text = text;

            //设置高度和宽度
            TextObj.GetComponent<RectTransform>().sizeDelta = new Vector2(320f, 320f);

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
        /// <summary>
        /// Forwards to SendToEveryone with the SpawnText_NoColor name and keeps the same ShowTime
        /// default of 5.
        /// </summary>
        public void SpawnTextToEveryone(string text, float ShowTime = 5f)
        {
            SendToEveryone("SpawnText_NoColor", text, ShowTime);
        }
        //游戏Class初始化函数
        public override void Init()
        {
            // Reads config key SCP035_health with 1300 as the default argument, cast to uint for
            // InitHealth.
            uint num = (uint)Config.GetInt("SCP035_health", 1300);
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

                TransitionManager.ShowClass("#FF0000", "SCP-035", "和<color=red>SCP</color>阵营合作\n消灭所有人类\n阻止人类逃出 杀光设施!");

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
                // Scaled by 1.6, larger than the 1.45 guard and scientist models; OnStop's
                // fallback ragdoll uses the same 1.6.
                playerModel.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                PlayerUtilities.SpawnHitboxes(player, playerModel);
            }
            if (player.isServer)
            {
                if (player.isClient)
                {
                    // Spawns at guard spawn points; the host uses GetSpawnPoints, and a server
                    // without a client uses the guardSpawn tag.
                    Transform[] spawns = player.GetSpawnPoints("Zone1", "guardSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                    // The announcement is sent after the teleport and before the kit, and shows
                    // for 10 instead of the default 5.
                    SpawnTextToEveryone("玩家" + player.accountName + "已成为<color=red>SCP-035</color>\n请注意防范!", 10f);
              

                    // Both branches give an AK15, an SCP500 and three Ammo.A762x39, only in a
                    // different order.
                    player.GiveItem("AK15");
                    player.GiveItem("Ammo.A762x39");
                    player.GiveItem("SCP500");
                    player.GiveItem("Ammo.A762x39");
                    player.GiveItem("Ammo.A762x39");
                }
                else
                {
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("guardSpawn");
                    Vector3 point = spawns[Random.Range(0, spawns.Length)].transform.position;
                    player.Teleport(new Vector3(point.x, point.y + 1.25f, point.z));
                    SpawnTextToEveryone("玩家" + player.accountName + "已成为<color=red>SCP-035</color>\n请注意防范!", 10f);
                

                    player.GiveItem("AK15");
                    player.GiveItem("SCP500");
                    player.GiveItem("Ammo.A762x39");
                    player.GiveItem("Ammo.A762x39");
                    player.GiveItem("Ammo.A762x39");
                }
                player.SetSpeed(3.25f, 8.5f);
            }
        }
        public override void OnTakeDamage(DamageHandler handler)
        {
            // A hit counts as lethal when it is instant or when damage reaches the remaining
            // health, so health 50 and damage 60 give -10.
            if (handler.instant || player.health - handler.damage <= 0)
            {
                // With a killer, the announcement appends the killer's class name and onKill runs;
                // without one, neither happens and only the shorter phrase is added.
                if (handler.killer!=null)
                {
                    ACES.singleton.ServerOnlyAddGlitchyPhrase("SCP 0 3 5 terminated successfully termination cause unspecified by " + handler.killer.playerClass.GetName(), 0.4f, 0.3f);
                    HookManager.Run("onKill", handler.killer);
                }
                else
                {
                    ACES.singleton.ServerOnlyAddGlitchyPhrase("SCP 0 3 5 terminated successfully termination cause unspecified", 0.4f, 0.3f);
                }
                // Sent on every lethal hit, with or without a killer, using the default ShowTime
                // of 5.
                SpawnTextToEveryone("SCP-035: 我还会回来的!!!");

            }
        }
        //每帧执行函数
        public override void Update()
        {
           
        }
        /// <summary>
        /// Forwards any phrase to ACES with the same 0.4 and 0.3 arguments as the death
        /// announcements.
        /// </summary>
        public void OnACES_HasZaoYin(string ctx)
        {
            ACES.singleton.ServerOnlyAddGlitchyPhrase(ctx, 0.4f, 0.3f);
        }

        public override void OnStop()
        {
            if (playerModel != null)
            {
                PlayerUtilities.SpawnRagdoll(player, playerModel);
                Object.Destroy(playerModel);
            }
            else
            {
                // The owning client has no playerModel, so it spawns the Class-D ragdoll prefab
                // and scales it to 1.6 to match.
                PlayerUtilities.SpawnRagdoll(player, "ply_classD_ragdoll").transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            }
        }
        //改手
        public override string GetHand()
        {
            return "ClassDHand";
        }
        public override bool OnOpenInventory()
        {
            return true;
        }
        //忽略SCP
        public override bool IgnoreSCP()
        {
            return true;
        }
        //检查点
        public override bool CheckpointPass()
        {
            return true;
        }
        //起名
        public override string GetName()
        {
            return "SCP-035";
        }
        //选择阵营(Implement Team)
        public override string GetTeamID()
        {
            // The team is SCP, while the model, hand and ragdoll are the Class-D ones.
            return "SCP";
        }
        //调色
        public override string GetClassColor()
        {
            return "FF0000";
        }
    }
}
