/*
 * Static wrappers that forward to game singletons and managers: ACES announcements, HookManager
 * hooks, door states and the cursor lock.
 */
using Mirror.RemoteCalls;
using System;
using UnityEngine;

namespace ClassifiedCore.API
{
	public class GameAPI
	{
		/// <summary>
        /// 在ACES上播报一条消息
        /// </summary>
        /// <param name="message">需要播报的内容</param>
		public static void AddACES(string message)
		{
			ACES.singleton.ServerOnlyAddGlitchyPhrase(message, 0.2f, 0.1f);
		}
		public static void HookRun(string hookName, params object[] args) 
		{
			HookManager.Run(hookName, args);
		}
		public static void HookAdd(string hookName, Action<object> func) 
		{
			HookManager.Add(hookName, func);
		}

        /// <summary>
        /// 更改地图上所有类型门的状态
        /// </summary>
        /// <param name="state">需要更改的状态</param>
		public static void ChangeAllDoorState(bool state)
		{
			// FindObjectsOfType returns only active Door objects, so inactive doors keep their
			// state.
			foreach (Door door in GameObject.FindObjectsOfType<Door>())
			{
				door.ForceState(state);
			}
		}

		/// <summary>
        /// 锁定游戏内光标
        /// </summary>
        public static void MouseLock()
        {
            // Lock and release use the same key string, so RemoveMouseLock undoes only the lock
            // added here.
            InputController.AddMouseLock("ClassifiedCore_MouseLock");
        }

        /// <summary>
        /// 释放游戏内光标
        /// </summary>
        public static void RemoveMouseLock()
        {
            InputController.RemoveMouseLock("ClassifiedCore_MouseLock");
        }
    }
}
