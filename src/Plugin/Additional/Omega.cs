/*
 * Runs a timed detonation for the whole round. The server schedules OmegaBoom once per Init to
 * kill every player after OmegaRunTime plus OmegaBoomTime seconds (defaults 1500 + 180 = 1680).
 * Each client counts down OmegaRunTime on its own in Update and, at zero, shows a warning text
 * whose stages add up to OmegaBoomTime. That lines up the on-screen "exploded" message with the
 * server's kill without any network signal. Log calls send progress messages to the server
 * console.
 */
using Akequ.Base;
using ClassifiedCore;
using Mirror;
using System;
using UnityEngine;
using UnityEngine.UI;
using API = ClassifiedCore.API;
using Object = UnityEngine.Object;

namespace Plugin.Additional
{
    public class Omega : Room
    {
        /// <summary>
        /// Seconds before the warning starts; read as an int and stored as a float so it can be
        /// counted down by deltaTime.
        /// </summary>
        float Omega_Run_Time = Config.GetInt("OmegaRunTime", 1500);
        /// <summary>
        /// On clients this also serves as a run-once flag, cleared as soon as the warning is shown.
        /// </summary>
        bool Omega_Is_Open = Config.GetBool("EnableOmega", true);
        int Omega_Boom_Time = Config.GetInt("OmegaBoomTime", 180);

        /// <summary>
        /// Client-side seconds remaining until the warning; Init resets it for each round.
        /// </summary>
        float run = 0;
        public override void Init()
        {
            // 进入回合时重置时间
            run = Omega_Run_Time;
            // 爆炸由服务端按同样的时间自己执行，客户端只显示提示
            if (netEvent.isServer && Omega_Is_Open)
                Invoke(OmegaBoom, Omega_Run_Time + Omega_Boom_Time);
        }

        public override void Update()
        {
            if (netEvent.isClient)
            {
                if (Omega_Is_Open)
                {
                    // At 60 fps this subtracts about 0.0167 each frame, so the default 1500
                    // reaches zero after roughly 1500 seconds of frames.
                    run -= Time.deltaTime;
                    // 时间倒计时开始
                    if (run <= 0)
                    {
                        // 向服务端发送网络请求
                        SendToServer("Log", "Omega开始运行!");
                        StartOmega();

                        // 在倒计时结束后，将Omega_Is_Open设置为false，只运行一次此段代码。
                        Omega_Is_Open = false;
                    }
                }
            }
        }

        private void OmegaBoom()
        {
            // Same instant-death handler pattern as the admin kill, applied to every player.
            DamageHandler dm1 = new()
            {
                instant = true,
                deathReason = "死于Omega核弹的爆炸中",
            };
            foreach (Player allPlayer in API.Players.GetAllPlayer())
            {
                allPlayer.ChangeHealth(dm1);
            }
        }

        public void StartOmega()
        {

            SendToServer("Log", "生成提示中");
            Transform planeTrans = GameObject.Find("PlayerCanvas").transform;

            #region 提示文本容器

            GameObject TextObj = UIManager.SpawnText();
            TextObj.transform.parent = planeTrans;
            TextObj.transform.localPosition = Vector3.zero;
            TextObj.transform.localScale = Vector3.one;
            //获取文字容器
            Text TextObjText = TextObj.GetComponentInChildren<Text>();
            //获取对应的transform文件
            RectTransform TextObjRect = TextObj.GetComponentInChildren<RectTransform>();

            TextObjRect.anchoredPosition = new Vector3(0, 150, 0f);
            TextObjRect.sizeDelta = new Vector2(500, 500);

            TextObjText.raycastTarget = false;
            TextObjText.fontSize = 30;
            TextObjText.color = Color.white;
            TextObjText.text = $"==========WARNING=========\nOmega核弹已开启!!!\n==========WARNING=========";
            TextObjText.alignment = TextAnchor.UpperCenter;

            #endregion

            // Timeline with defaults: warning at 0 s, "180 − 90 = 90 seconds left" at 90 s,
            // "exploded" at 90 + 90 = 180 s, and the text removed 10 s later.
            Invoke(() =>
            {
                TextObjText.text = $"==========WARNING=========\n" +
                $"距离Omega爆炸还剩{Omega_Boom_Time - 90}秒\n" +
                $"==========WARNING=========";


                Invoke(() =>
                {
                    TextObjText.text = $"==========WARNING=========\nOmega核弹已爆炸!\n==========WARNING=========";
                    SendToServer("Log", "Omega已爆炸");



                    Invoke(() =>
                    {
                        //销毁占位符
                        Object.Destroy(TextObj);
                    }, 10);

                }, Omega_Boom_Time - 90);

            }, 90);
        }

        /// <summary>
        /// Runs on the server when clients call SendToServer("Log", …), printing their progress
        /// text.
        /// </summary>
        public void Log(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
