/*
 * Defines an item drawn with the item_w_key and item_v_key models. When used by an admin holder,
 * it passes the holder's account name to JalvoMex.娱乐._049生化危机. The model field holds whichever
 * mesh is current: Init puts a world model on the pickup or on the holder's right hand. OnPickup
 * swaps in a first-person model under the camera for the local player, or a hand model for others,
 * and OnDrop destroys the model. After pickup the model stays hidden until OnUse shows it.
 */
using Akequ.Base;
using Mirror;
using UnityEngine;

namespace Plugin.Items
{
    public class 一键049生化危机 : Akequ.Base.Item
    {
        private GameObject model;
        public override void Init()
        {
            model = ResourcesManager.SpawnObject("item_w_key");
            // player is null while the item lies on the ground, so the model sits at the pickup's
            // origin instead of on a hand bone.
            if (player == null)
            {
                model.transform.parent = itemPickup.transform;
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
            }
            else
            {
                model.transform.parent = player.GetBoneTransform("mixamorig:RightHand");
                model.transform.localPosition = new Vector3(-0.002f, 0.165f, 0.032f);
                model.transform.localRotation = Quaternion.Euler(182.021f, -272.248f, -287.107f);
                model.transform.localScale = new Vector3(0.05174018f, 0.06509144f, -0.04974974f);
            }
            model.layer = 6;
            model.GetComponent<MeshRenderer>().sharedMaterial = ResourcesManager.GetObject("mat_key_janitor") as Material;
        }
        public override void OnDrop()
        {
            if (model != null)
            {
                GameObject.Destroy(model);
            }
        }
        public override void OnPickup()
        {
            // The previous model is destroyed first, so it does not linger once the new one is
            // spawned.
            if (model != null)
            {
                GameObject.Destroy(model);
            }
            if (player.isLocalPlayer)
            {
                model = ResourcesManager.SpawnObject("item_v_key");
                model.transform.parent = player.transform.Find("Recoil/MainCamera");
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
                // The negative x scale mirrors the first-person model.
                model.transform.localScale = new Vector3(-0.05f, 0.05f, 0.05f);
                // The hand material comes from the player's class, so the visible hands match that
                // class.
                model.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = (Material)ResourcesManager.GetObject(player.playerClass.GetHand());
            }
            else
            {
                model = ResourcesManager.SpawnObject("item_w_key");
                model.transform.parent = player.GetBoneTransform("mixamorig:RightHand");
                model.transform.localPosition = new Vector3(-0.002f, 0.165f, 0.032f);
                model.transform.localRotation = Quaternion.Euler(182.021f, -272.248f, -287.107f);
                model.transform.localScale = new Vector3(0.05174018f, 0.06509144f, -0.04974974f);
            }
            model.GetComponentInChildren<MeshRenderer>().sharedMaterial = ResourcesManager.GetObject("mat_key_janitor") as Material;
            // The model is hidden after pickup; OnUse is what makes it visible.
            model.SetActive(false);
        }
        public override void OnUse()
        {
            model.SetActive(true);
            if (player.isAdmin)
            {
                JalvoMex.娱乐._049生化危机(player.accountName);
            }
        }
        public override void OnHolster()
        {

        }

        public override string GetName()
        {
            return "一键049生化危机";
        }

        public override string GetImage()
        {
            return "inv_key_janitor";
        }
        public void DebugLog(string message)
        {
            Debug.Log("====================\n" + message + "\n====================");
        }
    }
}
