/*
 * Drives the plug-in's rooms and networked features through Game: it clicks buttons by label,
 * types, presses keys, waits simulated seconds and sends calls, then reads Screen, Output and log
 * files. Output lines of the form "-> Name: Room.Method(args)" record calls sent to that client.
 * The tests cover the GM console, welcome and join panels, suicide, music, the Omega countdown,
 * random events, support arrival, text chat, the HUD and the admin panel.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Akequ.Base;
using Plugin.Additional;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
    [Fact]
    public void GmConsoleTogglesAndKillsEveryPlayer()
    {
        Player alice = Start();
        alice.SetClass("Guard");
        Player bob = Game.Join("Bob");
        bob.SetClass("科比");
        Assert.DoesNotContain("[发送]", Screen);
        Game.Click("GM面板");
        Assert.Contains("[发送]", Screen);
        // The uppercase "/KILL" works and is logged as "kill". It kills every player, Alice
        // included, with the admin kill reason.
        Game.Type("/KILL");
        Game.Click("发送");
        Assert.All(new[] { alice, bob }, p => Assert.IsType<Spectator>(p.playerClass));
        Assert.Contains("Bob died: 被管理员Alice杀死", Output);
        Assert.Contains($"[{alice.accountUID}:Alice]执行命令kill 执行状态:OK", Log("AdminConsoleLog"));
        Game.Click("GM面板");
        Assert.DoesNotContain("[发送]", Screen);
    }

    [Fact]
    public void GmConsoleRestartsRoundAndLogsUnknownCommandAsError()
    {
        Player alice = Start();
        alice.SetClass("科比");
        Game.Click("GM面板");
        // An unknown command changes nothing, but it is still logged with status Error.
        Game.Type("dance");
        Game.Click("发送");
        Assert.Equal("科比", alice.playerClass.GetName());
        Assert.Contains($"[{alice.accountUID}:Alice]执行命令dance 执行状态:Error", Log("AdminConsoleLog"));
        // restart must rebuild rooms[0] and make players Spectators; a single [GM面板] on screen
        // shows the old room did not stay.
        Room before = Game.rooms[0];
        Game.Type("restart");
        Game.Click("发送");
        Assert.IsType<Spectator>(alice.playerClass);
        Assert.NotSame(before, Game.rooms[0]);
        Assert.Single(Regex.Matches(Screen, @"\[GM面板\]"));
        Assert.Contains("执行命令restart 执行状态:OK", Log("AdminConsoleLog"));
    }

    [Fact]
    public void GmButtonIsRemovedForNonAdmin()
    {
        Start(admin: false);
        Assert.DoesNotContain("GM面板", Screen);
        Assert.DoesNotContain("[管理员]", Screen);
    }

    [Fact]
    public void WelcomePanelCountsDownAndGoesAfterFiveSeconds()
    {
        Start();
        Game.Wait(1);
        // After 1 s of the 5 s countdown, the panel reads 4秒; after 5.2 s in all, it is gone.
        Assert.Contains("欢迎加入服务器\n游玩服务器之前 请仔细阅读服务器规则!\n4秒后自动关闭!", Screen);
        Game.Wait(4.2f);
        Assert.DoesNotContain("欢迎加入服务器", Screen);
    }

    [Fact]
    public void QqButtonOpensGroupUrl()
    {
        Start();
        Game.Click("加入QQ");
        Assert.Contains("OpenURL: https://qm.qq.com/cgi-bin/qm/qr?k=", Output);
    }

    [Fact]
    public void SuicideAsksThenKills()
    {
        Player alice = Start();
        alice.SetClass("Guard");
        Game.Click("自杀");
        // Cancelling closes the prompt and keeps the Guard's 125 health.
        Game.Click("取消");
        Assert.DoesNotContain("[确定]", Screen);
        Assert.Equal(125, alice.health);
        Game.Click("自杀");
        Game.Click("确定");
        Assert.IsType<Spectator>(alice.playerClass);
        Assert.Contains("Alice died: 自杀", Output);
    }

    [Fact]
    public void MusicPlaysPlayersUrlInLoopAndFollowsVolume()
    {
        // The music service is started before the game, and demo.mp3 is the clip it supplies.
        MusicService.Start();
        Start();
        Game.Click("播放");
        Assert.Contains("AudioSource.Play: clip demo.mp3 loop True volume 1", Output);
        // A slider value of 40 must become volume 0.4 after one 0.1 s step, so Stop reports 0.4.
        Game.Slide(40);
        Game.Wait(0.1f);
        Game.Click("停止");
        Assert.Contains("AudioSource.Stop: clip demo.mp3 loop True volume 0.4", Output);
        // A PlayMusicServer request from Bob must be answered with a PlayMusicClient call carrying
        // the default URL.
        Game.Send(Game.Join("Bob"), "Music", "PlayMusicServer");
        Assert.Contains("-> Bob: Music.PlayMusicClient(https://music.example/default.mp3)", Output);
    }

    [Fact]
    public void OmegaWarnsCountsDownAndKillsEveryone()
    {
        // Omega starts after OmegaRunTime (1 s) and blows OmegaBoomTime (100 s) later. At 91.1 s
        // it must show 10 seconds left, by 101.1 s it must have exploded and killed Alice, and 10
        // s after that no Omega text remains.
        Player alice = Start(config: "OmegaRunTime=1\nOmegaBoomTime=100");
        alice.SetClass("Guard");
        Game.Wait(1.1f);
        Assert.Contains("Omega核弹已开启!!!", Screen);
        Game.Wait(90);
        Assert.Contains("距离Omega爆炸还剩10秒", Screen);
        Game.Wait(10);
        Assert.Contains("Omega核弹已爆炸!", Screen);
        Assert.Contains("Alice died: 死于Omega核弹的爆炸中", Output);
        Game.Wait(10);
        Assert.DoesNotContain("Omega", Screen);
    }

    [Fact]
    public void OmegaDetonatesOnTheServersOwnTimer()
    {
        Start(dedicated: true, config: "OmegaRunTime=1\nOmegaBoomTime=100");
        Player bob = Game.Join("Bob");
        bob.SetClass("Guard");
        // On a dedicated server, Bob is still alive at 100.9 s and dies exactly once by 101.1 s,
        // which is 1 + 100 s.
        Game.Wait(100.9f);
        Assert.Equal(125, bob.health);
        Game.Wait(0.2f);
        Assert.Single(Regex.Matches(Output, "Bob died: 死于Omega核弹的爆炸中"));
    }

    [Fact]
    public void OmegaDisabledDoesNothing()
    {
        // With EnableOmega=false, Omega must not even log its start.
        Start(config: "OmegaRunTime=1\nEnableOmega=false");
        Game.Wait(2);
        Assert.DoesNotContain("Omega核弹", Screen);
        Assert.DoesNotContain("Omega开始运行", Output);
    }

    /// <summary>
    /// These are the four notices the random events put on screen.
    /// </summary>
    static readonly string[] Notices = { "一位玩家得到了一粒SCP-500!", "一位玩家得到了一个电磁炮!", "欢迎加入示例服务器!", "一个人被随机传送走了!!!" };

    [Fact]
    public void RandomEventRunsEvery360SecondsAndShowsNoticeForTenSeconds()
    {
        Start();
        // No event runs at 359 s. At 360.1 s exactly one runs, and its notice lasts 10 s.
        Game.Wait(359);
        Assert.DoesNotContain("正在运行随机事件", Output);
        Game.Wait(1.1f);
        Assert.Contains("正在运行随机事件:", Output);
        Assert.Single(Notices, n => Screen.Contains(n));
        Game.Wait(10);
        Assert.DoesNotContain(Notices, n => Screen.Contains(n));
    }

    [Fact]
    public void RandomEventsShowTheirNotices()
    {
        Start();
        Game.Join("Bob").SetClass("科比");
        // Calling every event's action directly must show all four notices.
        foreach (RandomEvent.events e in RandomEvent.Events) e.action();
        Assert.All(Notices, n => Assert.Contains(n, Screen));
    }

    [Fact]
    public void ServerPicksOneEventForAllAndGivesItsScp500OrMicroHidOnce()
    {
        Start(dedicated: true);
        Player bob = Game.Join("Bob"), carl = Game.Join("Carl");
        string[] items = { "SCP500", "MicroHID" };
        int gives = 0;
        for (int i = 0; i < 8; i++)
        {
            Game.Wait(360);
            // The backreference \1 requires Bob and Carl to receive the same event index on
            // adjacent lines, so every pick goes to all clients.
            var picks = Regex.Matches(Output, @"-> Bob: RandomEvent.RunEvent\((\d)\)\n-> Carl: RandomEvent.RunEvent\(\1\)");
            Assert.Equal(i + 1, picks.Count);
            int pick = int.Parse(picks[i].Groups[1].Value);
            // Only picks 0 and 1 give an item (SCP500 or MicroHID). Both clients ask for it, and
            // Bob also asks for an AK15, yet the total item count must equal gives and no AK15 may
            // appear, so each event gives one item once.
            if (pick >= 2) continue;
            gives++;
            Game.Send(bob, "RandomEvent", "Give", "AK15");
            foreach (Player client in new[] { bob, carl }) Game.Send(client, "RandomEvent", "Give", items[pick]);
        }
        // Under seed 1, at least one of the 8 picks, but not all of them, must be an item event.
        Assert.InRange(gives, 1, 7);
        Assert.Equal(gives, Players().Sum(p => p.items.Count));
        Assert.DoesNotContain("AK15", Players().SelectMany(p => p.items));
    }

    static Player[] Players() => Object.FindObjectsOfType<Player>();

    [Fact]
    public void SupportArrivalShowsTeamForTenSeconds()
    {
        Start();
        Game.Hook("onSupportRequest", "MTF");
        Assert.Contains("<color=blue>九尾狐</color>\n已进入设施!", Screen);
        Game.Hook("onSupportRequest", "CI");
        Assert.Contains("<color=green>混沌分裂者</color>\n已进入设施!", Screen);
        Game.Wait(10);
        Assert.DoesNotContain("已进入设施", Screen);
        // The second Start reboots the game as a dedicated server, where the support text must go
        // to Bob as a SpawnText call lasting 10 s.
        Start(dedicated: true);
        Game.Join("Bob");
        Game.Hook("onSupportRequest", "MTF");
        Assert.Contains("-> Bob: SupportSpawn.SpawnText(<color=blue>九尾狐</color>\n已进入设施!, 10)", Output);
    }

    [Fact]
    public void ChatOpensWithTAndSendsToEveryone()
    {
        Start();
        Game.Join("Bob");
        Game.Key(KeyCode.T);
        // The 0.1 s wait lets the T key take effect; opening chat must add the textChat lock to
        // both mouse and key locks.
        Game.Wait(0.1f);
        Assert.Contains("textChat", InputController.mouseLocks);
        Assert.Contains("textChat", InputController.keyLocks);
        Game.Type("hello");
        Game.Click("发送");
        // Alice is a Spectator, so her line is tagged 已死亡, and Bob must receive the message with 1
        // as its second argument.
        Assert.Contains("<color=#00FF00>[全体]</color> <color=#DCDCDC>(已死亡)</color> <color=#00EEEE>游戏名</color>: Alice <color=#FFC125>说</color>: hello", Screen);
        Assert.Contains("-> Bob: TextChat.GetMessageClient(hello, 1)", Output);
        // Pressing T again must close chat and clear both locks.
        Game.Key(KeyCode.T);
        Game.Wait(0.1f);
        Assert.Empty(InputController.mouseLocks.Concat(InputController.keyLocks));
    }

    [Fact]
    public void ChatButtonOnAndroidTogglesPanel()
    {
        // On Android, the chat input appears only after the 聊天 button is clicked.
        Start(platform: "Android");
        Assert.DoesNotContain("<input", Screen);
        Game.Click("聊天");
        Assert.Contains("<input", Screen);
        Assert.Contains("textChat", InputController.mouseLocks);
    }

    [Fact]
    public void ChatHidesBannedWordsAndDeadSendersAndKeepsTenLinesForFifteenSeconds()
    {
        Player alice = Start();
        Player bob = Game.Join("Bob");
        alice.SetClass("科比");
        // A message from the dead Bob must not show. Once Bob has a class, sb is masked and the
        // banned word is named.
        Game.Send(bob, "TextChat", "GetMessageServer", "from the dead");
        Assert.DoesNotContain("from the dead", Screen);
        bob.SetClass("科比");
        Game.Send(bob, "TextChat", "GetMessageServer", "你是sb吧");
        Assert.Contains("说</color>: ***(消息包含违禁词:sb)", Screen);
        // Of 11 lines, only the last 10 stay, so line00 drops out. They were sent together, so all
        // are still shown at 14 s and all are gone by 16 s.
        for (int i = 0; i < 11; i++) Game.Send(bob, "TextChat", "GetMessageServer", $"line{i:00}");
        Assert.Equal(10, Regex.Matches(Screen, @"\[全体\]").Count);
        Assert.DoesNotContain("line00", Screen);
        Game.Wait(14);
        Assert.Contains("line10", Screen);
        Game.Wait(2);
        Assert.DoesNotContain("[全体]", Screen);
    }

    [Fact]
    public void HudGreetsLocalPlayer()
    {
        Start();
        Assert.Contains("[<color=green>Alice</color>]欢迎加入<color=yellow>示例服务器!</color>", Screen);
    }

    [Fact]
    public void JoinNoticeTellsEveryoneKeepsFourLinesForTenSeconds()
    {
        Start();
        // Alice's own notice carries the admin tag. Four more joins push it out, which shows only
        // four lines are kept, and each joined client is sent the others' notices.
        Assert.Contains("<color=green>[管理员]</color><color=blue>Alice</color><color=green>已加入服务器!</color>", Screen);
        foreach (string name in new[] { "Bob", "Carl", "Dan", "Eve" }) Game.Send(Game.Join(name), "进服提示", "提示");
        Assert.Contains("-> Bob: 进服提示.SpawnText(<color=blue>Eve</color><color=green>已加入服务器!</color>)", Output);
        Assert.Contains("<color=blue>Bob</color><color=green>已加入服务器!</color>", Screen);
        Assert.DoesNotContain("[管理员]", Screen);
        Game.Wait(10);
        Assert.DoesNotContain("已加入服务器", Screen);
    }

    [Fact]
    public void AdminPanelPageButtonsReachServer()
    {
        Start();
        // The number of Item_ buttons is checked only as a range, 5 to 14. Clicking the last one,
        // and then Press Me X2, must print each label as received on the server.
        int items = Regex.Matches(Screen, @"\[Item_\d+\]").Count;
        Assert.InRange(items, 5, 14);
        Game.Click($"Item_{items - 1}");
        Assert.Contains($"Got from client item: Item_{items - 1}", Output);
        Game.Click("Press Me X2");
        Assert.Contains("Got from client item: PRESSED X2", Output);
    }
}
