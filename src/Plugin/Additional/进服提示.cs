/*
 * Shows a short feed of join notices on every client. Init on a client builds the text box and
 * sends 提示 to the server. The server looks up the sender's player and broadcasts SpawnText, adding
 * an admin tag when the player is an admin. Each client keeps the notices in messages and counts
 * down their leftTime in Update. The whole text is rebuilt through ReRender whenever a notice is
 * added or expires.
 */
using Akequ.Base;
using Akequ.UI;
using Mirror;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Plugin.Additional
{
    public class 进服提示 : Room
    {
        public Text text;
        /// <summary>
        /// Holds the notices in arrival order; SpawnText caps the list at four, and Update removes
        /// entries whose time has run out.
        /// </summary>
        public List<Message> messages=new List<Message>();
        public override void Init()
        {
            if (netEvent.isClient)
            {
                GameObject textObject = UIManager.SpawnText();
                textObject.transform.parent = GameObject.Find("PlayerCanvas").transform;
                RectTransform rect = textObject.GetComponentInChildren<RectTransform>();
                rect.anchoredPosition = new Vector3(0, 180, 0);
                rect.sizeDelta = new Vector2(400, 400);
                text = textObject.GetComponentInChildren<Text>();
                text.transform.localPosition = Vector3.zero;
                text.transform.localScale = Vector3.one;
                text.fontSize = 25;
                text.text = "test";
                text.alignment = TextAnchor.UpperCenter;
                text.raycastTarget = false;
                SendToServer("提示");
            }
        }
        public override void Update()
        {
            if (netEvent.isClient)
            {
                float n = Time.deltaTime;
                if(messages.Count > 0)
                {
                    // The loop iterates a copy, because removing from messages inside a foreach
                    // over the list itself would throw.
                    foreach (Message i in messages.ToList())
                    {
                        i.leftTime -= n;
                        if(i.leftTime <= 0)
                        {
                            messages.Remove(i);
                            ReRender();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The text is rebuilt from scratch so removed notices disappear, and every line, including
        /// the last, ends with a newline.
        /// </summary>
        public void ReRender()
        {
            text.text = "";
            foreach(Message message in messages)
            {
                text.text+=message.message+"\n";
            }
        }
        //Admin:是管理员提示的前戳
        [Command(senderType = CommandSenderType.Client,serverOnly = true)]
        public  void 提示(NetworkConnectionToClient conn)
        {
            // The ?? "" passes an empty string to the log when the account name is null.
            Debug.Log(PlayerUtilities.GetServerPlayer(conn).accountName ?? "");
            Player player = PlayerUtilities.GetServerPlayer(conn);
            if (player.isAdmin)
            {
                Debug.Log("Admin:" + player.accountName);
                SendToEveryone("SpawnText", "<color=green>[管理员]</color><color=blue>" + player.accountName + "</color><color=green>已加入服务器!</color>");
            }
            else
            {
                Debug.Log("Member:" + player.accountName);
                SendToEveryone("SpawnText", "<color=blue>" + player.accountName + "</color><color=green>已加入服务器!</color>");
            }
        }
        public void SpawnText(string message)
        {
            // leftTime is counted down by Update's deltaTime, so each notice lasts ten seconds.
            messages.Add(new Message { message = message, leftTime = 10 });
            // Adding first and then trimming keeps at most four notices: the fifth makes Count 5,
            // and the oldest, at index 0, is dropped.
            if (messages.Count >= 5)
            {
                messages.RemoveAt(0);
            }
            ReRender();
        }
        public class Message
        {
            public string message;
            public float leftTime;
        }
    }
}
