/*
 * Gives Alice plug-in items and uses them. For an admin, the three 一键 keys start the 173, 049 and
 * surface events. For a non-admin they change nothing and are not used up. Hook获取 makes every
 * later hook run print its name and arguments.
 */
using ClassifiedCore.API;
using Xunit;

public class ItemTests : GameTest
{
    [Fact]
    public void AdminKeyStartsScp173Escape()
    {
        Player alice = Start();
        alice.GiveItem("一键173大逃亡");
        Game.Use(alice, "一键173大逃亡");
        Assert.Equal("SCP173", alice.playerClass.GetName());
        Assert.Contains("Hook onAWStart(100.9)", Output);
    }

    [Fact]
    public void AdminKeyStartsScp049Outbreak()
    {
        Player alice = Start();
        alice.GiveItem("一键049生化危机");
        Game.Use(alice, "一键049生化危机");
        Assert.Equal("SCP049", alice.playerClass.GetName());
        Assert.Contains("049生化危机", Log("娱乐.log"));
    }

    [Fact]
    public void AdminKeyStartsSurfaceBattle()
    {
        Player alice = Start();
        Game.Join("Bob");
        alice.GiveItem("一键地表大战");
        Game.Use(alice, "一键地表大战");
        // With two players, the surface battle makes one MTFCommander and one ChaosInsurgency.
        Assert.Equal(new[] { "MTFCommander", "ChaosInsurgency" }, Players.GetAllPlayerClass());
    }

    [Fact]
    public void EventKeysDoNothingForNonAdmin()
    {
        Player alice = Start(admin: false);
        foreach (string key in new[] { "一键173大逃亡", "一键049生化危机", "一键地表大战" })
        {
            alice.GiveItem(key);
            Game.Use(alice, key);
        }
        Assert.IsType<Spectator>(alice.playerClass);
        // Alice still holds all three keys, so failed uses do not consume them.
        Assert.Equal(3, alice.items.Count);
    }

    [Fact]
    public void HookGetterLogsEveryLaterHookRun()
    {
        Player alice = Start();
        alice.GiveItem("Hook获取");
        Game.Use(alice, "Hook获取");
        Game.Hook("onSupportRequest", "MTF");
        Assert.Contains("运行Hook中:onSupportRequest", Output);
        Assert.Contains("参数:MTF", Output);
    }
}
