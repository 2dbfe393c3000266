using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start does: each line is clicked or typed, then 10 s of frames run.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts from a freshly built scene;
    /// the brief run lets the first frames pass before any line is input.
    /// </summary>
    public GameTests()
    {
        Scene.Build();
        Program.Run(0.1f);
    }

    /// <summary>
    /// Every line gets its own 10 s of game time before the next, so tests that must act in the
    /// middle of a move call Program.Input and Program.Run directly instead.
    /// </summary>
    static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Input(line);
            Program.Run(10);
        }
    }

    static DroneController Drone => DroneController.active;
    static World Base => Game.instance.worlds[0].world;
    static string ConsoleText => OutputController.instance.textField.text;

    static Interactible At(int x, int z) => Base.interactableMap[Base.GetIndex(x, z)];

    /// <summary>
    /// The second world lies 100 units along x (the jump test lands at x 102), so x % 100 gives the
    /// tile column in any world: 102 becomes 2. A yaw of 359.8 rounds to 360, and the modulo turns
    /// that into the 0 a caller passes.
    /// </summary>
    static void AssertTile(int x, int z, int heading)
    {
        Vector3 p = Drone.transform.position;
        Assert.Equal((x, z, heading), (Mathf.RoundToInt(p.x) % 100, Mathf.RoundToInt(p.z), Mathf.RoundToInt(Drone.transform.rotation.eulerAngles.y) % 360));
    }

    [Fact]
    public void CreationLabelsShowCapacityFillAndCost()
    {
        Play("/Color", "/Advanced", "/Hammer", "/Capacity 40");
        DroneCreationController creator = Object.FindObjectsOfType<DroneCreationController>().Single();
        Assert.Equal("Capacity: 40 kJ", creator.capacityText.text);
        // The fill slider's maximum follows capacity, so fill 50 drops to 40.
        Assert.Equal("Fill: 40 kJ  (100%)", creator.fillText.text);
        // The expected cost is written as a sum of parts, 109 kJ in all.
        Assert.Equal("Create New Drone (" + (20 + 30 + 15 + 4 + 40) + " kJ)", creator.createButtonText.text);
    }

    [Fact]
    public void CreatePlacesANamedDroneOnTheFirstSpawnTileAndShowsIt()
    {
        Play("/Create");
        // The name is VAC, two capital letters and a number from 10 to 99.
        Assert.Matches("^VAC[A-Z]{2}[1-9][0-9]$", Drone.name);
        Assert.Equal(new[] { Drone }, Game.instance.drones);
        AssertTile(1, 1, 0);
        Assert.Equal((50, 100), (Drone.joules, Drone.jouleCapacity));
        Assert.Equal(GameView.DroneControl, Game.instance.currentView);
        Assert.Equal(0, World.currentWorldIndex);
    }

    [Fact]
    public void CreationIsRefusedOnceEverySpawnTileIsTakenAndTheErrorShowsInTheBackupFieldForTwoSeconds()
    {
        // Three creations succeed and fill every spawn tile; the fourth is refused.
        Play("/Create", "/New Drone", "/Create", "/New Drone", "/Create", "/New Drone", "/Create");
        Assert.Equal(3, Game.instance.drones.Count);
        Text backup = OutputController.instance.backupField;
        Assert.Equal("<color=#ff0000ff>No free spawn tile</color>", backup.text);
        // The console is hidden and game time is paused until a drone is selected again.
        Program.Input("/VAC");
        // After 1.5 s the message still shows and after 2.5 s it is gone, bracketing its two
        // seconds.
        Program.Run(1.5f);
        Assert.True(backup.enabled);
        Program.Run(1);
        Assert.False(backup.enabled);
    }

    [Fact]
    public void AnEmptyDroneIsGreyAndUnclickableUntilRefuelled()
    {
        // The first drone is a refueler with the default fill of 50 kJ; the second is created with
        // fill 0.
        Play("/Refueler", "/Create", "/New Drone", "/Cable", "/Fill 0", "/Create");
        DroneController empty = Drone, refueler = Game.instance.drones[0];
        Text entry = Object.FindObjectsOfType<DroneSelectionController>().Single(e => e.dc == empty).GetComponent<Text>();
        // The entry reads name, world name and charge, separated by bars.
        Assert.Equal(empty.name + "|Base|0kJ", entry.text);
        Assert.Equal(Color.gray, entry.color);

        // Clicking the empty drone's grey entry leaves the refueler in control.
        Play("/" + refueler.name, "/" + empty.name);
        Assert.Same(refueler, Drone);
        // The refueler stands on (1, 1) and the empty drone on (2, 1), so rt faces it for 1 kJ;
        // transfer 10 then moves 10 kJ across, leaving 50 - 1 - 10 = 39.
        Play("rt", "transfer 10", "/" + empty.name);
        Assert.Same(empty, Drone);
        Assert.Equal((10, 50 - 1 - 10), (empty.joules, refueler.joules));
        Assert.Equal(Color.white, entry.color);

        // A drone taken off the register loses its entry; one made later gets its own.
        Game.instance.drones.Remove(refueler);
        Play("/New Drone", "/Create");
        // The entries, in order, must name exactly the drones still registered.
        Assert.Equal(Game.instance.drones, Object.FindObjectsOfType<DroneSelectionController>().Select(e => e.dc));
    }

    [Fact]
    public void EachViewShowsItsObjectsAndGameTimeRunsOnlyInDroneControl()
    {
        ToggleUI views = Object.FindObjectsOfType<ToggleUI>().Single();
        Play("/Create");
        Assert.All(views.toDisplayOnControl, go => Assert.True(go.activeSelf));
        Assert.False(views.toDisplayOnCreation[0].activeSelf);
        Assert.Equal(1, Time.timeScale);

        Play("/New Drone");
        Assert.Equal(GameView.DroneCreation, Game.instance.currentView);
        Assert.All(views.toDisplayOnCreation, go => Assert.True(go.activeSelf));
        Assert.False(views.toDisplayOnControl[0].activeSelf);
        // Game time runs at full speed in drone control and stops entirely in creation.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void FusionReactorRechargesOneKilojoulePerSecondUpToCapacity()
    {
        Play("/FusionReactor", "/Fill 90");
        Program.Input("/Create");
        Program.Run(5);
        // At 1 kJ/s, five seconds add about 5 kJ to 90; the range allows for the frame in which
        // charging starts.
        Assert.InRange(Drone.joules, 94, 95);
        Program.Run(10);
        // Ten more seconds would reach 105, but the charge stops at the 100 kJ capacity.
        Assert.Equal(100, Drone.joules);
    }

    [Fact]
    public void TankBarFollowsTheChargeAndWarpsSpin()
    {
        Play("/Create");
        Transform tank = Drone.GetComponentInChildren<EnergyTankController>().transform;
        // Half charge, 50 of 100 kJ, scales the bar to half its width.
        Assert.Equal(0.5f, tank.localScale.x);
        Assert.Equal(-0.1f, tank.localPosition.x, 4);

        Transform warp = Object.FindObjectsOfType<GentleSpin>().Single().transform;
        float heading = warp.rotation.eulerAngles.y;
        Program.Run(2);
        // The warp turns 5 degrees per second, so 2 s adds 10; the modulo keeps the expected value
        // within 0..360, as eulerAngles is.
        Assert.Equal((heading + 10) % 360, warp.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void WorldIsGeneratedFromItsLayout()
    {
        Play("/Create");
        Assert.Equal(World.BlockMask.Wall, Base.blocked[Base.GetIndex(0, 3)]);
        Assert.Equal(World.BlockMask.None, Base.blocked[Base.GetIndex(2, 3)]);
        Assert.Equal(new[] { Base.GetIndex(3, 5) }, Base.warpTiles);
        Assert.Equal(World.BlockMask.Warp, Base.blocked[Base.GetIndex(3, 5)]);
        Assert.Equal(("Battery", 50), (At(1, 3).name, At(1, 3).joules));
        Assert.True(At(5, 3).pickupable);
        // Blue turns decorations: a quarter turn per step of x + z here.
        Assert.Equal(180, At(3, 3).transform.rotation.eulerAngles.y, 3);
        // The second world stays empty until a drone jumps to it, as the jump test shows.
        Assert.Null(Game.instance.worlds[1].world);
    }

    [Fact]
    public void ConsoleKeepsColouredLinesWithinMaxLines()
    {
        Play("/Create", "fd");
        // Each console line starts with a newline, and a typed command is echoed in grey.
        Assert.Equal("\n<color=#999999ff>fd</color>", ConsoleText);
        Play("help", "help", "foo");
        string[] lines = ConsoleText.Split('\n');
        // Two help listings and an error overflow the console, so the oldest lines go and exactly
        // 30 remain, the newest last.
        Assert.Equal(30, lines.Length);
        Assert.Equal("<color=#ff0000ff>Unknown Command: foo. Input 'help' to receive assistance.</color>", lines.Last());
        Assert.Contains("<color=#ffffffff>transfer [amount] *kJ</color>", lines);
    }

    [Fact]
    public void MovesAndTurnsAsTypedAndAWallStopsAMove()
    {
        Play("/Create", "fd 2 rt fd");
        // From (1, 1) facing +z, fd 2 reaches (1, 3), rt turns to 90 (+x) and fd lands on (2, 3).
        AssertTile(2, 3, 90);
        Play("lt fd 9");
        AssertTile(2, 5, 0);
        Assert.EndsWith("<color=#ff0000ff>Path blocked</color>", ConsoleText);
        // fd 9 moves two tiles before the wall stops it at (2, 5), yet all 9 kJ are taken: 4 for
        // the first line plus 1 + 9 here leaves 36.
        Assert.Equal(50 - 4 - 10, Drone.joules);
    }

    [Fact]
    public void AnotherDroneBlocksAMoveAndBackwardsIsFree()
    {
        Play("/Create", "/New Drone", "/Create", "lt fd");
        // The second drone spawns on (2, 1), so after lt its move toward (1, 1) runs into the
        // first drone.
        AssertTile(2, 1, 270);
        Assert.Contains("Path blocked", ConsoleText);
        Play("fd -1");
        // A negative distance moves backwards, along +x here, without changing the heading.
        AssertTile(3, 1, 270);
    }

    [Fact]
    public void AnActionTheTankCantPayIsRefusedWithTheRestOfTheQueue()
    {
        Play("/Fill 3", "/Create", "fd 5 rt");
        Assert.EndsWith("<color=#ff0000ff>Not enough energy: 5 kJ needed</color>", ConsoleText);
        AssertTile(1, 1, 0);
        // fd 5 alone needs more than the 3 kJ in the tank, and rt is dropped with it although 3 kJ
        // would pay for a turn; neither position nor charge changes.
        Assert.Equal(3, Drone.joules);
    }

    [Fact]
    public void StopEndsTheRunningMoveWhereItIsAndDropsTheQueue()
    {
        Play("/Advanced", "/Create");
        Program.Input("fd 4 rt");
        Program.Run(0.6f);
        Play("stop");
        // 0.6 s in, the drone is partway along; stop leaves it between z 2 and 2.5 instead of
        // finishing the four tiles.
        Assert.InRange(Drone.transform.position.z, 2f, 2.5f);
        Assert.Equal(0, Drone.transform.rotation.eulerAngles.y);
        // Only the 4 kJ for fd 4 is gone; rt never runs, so the heading stays 0.
        Assert.Equal(50 - 4, Drone.joules);
        // Between tiles the drone marks both; its own mark does not block it.
        Play("fd");
        Assert.InRange(Drone.transform.position.z, 3f, 3.5f);
    }

    [Fact]
    public void StopAndLightNeedAnAdvancedCpu()
    {
        Play("/Create", "light stop");
        // Each refused command writes the message once, so splitting on it gives three pieces for
        // two messages.
        Assert.Equal(2, ConsoleText.Split("Requires an advanced CPU").Length - 1);
        Assert.False(Drone.GetComponentInChildren<Light>().enabled);
    }

    [Fact]
    public void HelpUnknownWordsLightAndRenderAnswer()
    {
        Play("/Advanced", "/Create", "help", "foo", "light render");
        Assert.Contains("<color=#ffffffff>fd [distance]   | *kJ</color>", ConsoleText);
        Assert.Contains("<color=#ff0000ff>Unknown Command: foo.", ConsoleText);
        Assert.True(Drone.GetComponentInChildren<Light>().enabled);
        // Of help, foo, light and render, only 1 kJ is spent in all.
        Assert.Equal(50 - 1, Drone.joules);
    }

    [Fact]
    public void CableChargesFromTheBatteryAndDepositGivesBack()
    {
        Play("/Create", "fd", "charge", "deposit 5");
        Assert.Equal(5, At(1, 3).joules);
        // fd costs 1; charge takes all 50 kJ from the battery (99 still fits under the 100 kJ
        // capacity); deposit 5 gives 5 back, leaving 94 in the drone and 5 in the battery.
        Assert.Equal(49 + 50 - 5, Drone.joules);
    }

    [Fact]
    public void GrabbersInspectPickUpAndDrop()
    {
        Play("/Grabbers", "/Create", "fd", "inspect", "rt fd 4 lt");
        Assert.Contains("<color=#ffffffff>Battery: 50 kJ, cable</color>", ConsoleText);
        Interactible crate = At(5, 3);
        Play("pickup", "rt drop");
        // Once carried, the crate no longer occupies its tile in the map.
        Assert.Null(At(5, 3));
        Assert.EndsWith("<color=#ff0000ff>Cannot drop here</color>", ConsoleText);
        Play("lt lt drop");
        // The drop puts the crate into the map at (4, 2), moves it onto that tile and empties the
        // drone's hands.
        Assert.Same(crate, At(4, 2));
        Assert.Equal(new Vector3(4, 0, 2), crate.transform.position);
        Assert.Null(Drone.carried);
    }

    [Fact]
    public void HammerCrushesTheRockAndAMissingToolIsRefused()
    {
        Play("/Hammer", "/Create", "rt fd 2 lt fd", "charge", "crush");
        Assert.Contains("<color=#ff0000ff>Requires a cable</color>", ConsoleText);
        // The rock is replaced by an instantiated Rubble, whose name carries the (Clone) suffix.
        Assert.Equal("Rubble(Clone)", At(3, 3).name);
        // The moves cost 5 kJ and the commands after them 5 more.
        Assert.Equal(50 - 5 - 5, Drone.joules);
    }

    [Fact]
    public void JumpOnAWarpOpensTheSelectionAndAClickLandsTheDroneInThatWorld()
    {
        Play("/Create", "jump");
        Assert.EndsWith("<color=#ff0000ff>No warp here</color>", ConsoleText);
        // fd 4 rt fd 2 costs 7 kJ and ends on (3, 5), the base's only warp tile.
        Play("fd 4 rt fd 2", "jump");
        Assert.Equal(GameView.WarpSelection, Game.instance.currentView);
        Assert.Equal("20 kJ", Object.FindObjectsOfType<WorldSelectionController>()[1].cost.text);

        Play("/Ridge");
        Assert.Equal(GameView.DroneControl, Game.instance.currentView);
        // The drone lands on tile (2, 2) of the second world, 100 units along x, having paid 7 for
        // the moves and the 20 kJ shown as the jump cost.
        Assert.Equal(new Vector3(102, 0, 2), Drone.transform.position);
        Assert.Equal(50 - 7 - 20, Drone.joules);
        Assert.Equal(1, World.currentWorldIndex);
        // Only the world the drone is in stays active.
        Assert.False(Base.gameObject.activeSelf);
        Assert.True(Game.instance.worlds[1].world.gameObject.activeSelf);
    }
}
