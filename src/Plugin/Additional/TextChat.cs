/*
 * Provides a global text chat. Clients build a hidden input panel, toggled with T or an on-screen
 * button on Android, that locks mouse and key input while open, plus an always-visible output
 * Text. Sent text goes to the server, which attaches the sender's player id from the connection
 * and rebroadcasts it. Each client decides whether to show it and masks banned words. It keeps at
 * most ten entries, each expiring after fifteen seconds, and rebuilds the output from the messages
 * list whenever it changes.
 */
using Akequ.Base;
using Mirror;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;
using API = ClassifiedCore.API;
using Object = UnityEngine.Object;

namespace Plugin.Additional
{
    /// <summary>
    /// 临时实现 聊天框
    /// </summary>
    public class TextChat : Room
    {
        private int SendNums = 0; // 记录消息的发送次数

        /// <summary>
        /// Banned substrings, checked in order; the first one found replaces the whole message.
        /// </summary>
        private string[] NOStr = {
            "sb", "cnm", "nmsl", "cnmb", "傻逼", "傻子", "fw",
            "废物", "死人机", "死废物", "习敬平", "希特勒", "斯大林",
            "苏维埃", "德意志", "轴心国", "同盟国", "你妈死了", "你妈炸了",
            "我操你妈", "卧槽", "你妈", "希姆莱", "古德里安", "海德里希",
        };

        /// <summary>
        /// On Windows this ends up pointing to the second output Text created in Init.
        /// </summary>
        private Text chatText;
        private GameObject chatObject;
        private InputField inputFieldComponent;
        /// <summary>
        /// Oldest message first; ReRender writes them in this order.
        /// </summary>
        List<Message> messages = new();

        /// <summary>
        /// One chat line: the fully formatted rich text plus the seconds left before Update removes
        /// it.
        /// </summary>
        class Message
        {
            public string message;
            public float leftTime;
        }

        public override void Init()
        {
            if (netEvent.isClient)
            {
                Transform planeTrans = GameObject.Find("PlayerCanvas").transform;
                chatObject = new("TextChat");
                chatObject.transform.parent = planeTrans;
                chatObject.transform.localPosition = Vector3.zero;
                chatObject.transform.localScale = Vector3.one;

                #region 画布图片

                GameObject canvasImage = UIManager.SpawnImage();
                canvasImage.transform.parent = chatObject.transform;  //设置父对象
                canvasImage.transform.localPosition = Vector3.zero;        //设置图片位置
                canvasImage.transform.localScale = Vector3.one;            //设置大小

                //调整位置
                RectTransform canvasImage_kuang = canvasImage.GetComponent<RectTransform>();
                canvasImage_kuang.anchoredPosition = new Vector3(-300, -25, 0f);
                canvasImage_kuang.sizeDelta = new(400, 200);

                Image ci_image = canvasImage.GetComponent<Image>();

                ci_image.color = new UnityEngine.Color(0.4039f, 0.4039f, 0.4039f, 0.235294f);

                #endregion

                #region 创建输入框

                // 创建输入框
                GameObject InputField = UIManager.SpawnInputField();

                InputField.transform.parent = chatObject.transform;
                InputField.transform.localPosition = Vector3.zero;        //设置位置
                InputField.transform.localScale = Vector3.one;            //设置大小

                //调整Inputfield位置
                RectTransform InputFieldRect = InputField.GetComponent<RectTransform>();
                InputFieldRect.anchoredPosition = new Vector3(-334.8882f, -145, 0f);
                InputFieldRect.sizeDelta = new(330.2235f, 30f);

                //改变背景颜色
                InputField.GetComponent<Image>().color = new UnityEngine.Color(0.4039f, 0.4039f, 0.4039f, 0.235294f);

                #region 设置输入框文字颜色
                // 在Unity中编写好框内预显示和输入内容的样式
                // 预显示文字颜色
                InputField.transform.Find("Placeholder").gameObject.GetComponent<Text>().color = Color.yellow;
                // 输入内容文字颜色
                InputField.transform.Find("Text (Legacy)").gameObject.GetComponent<Text>().color = Color.blue;
                #endregion

                inputFieldComponent = InputField.GetComponent<UnityEngine.UI.InputField>();
                #endregion

                #region 发送按钮

                GameObject sendButton = UIManager.SpawnButton();
                sendButton.transform.parent = chatObject.transform;
                sendButton.transform.localPosition = Vector3.zero;        //设置位置
                sendButton.transform.localScale = Vector3.one;            //设置大小

                //调整按钮位置
                RectTransform sendButtonRect = sendButton.GetComponent<RectTransform>();
                sendButtonRect.anchoredPosition = new Vector3(-131.4699f, -145, 0f);
                sendButtonRect.sizeDelta = new(65.2249f, 30f);

                //获取对应的文本组件
                Text sendText = sendButton.GetComponentInChildren<Text>();

                //设置文本颜色
                sendText.color = Color.green;
                //调整按钮上的文本为发送
                sendText.text = "发送";
                // 按钮颜色
                sendButton.GetComponent<Image>().color = new Color(0.4039f, 0.4039f, 0.4039f, 0.235294f);

                UIManager.BindAction(sendButton.GetComponent<Button>().onClick, SendMessageClient);

                // The input panel starts hidden; ChangeTextObjectState toggles it.
                chatObject.SetActive(false);
                #endregion

                #region 输出框

                GameObject textObject = UIManager.SpawnText();
                textObject.transform.parent = planeTrans.transform;

                textObject.transform.localPosition = Vector3.zero;        //设置位置
                textObject.transform.localScale = Vector3.one;            //设置大小

                //调整位置
                RectTransform textCanvas = textObject.GetComponent<RectTransform>();
                textCanvas.anchoredPosition = new Vector3(-300, -25, 0f);
                textCanvas.sizeDelta = new(390, 190);

                chatText = textObject.GetComponent<Text>();
                chatText.color = Color.white;

                // Lower-left alignment keeps the newest lines at the bottom of the box.
                chatText.alignment = TextAnchor.LowerLeft;
                chatText.text = "";
                chatText.raycastTarget = false;
                #endregion

                // Android gets an on-screen button because it may have no T key to press.
                if (ScriptHelper.GetActivePlatform() == "Android")
                {
                    GameObject chatButtonObject = UIManager.SpawnButton();
                    chatButtonObject.transform.parent = planeTrans.transform;
                    chatButtonObject.transform.localPosition = Vector3.zero;        //设置位置
                    chatButtonObject.transform.localScale = Vector3.one;            //设置大小

                    //调整按钮位置
                    RectTransform chatButtonRect = chatButtonObject.GetComponent<RectTransform>();
                    chatButtonRect.anchoredPosition = new Vector3(-250, -270, 0f);
                    chatButtonRect.sizeDelta = new(50, 50);

                    //获取对应的文本组件
                    Text chatButtonText = chatButtonObject.GetComponentInChildren<Text>();

                    //设置文本颜色
                    chatButtonText.color = Color.red;
                    //调整按钮上的文本为聊天
                    chatButtonText.text = "聊天";
                    // 按钮颜色
                    chatButtonObject.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.2941f);
                    UIManager.BindAction(chatButtonObject.GetComponent<Button>().onClick, ChangeTextObjectState);
                }

                // On Windows a second output Text is stacked in the same spot, and chatText is
                // switched to it. It shows the T-key hint until the first ReRender overwrites it.
                if (ScriptHelper.GetActivePlatform()== "Windows")
                {
                    #region 输出框

                    GameObject textObject1 = UIManager.SpawnText();
                    textObject1.transform.parent = planeTrans.transform;

                    textObject1.transform.localPosition = Vector3.zero;        //设置位置
                    textObject1.transform.localScale = Vector3.one;            //设置大小

                    //调整位置
                    RectTransform textCanvas1 = textObject1.GetComponent<RectTransform>();
                    textCanvas1.anchoredPosition = new Vector3(-300, -25, 0f);
                    textCanvas1.sizeDelta = new(390, 190);

                    chatText = textObject1.GetComponent<Text>();
                    chatText.color = Color.white;

                    chatText.alignment = TextAnchor.LowerLeft;
                    chatText.text = "『小提示：按“T”键打开聊天面板』";
                    chatText.raycastTarget = false;
                    #endregion
                }
            }
        }

        public override void Update()
        {
            // Checked every frame, so T toggles the panel whenever Update runs.
            if (CF2Input.GetKeyDown(KeyCode.T))
            {
                ChangeTextObjectState();
            }

            if (messages.Count > 0)
            {
                float deltaTime = Time.deltaTime;

                // Iterates over a copy so that Remove is allowed inside the loop. Each expired
                // message triggers its own ReRender.
                foreach (var message in messages.ToList())
                {
                    message.leftTime -= deltaTime;
                    if (message.leftTime <= 0)
                    {
                        // 移除
                        messages.Remove(message);
                        ReRender();
                    }
                }
            }
        }

        /// <summary>
        /// Adds and removes the mouse and key locks under the same "textChat" id, so every open is
        /// paired with a later release.
        /// </summary>
        private void ChangeTextObjectState()
        {
            chatObject.SetActive(!chatObject.activeSelf);
            if (chatObject.activeSelf)
            {
                InputController.AddMouseLock("textChat");
                InputController.AddKeyLock("textChat");

            }
            else
            {
                InputController.RemoveMouseLock("textChat");
                InputController.RemoveKeyLock("textChat");
            }
        }

        private void SendMessageClient()
        {
            // Sends the raw text and clears the field; filtering happens on each receiving client.
            SendToServer("GetMessageServer", inputFieldComponent.text);
            inputFieldComponent.text = "";
        }

        /// <summary>
        /// The sender is taken from the connection; an unknown connection's message is dropped, not
        /// broadcast.
        /// </summary>
        public void GetMessageServer(string message, NetworkConnectionToClient conn)
        {
            Player player = PlayerUtilities.GetServerPlayer(conn);

            if (player != null)
            {
                SendToEveryone("GetMessageClient", message, player.playerId);
            }
        }

        /// <summary>
        /// Resolves the sender locally from the id and drops the message if either the sender or
        /// the local player can't be found.
        /// </summary>
        public void GetMessageClient(string message, short id)
        {
            Player player = PlayerUtilities.GetPlayer(id);

            if(player == null)
            {
                return;
            }

            Player localPlayer = PlayerUtilities.GetLocalPlayer();
            if (localPlayer == null)
            {
                return;
            }

            // A player with no class, or a class whose type is named Spectator, counts as dead.
            bool selfIsSpectator = localPlayer.playerClass == null ? true : localPlayer.playerClass.GetType().Name == "Spectator";
            bool sendIsSpectator = player.playerClass == null ? true : player.playerClass.GetType().Name == "Spectator";

            bool isTag = !string.IsNullOrEmpty(player.globalTag);

            // Living players never see messages from dead ones, while dead players see everyone.
            if (sendIsSpectator && !selfIsSpectator)
            {
                return;
            }

            string textAdd = "<color=#00FF00>[全体]</color> ";
            if (sendIsSpectator)
                textAdd += "<color=#DCDCDC>(已死亡)</color> ";

            if (isTag)
                textAdd += $"<color=red>{player.globalTag}</color>";

            textAdd += $"<color=#00EEEE>游戏名</color>: {player.accountName}";

            // string.Contains here is ordinal and case-sensitive, and the loop stops at the first
            // match.
            foreach (string no in NOStr)
            {
                if (message.Contains(no))
                {
                    message = $"***(消息包含违禁词:{no})";
                    break;
                }
            }

            textAdd += $" <color=#FFC125>说</color>: {message}";

            // Keeps the cap at ten: when ten are held, the oldest is dropped before the new one is
            // added.
            if (messages.Count >= 10)
            {
                messages.RemoveAt(0);
            }

            // Each message lives 15 seconds, counted down in Update.
            messages.Add(new Message()
            {
                message = textAdd,
                leftTime = 15,
            });


            ReRender();
        }

        /// <summary>
        /// Rebuilds the whole text from the list, putting a newline before each entry.
        /// </summary>
        private void ReRender()
        {
            chatText.text = "";

            foreach (var _message in messages)
            {
                chatText.text += $"\n{_message.message}";
            }
        }
    }
}
