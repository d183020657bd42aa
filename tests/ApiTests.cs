/*
 * Checks the plug-in's ClassifiedCore.API calls and the JalvoMex and 娱乐 helpers against the game.
 * Each test first calls Start, which boots the game with Alice as the local player, then inspects
 * Output, a log file, player classes, positions or health. GameTest seeds Random before each test,
 * so random draws repeat from run to run.
 */
using System.Collections.Generic;
using System.Linq;
using ClassifiedCore.API;
using JalvoMex;
using UnityEngine;
using Xunit;
using Debug = ClassifiedCore.API.Debug;

public class ApiTests : GameTest
{
    [Fact]
    public void DebugLogPrintsTaggedLineAndLogInFileWritesMessageUnderTag()
    {
        Start();
        Debug.Log("hello");
        // Debug.Log must print a bracketed prefix ending in ClassifiedCore ahead of the message,
        // while LogInFile writes "[tag] message" into the named file.
        Assert.Matches(@"\[.+ ClassifiedCore\] hello", Output);
        Debug.LogInFile("api.log", "the message", "TAG");
        Assert.Contains("[TAG] the message", Log("api.log"));
    }

    [Fact]
    public void AddAcesPutsMessageOnAcesWithItsGlitch()
    {
        Start();
        GameAPI.AddACES("attention");
        // AddACES must print the message followed by the glitch pair (0.2, 0.1) that the call
        // sends with it.
        Assert.Contains("ACES: attention (0.2, 0.1)", Output);
    }

    [Fact]
    public void HookAddHandlerGetsHookRunArguments()
    {
        Start();
        var got = new List<object>();
        GameAPI.HookAdd("onTest", args => got.Add(args));
        GameAPI.HookRun("onTest", 1, "two");
        // The params passed to HookRun reach the handler as one object[] of both values, so got
        // holds exactly one entry.
        Assert.Equal(new object[] { 1, "two" }, Assert.Single(got));
    }

    [Fact]
    public void ChangeAllDoorStateSetsEveryDoor()
    {
        Start();
        GameAPI.ChangeAllDoorState(true);
        Assert.All(Object.FindObjectsOfType<Door>(), d => Assert.True(d.state));
        GameAPI.ChangeAllDoorState(false);
        Assert.All(Object.FindObjectsOfType<Door>(), d => Assert.False(d.state));
    }

    [Fact]
    public void MouseLockAndRemoveMouseLockShareOneKey()
    {
        Start();
        GameAPI.MouseLock();
        // Both calls must use the same lock key; otherwise RemoveMouseLock would leave the lock
        // set and mouseLocks would not be empty.
        Assert.Contains("ClassifiedCore_MouseLock", InputController.mouseLocks);
        GameAPI.RemoveMouseLock();
        Assert.Empty(InputController.mouseLocks);
    }

    [Fact]
    public void RangeGivesMinToMaxLessOne()
    {
        // Three hundred draws of Range(2, 5) must hit 2, 3 and 4 and never 5, which shows that max
        // is exclusive.
        var seen = Enumerable.Range(0, 300).Select(_ => Other.Range(2, 5)).Distinct().OrderBy(n => n);
        Assert.Equal(new[] { 2, 3, 4 }, seen);
    }

    [Fact]
    public void PlayerLookUpsWorkWithVanillaClassesPresent()
    {
        // Alice is still a Spectator with no proxy, so her proxy is null and her point has x 0.
        // Bob, the second player to join, gets short ID 2.
        Player alice = Start();
        Player bob = Game.Join("Bob");
        bob.SetClass("科比");
        Assert.Equal(2, Players.GetShortID(bob));
        Assert.Equal(bob.accountUID, Players.GetLongID(bob));
        Assert.Same(alice, Players.GetLocalPlayer());
        Assert.Equal(new[] { alice, bob }, Players.GetAllPlayer());
        Assert.Null(Players.GetPlayerClassProxy(alice));
        Assert.Equal("科比", Players.GetPlayerClassProxy(bob).GetName());
        Assert.Equal(new[] { "Spectator", "科比" }, Players.GetAllPlayerClass());
        Assert.Equal(bob.transform.position.x, Players.GetPlayerPoint(bob).x);
        Assert.Equal(new[] { 0f, bob.transform.position.x }, Players.GetAllPlayerPoint().Select(p => p.x));
    }

    [Fact]
    public void PlayerTeleportPutsPlayerOnAnotherOrOnARandomPlayer()
    {
        Player alice = Start();
        Player bob = Game.Join("Bob");
        bob.SetClass("科比");
        Players.PlayerTeleport(alice, bob);
        Assert.Equal(bob.transform.position.x, alice.transform.position.x);
        Player carl = Game.Join("Carl");
        // With no target given, Carl is moved to some player's spot, so he lands on x 0 or on
        // Bob's x.
        Players.PlayerTeleport(carl);
        Assert.Contains(carl.transform.position.x, new[] { 0f, bob.transform.position.x });
    }

    [Fact]
    public void ChangeHealthLowersHealthByDamage()
    {
        Player alice = Start();
        alice.SetClass("Guard");
        // A Guard starts with 125 health, so 30 damage leaves 95.
        Players.ChangeHealth(alice, 30);
        Assert.Equal(95, alice.health);
    }

    [Fact]
    public void JalvoMexDebugLogFillsFormat()
    {
        // %N must become JalvoMex, %F the tag and %MSG the message, and %H must be replaced by
        // some value rather than left in the line.
        JalvoMex.Debug debug = new JalvoMex.Debug { Format = "%N|%F|%MSG|%H" };
        string line = debug.Log("msg", "TAG");
        Assert.StartsWith("JalvoMex|TAG|msg|", line);
        Assert.DoesNotContain("%H", line);
    }

    [Fact]
    public void GetRandomPlayerDrawsDistinctPlayersFromAllPlayers()
    {
        Start();
        for (int i = 0; i < 11; i++) Game.Join("P" + i);
        var seen = new HashSet<Player>();
        for (int n = 0; n < 200; n++)
        {
            // n % 12 asks for 0 to 11, and each draw must return n % 12 + 1 distinct players; for
            // example, n = 5 gives 6. Over 200 draws, all 12 players (Alice plus 11) must turn up.
            Player[] drawn = 娱乐.GetRandomPlayer(n % 12);
            Assert.Equal(n % 12 + 1, drawn.Distinct().Count());
            seen.UnionWith(drawn);
        }
        Assert.Equal(12, seen.Count);
    }

    [Fact]
    public void Scp173EscapeLogsTurnsEveryoneAndRunsHooks()
    {
        Start();
        Game.Join("Bob").SetClass("科比");
        // Every player, including Bob as 科比, must become SCP173, and the onAWStart and
        // onAWPanelPress hooks must both run.
        娱乐._173逃亡("Alice");
        Assert.Contains("[173逃亡] Alice开启了173大逃亡!", Log("娱乐.log"));
        Assert.Equal(new[] { "SCP173", "SCP173" }, Players.GetAllPlayerClass());
        Assert.Contains("Hook onAWStart(100.9)", Output);
        Assert.Contains("Hook onAWPanelPress()", Output);
    }

    [Fact]
    public void MtfVsChaosSplitsPlayersInHalves()
    {
        Start();
        for (int i = 0; i < 4; i++) Game.Join("P" + i);
        娱乐.MTFvsChaos("Alice");
        Assert.Contains("[MTFvsChaos] Alice开启了MTFvsChaos", Log("娱乐.log"));
        // Five players are split 2 to 3: the first two become MTFCommander and the last three
        // ChaosInsurgency.
        Assert.Equal(new[] { "MTFCommander", "MTFCommander", "ChaosInsurgency", "ChaosInsurgency", "ChaosInsurgency" }, Players.GetAllPlayerClass());
    }

    [Fact]
    public void Scp049OutbreakTurnsAFifthAndOneMore()
    {
        Start();
        for (int i = 0; i < 9; i++) Game.Join("P" + i);
        娱乐._049生化危机("Alice");
        Assert.Contains("[049生化危机] Alice开启了049生化危机!", Log("娱乐.log"));
        // With ten players (Alice plus 9), a fifth is 2, and one more makes 3 SCP049s.
        Assert.Equal(3, Players.GetAllPlayerClass().Count(c => c == "SCP049"));
    }
}
