/*
 * Announces the arrival of support teams. The server registers a handler on the onSupportRequest
 * hook that turns the team code into a coloured rich-text name and broadcasts it to every client
 * for ten seconds. Each client builds a temporary centred Text under PlayerCanvas and destroys it
 * when the display time runs out.
 */
using Akequ.Base;
using System;
using UnityEngine;
using UnityEngine.UI;
using API = ClassifiedCore.API;
using Object = UnityEngine.Object;

namespace Plugin.Additional
{
    public class SupportSpawn : Room
    {
        public override void Init()
        {
            // 钩子只在服务端注册一次，不由每个客户端请求
            if (netEvent.isServer)
            {
                // Registers the hook only on the server, once per Init.
                request();
            }
        }

        public void request()
        {
            // 注册一个钩子 用于发送给反生成支援单位的玩家
            HookManager.Add("onSupportRequest", (object[] obj) =>
            {
                string color = "";
                string name = "";
                if ((string)obj[0] == "MTF")
                {
                    color = "blue";
                    name = "九尾狐";
                }
                if ((string)obj[0] == "CI")
                {
                    color = "green";
                    name = "混沌分裂者";
                }
                SendEveryoneText("<color=" + color + ">" + name + "</color>\n已进入设施!", 10f);
            });
        }

        /// <summary>
        /// Invokes SpawnText on every client with the same text and duration.
        /// </summary>
        public void SendEveryoneText(string text,float ShowTime) => SendToEveryone("SpawnText",text, ShowTime);
        /// <summary>
        /// Runs on each client; ShowTime defaults to 5 seconds when the caller leaves it out.
        /// </summary>
        public void SpawnText(string text,float ShowTime = 5f)
        {
            #region 文本容器

            GameObject TextObj = new();
            GameObject playerHud = GameObject.Find("PlayerCanvas");
            TextObj.transform.SetParent(playerHud.transform);
            var delayText = TextObj.AddComponent<Text>();
            delayText.text = text; //要显示的内容
            delayText.raycastTarget = false;
            TextObj.GetComponent<RectTransform>().sizeDelta = new Vector2(200f,200f);
            // A bare Text added to a new GameObject has no font, so the built-in legacy font is
            // assigned for it to render.
            delayText.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
            delayText.transform.localPosition = Vector3.zero;
            TextObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 180f, 0f);
            delayText.color = Color.white;
            delayText.fontSize = 35;
            delayText.alignment = TextAnchor.UpperCenter;

            #endregion
            // Destroys the whole temporary object after ShowTime seconds.
            Invoke(() =>
            {
                //销毁占位符
                Object.Destroy(TextObj);
            }, ShowTime);
        }
    }
}
