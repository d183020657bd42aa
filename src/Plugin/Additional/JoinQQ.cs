/*
 * Client-only: adds a small red-labelled button to the PlayerCanvas whose click opens an external
 * group-invite URL through Application.OpenURL; nothing runs on the server.
 */
using Akequ.Base;
using Mirror;
using System;
using UnityEngine;
using UnityEngine.UI;
using API = ClassifiedCore.API;
using Object = UnityEngine.Object;

namespace Plugin.Additional
{
    public class JoinQQ : Room
    {
        public override void Init()
        {
            if (netEvent.isClient)
            {
                Transform planeTrans = GameObject.Find("PlayerCanvas").transform;
                GameObject button = UIManager.SpawnButton();
                button.transform.parent = planeTrans;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
                RectTransform buttonRectTransform = button.GetComponent<RectTransform>();
                buttonRectTransform.anchoredPosition = new Vector3(-310, -270, 0f);
                buttonRectTransform.sizeDelta = new(50, 50);

                Text text = button.GetComponentInChildren<Text>();
                text.color = Color.red;
                text.text = "加入QQ";

                button.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.2941f);

                // The click calls JumpQQ directly on the client, with no round trip to the server.
                UIManager.BindAction(button.GetComponent<Button>().onClick, JumpQQ);
            }
        }

        /// <summary>
        /// Hands a fixed URL to the operating system's default handler, usually a browser.
        /// </summary>
        public void JumpQQ()
        {
            Application.OpenURL("https://qm.qq.com/cgi-bin/qm/qr?k=YOUR_GROUP_KEY&jump_from=webapi&authKey=YOUR_AUTH_KEY");
        }
    }
}
