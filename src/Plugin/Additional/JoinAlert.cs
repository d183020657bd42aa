/*
 * Shows a client-only welcome panel on the player canvas with a countdown, then removes it once
 * the countdown passes zero. Init builds the panel and keeps its Text in HideTimeText. Update
 * lowers Hide by frame time, reports it to the server and rewrites the text through AsyncTime.
 * HideClient sets isHide so the countdown stops after the panel is destroyed.
 */
using UnityEngine;
using Akequ.Base;
using Mirror;
using UnityEngine.UI;
using System;

namespace Plugin.Additional
{
    public class JoinAlert : Room
    {
        /// <summary>
        /// Seconds left before the panel closes. It goes negative on the frame that triggers
        /// HideClient.
        /// </summary>
        float Hide = 5;
        Text HideTimeText;
        bool isHide = false;
        public override void Init()
        {
            if (netEvent.isClient)
            {
                Transform canvas = GameObject.Find("PlayerCanvas").transform;
                GameObject audienceAlert = UIManager.SpawnImage();
                // HideClient finds the panel again by this exact name, so the two strings must
                // match.
                audienceAlert.name = "JoinAlert(JalvoMex)";
                audienceAlert.transform.parent = canvas;
                audienceAlert.transform.localScale = Vector3.one;
                audienceAlert.transform.localPosition = Vector3.zero;
                RectTransform rect = audienceAlert.GetComponent<RectTransform>();
                // Set after localPosition is zeroed, so this 50-unit upward offset is the one that
                // stays.
                rect.anchoredPosition = new Vector3(0, 50, 0);
                rect.sizeDelta = new Vector2(400, 300);
                audienceAlert.GetComponent<Image>().color = Color.white;
                GameObject text = UIManager.SpawnText();
                text.transform.parent = audienceAlert.transform;
                HideTimeText = text.GetComponentInChildren<Text>();
                text.transform.localPosition = Vector3.zero;
                // The {time} placeholder shows literally until the first Update replaces it.
                HideTimeText.text = "欢迎加入服务器\n" +
                                    "游玩服务器之前 请仔细阅读服务器规则!\n" +
                                    "{time}秒后自动关闭!";
                HideTimeText.fontSize = 35;
                RectTransform rect1 = text.GetComponent<RectTransform>();
                rect1.sizeDelta = new Vector3(400, 300, 0);
                HideTimeText.alignment = TextAnchor.UpperCenter;
            }
        }

        public override void Update()
        {
            if (netEvent.isClient)
            {
                if (isHide != true)
                {
                    Hide -= Time.deltaTime;
                    // Convert.ToInt32 rounds to the nearest integer instead of truncating. Hide at
                    // 4.6 sends and shows 5, and at -0.3 shows 0 in the same frame that HideClient
                    // runs.
                    SendToServer("SendData", "ToInt:" + Convert.ToInt32(Hide).ToString() + " Float:" + Hide.ToString());
                    AsyncTime(Convert.ToInt32(Hide));
                    if (Hide < 0)
                    {
                        HideClient();
                    }
                }
            }


        }
        public void AsyncTime(int time)
        {
            // The method name "SendData" is passed as a string and matches the logging method
            // defined below.
            SendToServer("SendData", "Time:" + time.ToString());
            // Replace binds only to the last literal, which is the one holding the placeholder, so
            // the first two lines pass through unchanged.
            HideTimeText.text = "欢迎加入服务器\n" +
                                           "游玩服务器之前 请仔细阅读服务器规则!\n" +
                                           "{time}秒后自动关闭!".Replace("{time}", time.ToString());
        }

        public void HideClient()
        {
            isHide = true;
            GameObject.Destroy(GameObject.Find("JoinAlert(JalvoMex)"));
        }
        public void SendData(object message)
        {
            Debug.Log(message);
        }
    }
}
