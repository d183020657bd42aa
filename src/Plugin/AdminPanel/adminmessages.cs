using Akequ.Base;
using Akequ.UI;
using Mirror;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Plugin.AdminPanel
{
    public class adminmessages : Akequ.Base.AdminPanel
    {
        private Transform gridLayout;

        public override void Init()
        {
            Debug.Log("Init");
            if(adminPanel.isClient == true)
            {
                this.OnOpen();
            }
        }

        public override string GetName()
        {
            return "New Panel";
        }

        public override void OnOpen()
        {
            this.SendToServer("TestServer", "OnOpen");
            this.gridLayout = adminPanel.CreateGridLayout().transform;
            this.gridLayout.parent.parent.localPosition = new Vector3(0f, 44.2f, 0f);
            this.gridLayout.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(511f, 340f);
            GameObject gameObject = this.gridLayout.GetChild(0).gameObject;
            int num = UnityEngine.Random.Range(5, 15);
            for (int i = 0; i < num; i++)
            {
                GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject, this.gridLayout);
                string itemName = "Item_" + i.ToString();
                gameObject2.name = "Item_" + i.ToString();
                gameObject2.SetActive(true);
                gameObject2.GetComponentInChildren<Text>().text = itemName;
                UIManager.BindAction(gameObject2.GetComponent<Button>().onClick, delegate
                {
                    this.ItemPressed(itemName);
                });
            }
            Transform transform = adminPanel.CreateButtonWithHeader("Press Me", "Press Me X2").transform;
            transform.localPosition = new Vector3(0f, -185f, 0f);
            UIManager.BindAction(transform.GetComponent<Button>().onClick, new Action(this.GiveMe));
        }

        private void GiveMe()
        {
            this.SendToServer("TestServer", "PRESSED X2");
        }

        private void ItemPressed(string str)
        {
            this.SendToServer("TestServer", str);
        }

        [Command(senderType = CommandSenderType.Client, isCheat = false, rateLimitTime = 0f, rateLimitCount = 1, requiresDataBlock = false, overrideBasePlayerRole = false, ignoreOutsideRange = true, requiresInsideFacility = false, requiredRoomTypes = 0U, requiredRoomTypesInherits = false, requiredBlastDoorTarget = "", requiredBlastDoorTargetInherits = false, requiredVanillaPermissions = "", requiredCustomPermissions = "", delayTime = 0f)]
        public void TestServer(string item, NetworkConnectionToClient conn)
        {
            Debug.Log("Got from client item: " + item);
        }
    }
}
