/*
 * Shows each client a welcome line with the local player's account name, coloured with rich-text
 * tags, near the bottom of the player canvas. The text is built once in Init and only where
 * netEvent.isClient is true.
 */
using Akequ.Base;
using Akequ.UI;
using Mirror;
using UnityEngine;
using UnityEngine.UI;

namespace Plugin.Additional
{
    public class UserData : Room
    {
        public override void Init()
        {
            if (netEvent.isClient)
            {
                Player player = PlayerUtilities.GetLocalPlayer();
                GameObject textObject = UIManager.SpawnText();
                textObject.transform.parent = GameObject.Find("PlayerCanvas").transform;
                textObject.transform.localPosition = Vector3.zero;
                textObject.transform.localScale = Vector3.one;
                RectTransform rt = textObject.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector3(0, -350, 0);
                rt.sizeDelta = new Vector2(390, 190);
                Text text = textObject.GetComponentInChildren<Text>();
                text.color = Color.white;
                text.alignment = TextAnchor.UpperCenter;
                text.text = "[<color=green>" + player.accountName + "</color>]欢迎加入<color=yellow>示例服务器!</color>\n<color=red>请不要违反规则!</color>";
                // With raycastTarget off, clicks pass through the 390 by 190 text box to any UI
                // beneath it.
                text.raycastTarget = false;
            }
        }
    }
}
