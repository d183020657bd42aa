/*
 * Gives each client a suicide button near the lower left of the player canvas. The button opens a
 * confirm/cancel panel, and confirming sends killServer to the server, which kills the sender's
 * player instantly. Init builds all of this UI only where netEvent.isClient is true. The panel is
 * captured by the three click delegates, which show or hide that same panel. killServer runs on
 * the server with the caller's connection, so the damage lands on the player tied to that
 * connection.
 */
using Akequ.Base;
using Akequ.UI;
using Mirror;
using UnityEngine;
using UnityEngine.UI;

namespace Plugin.Additional
{
    public class KillMe: Room
    {
        public override void Init()
        {
            if (netEvent.isClient)
            {
                // GameObject.Find returns null when no active object is named PlayerCanvas, and
                // the .transform access would then throw, so the canvas must exist before Init
                // runs.
                Transform canv = GameObject.Find("PlayerCanvas").transform;
                GameObject panel = UIManager.SpawnImage();
                // Setting transform.parent keeps world position and scale, which is why the next
                // two lines reset localPosition and localScale to put the panel at the canvas
                // origin at unit scale.
                panel.transform.parent = canv;
                panel.transform.localPosition = Vector3.zero;
                panel.transform.localScale = Vector3.one;
                RectTransform panelTrs = panel.GetComponent<RectTransform>();
                panelTrs.anchoredPosition = new Vector3(0, 50, 0);
                panelTrs.sizeDelta = new Vector2(400, 300);
                // An alpha of about 0.24 leaves the panel mostly see-through over the game view.
                panel.GetComponent<Image>().color=new Color(0.4039f, 0.4039f, 0.4039f, 0.235294f);
                GameObject b1 = UIManager.SpawnButton();
                b1.transform.parent = panel.transform;
                RectTransform b1Trs= b1.GetComponent<RectTransform>();
                b1.transform.localPosition = Vector3.zero;
                b1.transform.localScale = Vector3.one;
                // The confirm button sits at the panel centre, and the cancel button is placed 50
                // units above it.
                b1Trs.anchoredPosition = new Vector3(0,0,0);
                Text b1Text = b1.GetComponentInChildren<Text>();
                b1Text.text = "确定";
                // The delegate closes over panel, so confirming both sends the request and hides
                // this same panel; the kill itself happens only on the server.
                UIManager.BindAction(b1.GetComponent<Button>().onClick,delegate 
                {
                    SendToServer("killServer");
                    panel.SetActive(false);
                });
                GameObject b2 = UIManager.SpawnButton();
                b2.transform.parent = panel.transform;
                RectTransform b2Trs = b2.GetComponent<RectTransform>();
                b2.transform.localPosition = Vector3.zero;
                b2.transform.localScale = Vector3.one;
                b2Trs.anchoredPosition = new Vector3(0, 50, 0);
                Text b2Text = b2.GetComponentInChildren<Text>();
                b2Text.text = "取消";
                UIManager.BindAction(b2.GetComponent<Button>().onClick,delegate 
                {
                    panel.SetActive(false);
                });
                // The panel is hidden once its buttons exist, and only the suicide button below
                // makes it visible again.
                panel.SetActive(false);
                GameObject b3 = UIManager.SpawnButton();
                b3.transform.parent = canv;
                b3.transform.localPosition = Vector3.zero;
                b3.transform.localScale = Vector3.one;
                RectTransform b3Trs= b3.GetComponent<RectTransform>();
                // The button is anchored 200 left and 270 below the canvas anchor, as a 50 by 50
                // square with a red label over a faint white background.
                b3Trs.anchoredPosition = new Vector3(-200,-270, 0);
                b3Trs.sizeDelta = new Vector2(50, 50);
                Text b3Text = b3.GetComponentInChildren<Text>();
                b3Text.color = Color.red;
                b3Text.text = "自杀";
                b3.GetComponent<Image>().color = new Color(1.0000f, 1.0000f, 1.0000f, 0.2941f);
                UIManager.BindAction(b3.GetComponent<Button>().onClick, delegate 
                {
                    panel.SetActive(true);
                });
            }
        }
        [Command(senderType = CommandSenderType.Client, isCheat = false, 
        rateLimitTime = 10, rateLimitCount = 1, requiresDataBlock = false, 
        overrideBasePlayerRole = false, ignoreOutsideRange = true, requiresInsideFacility = true, 
            requiredRoomTypes = 0U, requiredRoomTypesInherits = false,
        requiredBlastDoorTarget = "", requiredBlastDoorTargetInherits = false, 
            requiredVanillaPermissions = "VA", requiredCustomPermissions = "", 
        delayTime = 0.5f)]
        public void killServer(NetworkConnectionToClient conn)
        {
            // The player is looked up from conn, then given a DamageHandler with instant set and
            // the suicide label as deathReason.
            Player player = PlayerUtilities.GetServerPlayer(conn);
            player.ChangeHealth(new DamageHandler { instant = true, deathReason = "自杀" });
        }
    }
}
