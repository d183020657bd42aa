/*
 * Checks each plug-in player class after SetClass: its health, its spawn tag, its starting items,
 * what happens on death (the onKill hook, ACES, screen text) and what class it becomes on
 * Game.Escape. Plugin reaches through the PlayerClassProxy that such players hold to the plug-in's
 * own PlayerClass, so the tests can read its IgnoreSCP and CheckpointPass flags.
 */
using System.Linq;
using Akequ.Base;
using Xunit;

public class ClassTests : GameTest
{
    /// <summary>
    /// The cast throws for any player whose class is not a PlayerClassProxy, such as a Spectator,
    /// so call this only after a plug-in SetClass.
    /// </summary>
    static PlayerClass Plugin(Player p) => ((PlayerClassProxy)p.playerClass).pluginClass;

    [Fact]
    public void GuardSpawnsArmedEscapesAndReportsItsKiller()
    {
        Start();
        Player bob = Game.Join("Bob"), carl = Game.Join("Carl");
        bob.SetClass("设施保安");
        Assert.Equal(125, bob.health);
        Assert.True(AtSpawn(bob, "guardSpawn"));
        Assert.Equal("UMP45,Cuffer,GuardCard,FirstAid,Ammo.A45,Ammo.A45,Ammo.A45", Items(bob));
        // 200 damage is more than the 125 health, so Bob dies, and the killer Carl must reach the
        // onKill hook.
        bob.ChangeHealth(new DamageHandler { damage = 200, killer = carl });
        Assert.Contains("Hook onKill(Carl)", Output);
        Assert.Contains("Bob: ragdoll from the model", Output);
        // Escape is checked from the class named Guard: false as the second argument gives
        // MTFLieutenant plus the 下班 text, and true gives ChaosInsurgency.
        bob.SetClass("Guard");
        Game.Escape(bob, false);
        Assert.Equal("MTFLieutenant", bob.playerClass.GetName());
        Assert.Contains("保安Bob已下班!", Screen);
        bob.SetClass("Guard");
        Game.Escape(bob, true);
        Assert.Equal("ChaosInsurgency", bob.playerClass.GetName());
    }

    [Fact]
    public void O5SpawnsWithCardAndEscapesWithoutText()
    {
        Player alice = Start();
        alice.SetClass("O5");
        // Alice, the local player, must receive the O5Card too, not only the joined Bob.
        Assert.Equal("O5Card", Items(alice));
        Player bob = Game.Join("Bob");
        bob.SetClass("O5");
        Assert.Equal(70, bob.health);
        Assert.True(AtSpawn(bob, "scientistSpawn"));
        Assert.Equal("O5Card", Items(bob));
        Game.Escape(bob, false);
        Assert.Equal("MTFLieutenant", bob.playerClass.GetName());
        // Unlike the guard's escape, an O5 escape shows no 下班 text.
        Assert.DoesNotContain("下班", Screen);
    }

    [Fact]
    public void Scp035AnnouncesItselfAndItsDeathWithOrWithoutKiller()
    {
        Start();
        Player bob = Game.Join("Bob"), carl = Game.Join("Carl");
        carl.SetClass("科比");
        bob.SetClass("SCP035");
        Assert.Equal(1300, bob.health);
        Assert.True(AtSpawn(bob, "guardSpawn"));
        Assert.Equal("AK15,Ammo.A762x39,SCP500,Ammo.A762x39,Ammo.A762x39", Items(bob));
        Assert.Contains("玩家Bob已成为<color=red>SCP-035</color>", Screen);
        Assert.True(Plugin(bob).IgnoreSCP() && Plugin(bob).CheckpointPass());
        // An instant kill by Carl, whose class is 科比, must put "by 科比" into the ACES line. The
        // second death below has no killer, so its line ends at "unspecified" and onKill must
        // appear only once across both deaths.
        bob.ChangeHealth(new DamageHandler { instant = true, killer = carl });
        Assert.Contains("ACES: SCP 0 3 5 terminated successfully termination cause unspecified by 科比 (0.4, 0.3)", Output);
        Assert.Contains("Hook onKill(Carl)", Output);
        Assert.Contains("SCP-035: 我还会回来的!!!", Screen);
        bob.SetClass("SCP035");
        bob.ChangeHealth(new DamageHandler { damage = 5000 });
        Assert.Contains("termination cause unspecified (0.4, 0.3)", Output);
        Assert.Single(Output.Split('\n'), l => l.StartsWith("Hook onKill"));
    }

    [Fact]
    public void Scp181SpawnsAsClassDAndEscapesToChaosOrCadet()
    {
        Start();
        Player bob = Game.Join("Bob");
        bob.SetClass("SCP181");
        Assert.Equal(120, bob.health);
        Assert.True(AtSpawn(bob, "classDSpawn"));
        Assert.Equal("JanitorCard", Items(bob));
        Assert.True(Plugin(bob).CheckpointPass());
        // An escape with false runs onClassDEscape and gives ChaosInsurgency, while true gives
        // MTFCadet.
        Game.Escape(bob, false);
        Assert.Contains("Hook onClassDEscape(Bob)", Output);
        Assert.Equal("ChaosInsurgency", bob.playerClass.GetName());
        bob.SetClass("SCP181");
        Game.Escape(bob, true);
        Assert.Equal("MTFCadet", bob.playerClass.GetName());
    }

    [Fact]
    public void Scp3035EscapesIntoAnScp()
    {
        Start();
        Player bob = Game.Join("Bob");
        bob.SetClass("SCP3035");
        Assert.Equal(200, bob.health);
        Assert.True(AtSpawn(bob, "classDSpawn"));
        Assert.Empty(bob.items);
        Game.Escape(bob, false);
        // The new class is drawn at random from the listed SCP names.
        Assert.Contains(bob.playerClass.GetName(), new[] { "SCP173", "SCP096", "SCP049", "SCP106", "SCP939", "SCP999", "SCP-035" });
    }

    [Fact]
    public void KobeSpawnsWithMtfLoadout()
    {
        Start();
        Player bob = Game.Join("Bob");
        bob.SetClass("科比");
        Assert.Equal(160, bob.health);
        Assert.True(AtSpawn(bob, "mtfSpawn"));
        Assert.Equal("UMP45,Cuffer,FragGrenade,FlashGrenade,Radio,MTFOperativeCard,Ammo.A45,Ammo.A45,Ammo.A45", Items(bob));
    }

    [Fact]
    public void SsTrooperSpawnsInGermanTeam()
    {
        Player alice = Start();
        alice.SetClass("党卫军");
        Player bob = Game.Join("Bob");
        bob.SetClass("党卫军");
        // The local player and a joined player must get the same loadout.
        Assert.Equal(Items(bob), Items(alice));
        Assert.Equal(160, bob.health);
        Assert.True(AtSpawn(bob, "mtfSpawn"));
        Assert.Equal("德意志", bob.playerClass.GetTeamID());
    }

    [Fact]
    public void HitlerSummonsSpectatorsOnceEvery180Seconds()
    {
        Player alice = Start();
        Player[] others = Enumerable.Range(0, 5).Select(i => Game.Join("P" + i)).ToArray();
        others[0].SetClass("科比");
        alice.SetClass("希特勒");
        Assert.Equal(200, alice.health);
        Assert.True(AtSpawn(alice, "classDSpawn"));
        Assert.Equal("O5Card,SCP500", Items(alice));
        // Summoning must turn only the Spectators (others 1 to 4) into 党卫军 and leave others[0],
        // who is 科比, as he is.
        Game.Click("召唤党卫军");
        Assert.Equal("科比", others[0].playerClass.GetName());
        Assert.All(others.Skip(1), p => Assert.Equal("党卫军", p.playerClass.GetName()));
        others[1].SetClass("Spectator");
        // The cooldown is 180 s: a click after 179 s does nothing, and after 180.1 s it works
        // again. Once Alice is no longer 希特勒, the button must be gone.
        Game.Wait(179);
        Game.Click("召唤党卫军");
        Assert.IsType<Spectator>(others[1].playerClass);
        Game.Wait(1.1f);
        Game.Click("召唤党卫军");
        Assert.Equal("党卫军", others[1].playerClass.GetName());
        alice.SetClass("Spectator");
        Assert.DoesNotContain("召唤党卫军", Screen);
    }

    [Fact]
    public void TutorialRoleTakesNoDamageButReportsIt()
    {
        Player alice = Start();
        Player bob = Game.Join("Bob");
        alice.SetClass("教程角色");
        Assert.Equal(1, alice.health);
        // Health stays at 1 through both normal and instant damage, yet the onKill hook still
        // receives the killer and the 50 damage.
        alice.ChangeHealth(new DamageHandler { damage = 50, killer = bob });
        alice.ChangeHealth(new DamageHandler { instant = true });
        Assert.Equal(1, alice.health);
        Assert.Contains("Hook onKill(Bob, 50)", Output);
        Assert.True(Plugin(alice).IgnoreSCP() && Plugin(alice).CheckpointPass());
    }
}
