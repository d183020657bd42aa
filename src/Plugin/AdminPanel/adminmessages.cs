/*
 * Builds a demo admin panel. OnOpen sends a test string to the server, fills a grid with a random
 * number of buttons cloned from the grid's first child, and adds a Press Me button. Every button
 * sends its own string through SendToServer to TestServer, which only logs it on the server. Init
 * calls OnOpen directly on the client.
 */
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
            if(adminPanel.isClient)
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
            // These lines move and size the grid's grandparent, the container two levels above the
            // layout.
            this.gridLayout.parent.parent.localPosition = new Vector3(0f, 44.2f, 0f);
            this.gridLayout.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(511f, 340f);
            GameObject itemTemplate = this.gridLayout.GetChild(0).gameObject;
            // The int overload of Range excludes its upper bound, so between 5 and 14 items are
            // made.
            int itemCount = UnityEngine.Random.Range(5, 15);
            for (int i = 0; i < itemCount; i++)
            {
                // Instantiate copies the template's active state, so SetActive(true) below makes
                // sure each clone shows.
                GameObject item = UnityEngine.Object.Instantiate<GameObject>(itemTemplate, this.gridLayout);
                string itemName = "Item_" + i.ToString();
                item.name = itemName;
                item.SetActive(true);
                item.GetComponentInChildren<Text>().text = itemName;
                // itemName is declared inside the loop, so each delegate captures its own copy:
                // button Item_3 sends "Item_3", not the last name.
                UIManager.BindAction(item.GetComponent<Button>().onClick, delegate
                {
                    this.ItemPressed(itemName);
                });
            }
            Transform pressMeButton = adminPanel.CreateButtonWithHeader("Press Me", "Press Me X2").transform;
            pressMeButton.localPosition = new Vector3(0f, -185f, 0f);
            UIManager.BindAction(pressMeButton.GetComponent<Button>().onClick, new Action(this.PressMe));
        }

        private void PressMe()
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
