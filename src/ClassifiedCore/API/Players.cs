using UnityEngine;
using System.Collections.Generic;

namespace ClassifiedCore.API
{
	/// <summary>
	/// 一些关于玩家的方法。
	/// </summary>
	public class Players
	{
		/// <summary>
		/// 获取玩家的短整型ID。
		/// </summary>
		/// <param name="ply">目标玩家。</param>
		public static short GetShortID(Player ply)
		{
			return ply.playerId;
		}

		/// <summary>
		/// 获取玩家的长整型ID。
		/// </summary>
		/// <param name="ply">目标玩家。</param>
		public static long GetLongID(Player ply)
		{
			return ply.accountUID;
		}

		/// <summary>
		/// 获取本地玩家
		/// </summary>
		/// <returns>本地玩家的Player对象。</returns>
		public static Player GetLocalPlayer()
		{
			return PlayerUtilities.GetLocalPlayer();
		}

		/// <summary>
		/// 获取玩家的阵营代理。
		/// </summary>
		/// <param name="player">目标玩家。</param>
		/// <returns>根据玩家阵营转换成的Proxy类型。</returns>
		public static PlayerClassProxy GetPlayerClassProxy(Player player)
		{
			// Returns null when the player's class is not a PlayerClassProxy.
			return player.playerClass as PlayerClassProxy;
		}

        /// <summary>
        /// 获取所有玩家
        /// </summary>
        public static Player[] GetAllPlayer()
        {
            return GameObject.FindObjectsOfType<Player>();
        }

        /// <summary>
        /// 获取所有玩家的阵营名称。
        /// </summary>
        public static string[] GetAllPlayerClass()
        {
            List<string> classNames = new List<string>();
            foreach (Player player in GetAllPlayer())
            {
                classNames.Add(player.playerClass.GetName());
            }
            return classNames.ToArray();
        }

        /// <summary>
        /// 传送玩家
        /// </summary>
        /// <param name="p1">要传送的玩家</param>
        /// <param name="p2">目标玩家</param>
		public static void PlayerTeleport(Player p1, Player p2)
		{
			// Uses localPosition, which equals the world position only while the player has no
			// transformed parent.
			p1.Teleport(p2.transform.localPosition);
		}
		/// <summary>
		/// 传送玩家随机传送
		/// </summary>
		/// <param name="ply">需要传送的玩家</param>
		public static void PlayerTeleport(Player ply)
        {
			Player[] targets = GetAllPlayer();
            // The random target can be ply itself, and an empty player list makes the index throw.
            ply.Teleport(targets[Random.Range(0, targets.Length)].transform.localPosition);
        }

        /// <summary>
        /// 获取玩家位置
        /// </summary>
        /// <param name="ply">需要位置的玩家</param>
        /// <returns>一个Vector3对象,包含玩家的位置</returns>
        public static Vector3 GetPlayerPoint(Player ply)
        {
            return ply.transform.localPosition;
        }
        
        /// <summary>
        /// 获取所有玩家的位置
        /// </summary>
        public static Vector3[] GetAllPlayerPoint()
        {
            List<Vector3> points = new List<Vector3>();
			foreach(var player in GetAllPlayer())
            {
                points.Add(GetPlayerPoint(player));
            }
            return points.ToArray();
        }
        /// <summary>
        /// 改变玩家血量
        /// </summary>
        /// <param name="player">要改变的玩家</param>
        /// <param name="damage">伤害</param>
        public static void ChangeHealth(Player player,short damage)
		{
			// Only damage is set on the handler; killer stays at its default and instant stays
			// false.
			player.ChangeHealth(new DamageHandler() { damage = damage });
		}
    }
}
