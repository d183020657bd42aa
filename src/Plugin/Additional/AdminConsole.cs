/*
 * Adds an in-game admin console. On each client it builds a toggle button and a hidden panel with
 * a text field and a send button on the PlayerCanvas, then asks the server whether the local
 * player is an admin. The server answers non-admins with Hide, which destroys the toggle button by
 * its fixed name. Typed text goes to GetCommand on the server, which rechecks admin rights from
 * the connection, normalises the text and runs the matching entry from the commands table. It then
 * logs the outcome to a file.
 */
using Akequ.Base;
using ClassifiedCore;
using Mirror;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using API = ClassifiedCore.API;
using Object = UnityEngine.Object;

namespace Plugin.Additional
{
    public class AdminConsole : Room
    {
        /// <summary>
        /// Maps a normalised command word to its handler, and each handler receives the issuing
        /// admin's account name. Keys must be lowercase and contain no '/', because GetCommand
        /// lowercases the input and strips every slash before the lookup.
        /// </summary>
        Dictionary<string, Action<string>> commands = new Dictionary<string, Action<string>>();
        /// <summary>
        /// Commands are registered before the client check, so the server side, which is where
        /// GetCommand runs, has a filled table.
        /// </summary>
        public override void Init()
        {
            // Applies one instant-death DamageHandler to every player returned by GetAllPlayer,
            // not to a named target. The admin's name is only used in the death-reason text.
            commands.Add("kill", (string name) =>
            {
                DamageHandler dm1 = new()
                {
                    instant = true,
                    deathReason = "被管理员" + name + "杀死",
                };
                foreach (Player allPlayer in API.Players.GetAllPlayer())
                {
                    allPlayer.ChangeHealth(dm1);
                }
            });

            // Restarting is handed off to whatever is registered on the RestartRoundAP hook.
            commands.Add("restart", (string name) =>
            {
                HookManager.Run("RestartRoundAP");
            });

            // All UI construction below happens only on clients.
            if (netEvent.isClient)
            {
                GameObject planeTrans = GameObject.Find("PlayerCanvas");
                GameObject button = UIManager.SpawnButton();
                // Sends the spawned button's name to the server, which prints it through
                // send_data; it is sent again after the rename.
                SendToServer("send_data", button.name);
                // Hide finds the button by this exact name with GameObject.Find, so changing the
                // name here or there stops non-admins from losing the button.
                button.name = "showButton_jalvomex";
                SendToServer("send_data", button.name);
                button.transform.parent = planeTrans.transform;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;

                RectTransform rectTransform = button.GetComponent<RectTransform>();
                rectTransform.sizeDelta = new(80, 80);
                rectTransform.anchoredPosition = new Vector3(-200, -170, 0f);

                Text text = button.GetComponentInChildren<Text>();
                Image image = button.GetComponent<Image>();
                image.color = new Color(1.0f, 1.0f, 1.0f, 0.2941f);
                Button gmButton = button.GetComponent<Button>();
                text.text = "GM面板";
                text.color = Color.green;

                #region 创建GM面板

                GameObject gmPanel = UIManager.SpawnImage();
                gmPanel.transform.parent = planeTrans.transform;
                gmPanel.transform.localPosition = Vector3.zero;        //设置图片位置
                gmPanel.transform.localScale = Vector3.one;            //设置大小
                // A default Color is (0,0,0,0), so the panel's own background image is fully
                // transparent.
                gmPanel.GetComponent<Image>().color = new UnityEngine.Color();
                RectTransform gmPanelRect = gmPanel.GetComponent<RectTransform>();
                gmPanelRect.anchoredPosition = new Vector3(-240, -25, 0f);


                // 创建输入框
                GameObject InputField = UIManager.SpawnInputField();

                InputField.transform.parent = gmPanel.transform;
                InputField.transform.localPosition = Vector3.zero;        //设置位置
                InputField.transform.localScale = Vector3.one;            //设置大小

                //调整Inputfield位置
                RectTransform InputFieldRect = InputField.GetComponent<RectTransform>();
                InputFieldRect.anchoredPosition = new Vector3(-140, -35, 0f);
                InputFieldRect.sizeDelta = new(150, 30);

                //改变背景颜色
                InputField.GetComponent<Image>().color = new UnityEngine.Color(0.4039f, 0.4039f, 0.4039f, 0.235294f);

                #region 设置输入框文字颜色
                // 在Unity中编写好框内预显示和输入内容的样式
                // 预显示文字颜色
                InputField.transform.Find("Placeholder").gameObject.GetComponent<Text>().color = Color.yellow;
                // 输入内容文字颜色
                InputField.transform.Find("Text (Legacy)").gameObject.GetComponent<Text>().color = Color.blue;
                #endregion

                // 获取输入框组件
                UnityEngine.UI.InputField commandInput = InputField.GetComponent<UnityEngine.UI.InputField>();

                //创建按钮
                GameObject fsButtons = UIManager.SpawnButton();
                //设置按钮位置
                fsButtons.transform.parent = gmPanel.transform;
                fsButtons.transform.localPosition = Vector3.zero;        //设置位置
                fsButtons.transform.localScale = Vector3.one;            //设置大小

                //调整按钮位置
                RectTransform bt_kuang = fsButtons.GetComponent<RectTransform>();
                bt_kuang.anchoredPosition = new Vector3(10, -35, 0f);
                bt_kuang.sizeDelta = new(65.2249f, 30f);


                //获取对应的文本组件
                Text stext = fsButtons.GetComponentInChildren<Text>();

                //设置文本颜色
                stext.color = Color.green;
                //调整按钮上的文本为发送
                stext.text = "发送";
                // 按钮颜色
                fsButtons.GetComponent<Image>().color = new Color(0.4039f, 0.4039f, 0.4039f, 0.235294f);
                //获取组件
                Button sendButton = fsButtons.GetComponent<Button>();


                #endregion

                // The panel starts hidden, and the GM button flips its active state on each click.
                gmPanel.SetActive(false);

                UIManager.BindAction(gmButton.onClick, () =>
                {
                    gmPanel.SetActive(!gmPanel.activeSelf);
                });

                // 按钮绑定点击事件
                UIManager.BindAction(sendButton.onClick, () =>
                {
                    // Sends the raw text, leaving all permission checks and parsing to the server.
                    // The field is cleared right away, whatever the outcome.
                    SendToServer("GetCommand", commandInput.text);
                    commandInput.text = "";
                });

                // Requested last, after the button exists and has been renamed, so a Hide reply
                // has something to find.
                SendToServer("ChangeState");
            }
        }

        /// <summary>
        /// Server side: resolves the player from the connection and, for non-admins, sends Hide
        /// back to that connection only.
        /// </summary>
        public void ChangeState(NetworkConnectionToClient conn)
        {
            Player player = PlayerUtilities.GetServerPlayer(conn);
            if (!player.isAdmin)
            {
                SendToClient("Hide", conn);
            }
        }

        public void Hide()
        {
            Object.Destroy(GameObject.Find("showButton_jalvomex"));
        }

        /// <summary>
        /// Identity comes from the connection, not from the text. For example "/KILL" becomes
        /// "kill" and runs; "/re/start" becomes "restart", because every slash is removed.
        /// Non-admin requests return without being logged.
        /// </summary>
        public void GetCommand(string command, NetworkConnectionToClient conn)
        {
            // 身份取自连接，只有管理员可以执行命令
            Player player = PlayerUtilities.GetServerPlayer(conn);
            if (!player.isAdmin)
                return;
            string name = player.accountName;
            long id = player.accountUID;
            command = command.ToLower();
            command = command.Replace("/", "");
            string message = String.Empty;
            if (commands.ContainsKey(command))
            {
                message += "OK";
                commands[command].Invoke(name);
            }
            else
            {
                message += "Error";
            }
            // Writes for example "[uid:name]执行命令kill 执行状态:OK"; unknown words are logged with Error
            // and nothing runs.
            CustomLogger.LogInFile("AdminConsoleLog", "RUN", $"[{id}:{name}]执行命令{command} 执行状态:{message}");
        }

        /// <summary>
        /// Prints whatever string a client sent.
        /// </summary>
        public void send_data(string data)
        {
            ClassifiedCore.API.Debug.Log(data);
        }
    }
}
