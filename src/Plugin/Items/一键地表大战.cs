/*
 * Adds a holdable item that calls JalvoMex.娱乐.MTFvsChaos with the holder's account name when an
 * admin uses it. Init places a world model on the pickup or in the holder's right hand. OnPickup
 * replaces it with a hidden camera view model for the local player, or with a hidden hand model
 * for others. OnUse shows the model for every holder, but only an admin triggers the call.
 */
using System;
using Akequ.Base;
using UnityEngine;
namespace Plugin.Items
{
    public class 一键地表大战 : Item
    {
        private GameObject model;
        public override void Init()
        {
            // Without a holder the model rests at the pickup's origin; with a holder it is fixed
            // to the right-hand bone using set offset, rotation and scale values.
            model = ResourcesManager.SpawnObject("item_w_key");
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
                UnityEngine.Object.Destroy(model);
            }
        }
        public override void OnPickup()
        {
            // Any earlier model is destroyed first, so each item keeps one model at a time.
            if (model != null)
            {
                UnityEngine.Object.Destroy(model);
            }
            if (player.isLocalPlayer)
            {
                model = ResourcesManager.SpawnObject("item_v_key");
                model.transform.parent = player.transform.Find("Recoil/MainCamera");
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
                model.transform.localScale = new Vector3(-0.05f, 0.05f, 0.05f);
                // The view model's hand material is picked by the player class, so the visible
                // hands match the holder.
                model.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = ResourcesManager.GetObject(player.playerClass.GetHand()) as Material;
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
            // The new model stays hidden until OnUse activates it.
            model.SetActive(false);
        }
        public override void OnUse()
        {
            model.SetActive(true);
            // Non-admins only see the model appear; the call is skipped for them.
            if (player.isAdmin)
            {
                JalvoMex.娱乐.MTFvsChaos(player.accountName);
            }
        }
        /// <summary>
        /// OnHolster does nothing here, so once shown the model is not hidden again by holstering.
        /// </summary>
        public override void OnHolster() { }
        public override string GetName()
        {
            return "一键地表大战";
        }
        public override string GetImage()
        {
            return "inv_key_janitor";
        }
        public void DebugLog(string message)
        {
            // Wraps the message between separator lines before writing it to the Unity console.
            Debug.Log("====================\n" + message + "\n====================");
        }
    }
}
