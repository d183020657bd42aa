/*
 * Declares the plugin metadata through PluginInfo overrides, with RandomEvent in MustSpawnClasses,
 * and holds Ban.nums, a static dictionary from long keys to int values.
 */
using System.Collections.Generic;

using Akequ.Plugins;
using Akequ.Base;

using Mirror;
using UnityEngine;
using System;

using ClassifiedCore.API;
using Plugin.Classes;

public static class Ban
{
	public static Dictionary<long, int> nums = new Dictionary<long, int>();
}
public class Info : PluginInfo
{
    public override string Name => "JalvoMex Classified Core Plugin";
    public override string Version => "1.0.0";

    public override string[] MustSpawnClasses => new string[] { "RandomEvent" };

    public override ushort BundleVersion => 1;

    public override string Id => "com.JalvoMex.Plugins";

}
