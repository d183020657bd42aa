/*
 * Tests that a normal start logs plug-in info, puts a random event before the other rooms and adds
 * one admin panel, and that a dedicated start shows no HUD and spawns classes by tag.
 */
using System.Linq;
using Plugin.Additional;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartReadsInfoAndSpawnsRandomEventFirstThenRoomsAndAdminPanel()
    {
        Start();
        Assert.Contains("Plug-in JalvoMex Classified Core Plugin 1.0.0 (com.JalvoMex.Plugins)", Output);
        Assert.IsType<RandomEvent>(Game.rooms[0]);
        // Eleven distinct room types, counting the random event.
        Assert.Equal(11, Game.rooms.Select(r => r.GetType()).Distinct().Count());
        Assert.Equal("New Panel", Assert.Single(Game.adminPanels).GetName());
    }

    [Fact]
    public void DedicatedServerHasNoHudAndSpawnsClassesByTag()
    {
        // A dedicated start returns null instead of a HUD.
        Assert.Null(Start(dedicated: true));
        Assert.Equal("", Screen.Trim());
        Player bob = Game.Join("Bob");
        bob.SetClass("Guard");
        Assert.True(AtSpawn(bob, "guardSpawn"));
        // The loadout is compared as one string, so item order and the three repeated ammo entries
        // both matter.
        Assert.Equal("UMP45,Cuffer,GuardCard,FirstAid,Ammo.A45,Ammo.A45,Ammo.A45", Items(bob));
        Game.Escape(bob, false);
        Assert.Contains("-> Bob: Guard.SpawnText_NoColor(保安Bob已下班!, 10)", Output);
    }
}
