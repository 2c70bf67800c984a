using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

// The game scene in play mode.
public class PlayTests
{
    [Fact]
    public void LevelLoadsFromTheAndroidAssetWithTheRobotAtTheSavedCheckpointAndTheLevelColours()
    {
        string levels = Directory.CreateTempSubdirectory().FullName;
        Level(levels, 2, Robot(0, 0), O("S001", 1, 0), O("S002", 5, 0));
        using Game g = new Game(null, levels);
        g.Data.setLevel(2);
        g.Data.setSaveState(2, 1);
        g.Run("scene 3", "frames 10");
        Assert.False(File.Exists(g.Dir + "/lvl2.json"));
        Assert.Equal(5, g.Pos("A001").x, 3);
        Assert.Equal(gameCamera.hexToColor("1AAC85FF"), g.Get<Camera>("GameCamera").backgroundColor);
        Directory.Delete(levels, true);
    }

    [Fact]
    public void ArrowKeysAndButtonsTurnTheWheelMotor()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0));
        g.Run("hold left", "frames 2");
        Assert.Equal(500, g.Get<HingeJoint>("P002").motor.targetVelocity);
        g.Run("release left", "hold right", "frames 2");
        Assert.Equal(-500, g.Get<HingeJoint>("P002").motor.targetVelocity);
        g.Run("release right", "frames 1");
        Assert.Equal(0, g.Get<HingeJoint>("P002").motor.targetVelocity);
        g.Run("press GameCanvas playerBtnLeft true", "frames 1");
        Assert.Equal(500, g.Get<HingeJoint>("P002").motor.targetVelocity);
    }

    [Fact]
    public void UseWorksOnlyTheSwitchNearTheRobotAndTheUseButtonShowsInsideAUseArea()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0), O("X001", 0, 0, C("P010", 0.5, 0), C("P011", 1.5, 0)),
            O("X001", 10, 0, C("P010", 10.5, 0), C("P011", 11.5, 0)), O("S005", 3, 0));
        Assert.Contains("play switch", g.Run("key a", "frames 30"));
        Assert.True(g.Pos("P011").y > 0.05f);
        Assert.Equal(0, g.Pos("P011", 2).y);
        g.Run("move A001 10 0", "press GameCanvas playerBtnUse true", "frames 30");
        Assert.True(g.Pos("P011", 2).y > 0.05f);
        g.Run("enter S005 P001");
        Assert.True(g.Get<Image>("BtnUse").enabled);
        g.Run("exit S005 P001");
        Assert.False(g.Get<Image>("BtnUse").enabled);
    }

    [Fact]
    public void PlatesPlungersTurnersMoversAndPlatformsMove()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0), O("X002", 2, 0, C("P012", 2, 0), C("P011", 3, 0)),
            O("X005", 5, 0, C("P012", 5, 0), C("P016", 5.5, 0)), O("X006", 7, 0, C("P012", 7, 0), C("P017", 7.5, 0)),
            O("X003", 0, 0, C("P010", 0.5, 0), C("P013", 1, 1), C("P014", 2, 1)), O("X004", 10, 0, C("P015", 10, 0), C("P014", 11, 0)));
        Assert.Equal(-30, g.Get<HingeJoint>("P017").motor.targetVelocity);
        g.Run("enter P012 P001", "enter P012#2 P001", "enter P012#3 P001", "key a", "frames 30");
        Assert.True(g.Pos("P011").y > 0.05f);
        Assert.True(g.Pos("P016").y < 0);
        Assert.Equal(30, g.Get<HingeJoint>("P017").motor.targetVelocity);
        Assert.True(g.Get<ConfigurableJoint>("P013").connectedAnchor.x > 1.05f);
        Assert.True(g.Get<ConfigurableJoint>("P015").connectedAnchor.x > 10.05f);
    }

    [Fact]
    public void LaserBeamIsDrawnAndTheSpinnerTurns()
    {
        using Game g = new Game();
        g.Play(O("X007", 15, 0, C("P018", 15, 0)));
        LineRenderer beam = g.Get<LineRenderer>("P041");
        Assert.True(beam.enabled);
        Assert.True(beam.points[0] == new Vector3(15, 0, 0) && beam.points[1] == new Vector3(115, 0, 0));
        float turn = g.Obj("P040").transform.localRotation.z;
        g.Run("frames 1");
        Assert.NotEqual(turn, g.Obj("P040").transform.localRotation.z);
    }

    [Fact]
    public void PortalsCopyTheRobotToTheOtherPortalAndLogicCubesTurnWhenTapped()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0), O("X008", 2, 0, C("P020", 2, 0), C("P020", 8, 0)), O("X009", 12, 0, C("P021", 12, 0), C("P021", 13, 0)));
        Assert.Contains("play portal", g.Run("enter P020 P001"));
        Assert.Equal(8, g.Pos("A001(Clone)").x, 3);
        Assert.Contains("play logic", g.Run("click P021"));
        Assert.Equal(90, g.Obj("X009").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void ColourLockOpensOnlyWithAllThreeCratesOnTheirSensors()
    {
        using Game g = new Game();
        g.Play(O("X010", 18, 0, C("P031", 18, 0), C("P032", 18.5, 0), C("P033", 19, 0), C("P034", 19.5, 0)),
            O("M002", 18, 1), O("M003", 18.5, 1), O("M004", 19, 1));
        g.Run("enter P031 M002", "enter P032 M003", "enter P033 M002", "frames 30");
        Assert.Equal(0, g.Pos("P034").y);
        Assert.Contains("play door", g.Run("enter P033 M004", "frames 30"));
        Assert.True(g.Pos("P034").y > 0.05f);
    }

    [Fact]
    public void GlassShattersOnAHardHitAndHitsMakeTheirSounds()
    {
        using Game g = new Game();
        g.Play(O("W002", 0, 0), O("M001", 2, 0), O("W015", 4, 0));
        Assert.Equal("", g.Run("hit W002 0.5", "frames 1"));
        Assert.Equal("play shatter", g.Run("hit W002 5", "frames 1"));
        Assert.Null(g.Obj("W002"));
        Assert.NotNull(g.Obj("PART-W002(Clone)"));
        Assert.Equal("play crateThud", g.Run("hit M001 2"));
        Assert.Equal("play bounce", g.Run("hit W015 2"));
        Assert.DoesNotContain("exception", g.Run(Enumerable.Repeat("hit W015 2", 100).ToArray()));
    }

    [Fact]
    public void CheckpointIsSavedAndRestartsThereUntilTheCheckpointButton()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0), O("S001", 1, 0), O("S002", 5, 0));
        Assert.Equal(1, g.Pos("A001").x, 3);
        g.Run("enter S002 P001");
        Assert.Equal(1, g.Data.getSaveState());
        Assert.Contains("scene 3", g.Run("press GameCanvas BtnRestart", "frames 40"));
        Assert.Equal(5, g.Pos("A001").x, 3);
        g.Run("press GameCanvas BtnCheckpoint", "frames 40");
        Assert.Equal(0, g.Data.getSaveState());
        Assert.Equal(1, g.Pos("A001").x, 3);
    }

    [Fact]
    public void ExitCompletesTheLevelAndFadesToTheMenuOrOpensTheRateAndFinishPanels()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0), O("S003", 2, 0));
        Assert.Contains("play doorExit", g.Run("enter S003 P001"));
        Assert.Equal("C", g.Data.getLevelState(1));
        Assert.Equal("A", g.Data.getLevelState(2));
        Assert.Contains("scene 2", g.Run("frames 120"));
        foreach (int level in new[] { 3, 13 })
        {
            g.Data.setLevel(level);
            g.Level(level, Robot(0, 0), O("S003", 2, 0));
            g.Run("scene 3", "frames 10");
            Assert.DoesNotContain("scene", g.Run("enter S003 P001", "frames 120"));
            Assert.True(g.Obj(level == 3 ? "RatePanel" : "FinishPanel").activeInHierarchy);
        }
    }

    [Fact]
    public void StorySensorTypesItsTextOnce()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0), O("S004", 2, 0));
        string line = File.ReadAllLines(Path.Combine(Scenes.DataDir, "scread", "lvl1.txt"))[0];
        Assert.Contains("play screadStart", g.Run("enter S004 P001", "frames 1"));
        Assert.Equal(line.Substring(0, 1), g.Get<Text>("ScreadTxt").text);
        Assert.Contains("play scread", g.Run("frames 60"));
        Assert.Equal(line, g.Get<Text>("ScreadTxt").text);
        Assert.DoesNotContain("screadStart", g.Run("enter S004 P001"));
    }

    [Fact]
    public void CameraFollowsTheRobotViewsPansAndZooms()
    {
        using Game g = new Game();
        g.Play(Robot(3, 0), O("S018", 6, 2));
        g.Run("frames 300");
        Assert.Equal(0.6f, g.Pos("GameCameraObject").x, 1);
        Assert.False(g.Get<Camera>("GameCamera").orthographic);
        g.Run("enter S018 P001");
        Assert.Equal(3, g.Pos("GameCameraObject").x, 3);
        g.Run("frames 600");
        Assert.Equal(5.4f, g.Pos("GameCameraObject").x, 1);
        Vector3 settled = g.Pos("GameCameraObject");
        g.Run("touch 640 360", "frames 1", "touch 640 460", "frames 1", "touch 700 560", "frames 1", "untouch", "frames 1");
        Assert.Equal(settled.x - 0.3f, g.Pos("GameCameraObject").x, 3);
        Assert.Equal(settled.y - 0.5f, g.Pos("GameCameraObject").y, 3);
        g.Run("press GameCanvas BtnEditor", "frames 1");
        Assert.True(g.Get<Camera>("GameCamera").orthographic);
        float x = g.Pos("GameCameraObject").x;
        g.Run("hold space", "mouse 100 100", "hold mouse0", "frames 1", "mouse 200 100", "frames 1");
        Assert.Equal(x - 0.4f, g.Pos("GameCameraObject").x, 3);
        g.Run("release mouse0", "release space", "key up");
        Assert.Equal(4.8f, g.Get<Camera>("GameCamera").orthographicSize, 3);
    }

    [Fact]
    public void GameButtonsOpenPagesPanelsTheMenuAndEscapeQuits()
    {
        using Game g = new Game();
        g.Play();
        Assert.StartsWith("open https://play.google.com", g.Run("press GameCanvas BtnRate"));
        Assert.StartsWith("open http://www.game.example/solutions", g.Run("press GameCanvas BtnWalkthrough"));
        Assert.StartsWith("open https://www.facebook.com/sharer.php", g.Run("press GameCanvas FinishShare"));
        g.Run("press GameCanvas ToggleRate", "press GameCanvas ToggleFinish", "press GameCanvas BtnCam");
        Assert.True(g.Obj("RatePanel").activeInHierarchy && g.Obj("FinishPanel").activeInHierarchy);
        Assert.False(g.Data.getCam());
        Assert.Contains("scene 2", g.Run("press GameCanvas BtnMenu", "frames 30"));
        using Game quit = new Game();
        quit.Play();
        Assert.EndsWith("quit", quit.Run("key escape"));
        Assert.True(Engine.quit);
    }
}
