/*
 * Adds a holdable item that, when used, reads the private hook tables of the scene's HookManager
 * by reflection and attaches a logging callback to each hook name it finds. Each later run of
 * those hooks then writes the hook's name and arguments through the JalvoMex debug logger. Init
 * places a world model on the pickup or in the holder's right hand. OnPickup swaps it for a hidden
 * model suited to the holder, and OnUse reveals it before walking the hooks table and then the
 * afterHooks table. The logged set lives as long as the item instance, so repeated uses register
 * callbacks only for hook names not seen before.
 */
using System;
using System.Collections.Generic;
using Akequ.Base;
using UnityEngine;
using JalvoMex;

namespace Plugin.Items
{
    public class Hook状态获取 : Item
    {
        /// <summary>
        /// Model currently shown for this item; OnPickup replaces it and OnDrop destroys it.
        /// </summary>
        private GameObject model;
        int i = 0;
        // 已添加过日志回调的Hook，再次使用时不重复添加
        private HashSet<string> logged = new HashSet<string>();
        public override void Init()
        {
            // With no holder the model sits at the pickup's origin; with a holder it is attached
            // to the right-hand bone with fixed offset, rotation and scale.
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
                // Unity's overloaded null check treats a destroyed object as null, so a later
                // OnPickup or OnDrop skips destroying it a second time.
                UnityEngine.Object.Destroy(model);
            }
        }
        public override void OnPickup()
        {
            if (model != null)
            {
                UnityEngine.Object.Destroy(model);
            }
            // The local player gets a camera-attached view model whose hand material comes from
            // its player class; other players see the world model in the right hand.
            if (player.isLocalPlayer)
            {
                model = ResourcesManager.SpawnObject("item_v_key");
                model.transform.parent = player.transform.Find("Recoil/MainCamera");
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
                model.transform.localScale = new Vector3(-0.05f, 0.05f, 0.05f);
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
            // The model stays hidden until OnUse activates it.
            model.SetActive(false);
        }
        public override void OnUse()
        {
            model.SetActive(true);
            player.SetHandAnim(4);
            // The private fields are read from the first HookManager this call finds in the scene.
            var hookManager = UnityEngine.Object.FindFirstObjectByType<HookManager>();
            JalvoMex.Debug debug = new JalvoMex.Debug();
            debug.Log("正在获取", "INFO");

            // 使用反射获取私有字段
            Type type = typeof(HookManager);

            // 获取 hooks 字段
            System.Reflection.FieldInfo hooksField = type.GetField("hooks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // GetField returns null when no non-public instance field has this name; that case is
            // logged as a failure and the table is skipped.
            if (hooksField != null)
            {
                debug.Log("获取成功!", "INFO");
                // The cast fixes the expected layout: each hook name maps to a list of callbacks
                // that take an object array.
                var hooks = (Dictionary<string, List<Action<object[]>>>)hooksField.GetValue(hookManager);
                // Each hook gets one logging callback; a later use adds it only to new hooks.
                foreach (var kvp in hooks)
                {
                    // HashSet.Add returns false for a name already in the set, so a second use
                    // over the same hook names adds nothing.
                    if (!logged.Add(kvp.Key))
                        continue;
                    debug.Log("正在添加事件 Hook: " + kvp.Key, "info");
                    // 添加新的 Action
                    HookManager.Add(kvp.Key, new Action<object[]>((obj) =>
                    {
                        // kvp is a fresh variable on each iteration, so every callback logs the
                        // name of the hook it was added for.
                        debug.Log("运行Hook中:" + kvp.Key, "SERVER");
                        // Null and empty argument arrays both log one empty marker; otherwise each
                        // argument is logged through its string form.
                        if (obj == null || obj.Length == 0)
                        {
                            debug.Log("参数:空", "SERVER");
                        }
                        else
                        {
                            // 遍历所有参数
                            foreach (var param in obj)
                            {
                                debug.Log($"参数:{param}", "SERVER");
                            }
                        }
                    }));
                }
            }
            else { debug.Log("获取失败", "ERROR"); }
            // 使用反射获取私有字段

            // 获取 afterHooks 字段
            System.Reflection.FieldInfo afterHooksField = type.GetField("afterHooks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (afterHooksField != null)
            {
                debug.Log("获取成功!", "INFO");
                // Same walk as above over afterHooks; because the logged set is shared, a name
                // already handled from hooks gets no second callback here.
                var hooks = (Dictionary<string, List<Action<object[]>>>)afterHooksField.GetValue(hookManager);
                foreach (var kvp in hooks)
                {
                    if (!logged.Add(kvp.Key))
                        continue;
                    debug.Log("正在添加事件 Hook: " + kvp.Key, "info");
                    // 添加新的 Action
                    HookManager.Add(kvp.Key, new Action<object[]>((obj) =>
                    {
                        debug.Log("运行Hook中:" + kvp.Key, "SERVER");
                        if (obj == null || obj.Length == 0)
                        {
                            debug.Log("参数:空", "SERVER");
                        }
                        else
                        {
                            // 遍历所有参数
                            for (int i = 0; i < obj.Length; i++)
                            {
                                debug.Log($"参数:{obj[i]}", "SERVER");
                            }
                        }
                    }));
                }
            }
            else { debug.Log("获取失败", "ERROR"); }
        }
        public override string GetName()
        {
            // Display name shown for the item; GetImage below gives the key of its inventory icon.
            return "Hook获取";
        }
        public override string GetImage()
        {
            return "inv_key_janitor";
        }
        public void DebugLog(string message)
        {
            UnityEngine.Debug.Log("====================\n" + message + "\n====================");
        }
    }
}
