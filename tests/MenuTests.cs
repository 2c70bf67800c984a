/*
 * Starts the game with Game and steps it through the splash, logo and menu scenes by typed
 * commands and frame counts. The tests check the printed lines (scene changes, sounds, links,
 * sign-in, achievements), the positions and textures of named objects, and the values saved in
 * gD.json. Some tests set the save through Data or EditSave before any frame runs, so the scene
 * reads those values. The last test starts a second Game on the same folder to check that settings
 * carry over.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Splash, logo, menu, settings, links, music, sign-in, saved state.
public class MenuTests
{
    [Fact]
    public void SplashFadesInThenOpensTheLogoScene()
    {
        using Game g = new Game();
        // After 30 frames the splash has not opened scene 1 and its alpha is still at or below 0;
        // within 200 more frames scene 1 opens.
        Assert.DoesNotContain("scene 1", g.Run("frames 30"));
        Assert.True(g.Get<RawImage>("Splash").color.a <= 0);
        Assert.Contains("scene 1", g.Run("frames 200"));
        Assert.NotNull(g.Obj("LOGO-BTN"));
    }

    [Fact]
    public void LogoPiecesFlyInAndTheButtonFadesToTheMenu()
    {
        using Game g = new Game();
        g.Run("scene 1", "frames 1");
        // LOGO-1 starts at x -16 on the first frame and is at -4 after 120 more.
        Assert.Equal(-16, g.Pos("LOGO-1").x, 3);
        g.Run("frames 120");
        Assert.Equal(-4, g.Pos("LOGO-1").x, 3);
        // A click on the logo button prints "play select" and, within 30 frames, "scene 2".
        string o = g.Run("click LOGO-BTN", "frames 30");
        Assert.Contains("play select", o);
        Assert.Contains("scene 2", o);
    }

    [Fact]
    public void MenuTilesShowTheirStateAndSlideInWhileTheMenuTurns()
    {
        using Game g = new Game();
        // States set before the scene loads become the tile texture names; tiles 1 and 4, which
        // were not set, read "A" and "L".
        g.Data.setLevelState(2, "C");
        g.Data.setLevelState(3, "U");
        g.Run("scene 2", "frames 1");
        Assert.Equal("A", g.Get<Renderer>("LEVEL-SELECT1").material.mainTexture.name);
        Assert.Equal("C", g.Get<Renderer>("LEVEL-SELECT2").material.mainTexture.name);
        Assert.Equal("U", g.Get<Renderer>("LEVEL-SELECT3").material.mainTexture.name);
        Assert.Equal("L", g.Get<Renderer>("LEVEL-SELECT4").material.mainTexture.name);
        Assert.Equal(315, g.Obj("LevelContainer").transform.eulerAngles.y, 2);
        // After 40 frames the container has turned from 315 to 335 degrees and tile 1 has arrived.
        // Tile 12 is still at z 20, and it arrives only after 80 more frames.
        g.Run("frames 40");
        Assert.True(g.Obj("LEVEL-SELECT1").transform.localPosition == Vector3.zero);
        Assert.Equal(20, g.Obj("LEVEL-SELECT12").transform.localPosition.z, 3);
        Assert.Equal(335, g.Obj("LevelContainer").transform.eulerAngles.y, 2);
        Assert.Equal(0.8f, g.Obj("Mountains").transform.eulerAngles.y, 2);
        g.Run("frames 80");
        Assert.True(g.Obj("LEVEL-SELECT12").transform.localPosition == Vector3.zero);
    }

    [Fact]
    public void TilesOpenTheirLevelOrThePurchasePanel()
    {
        using Game g = new Game();
        g.Data.setLevelState(2, "C");
        g.Data.setLevelState(3, "U");
        g.Run("scene 2", "frames 2");
        Assert.False(g.Obj("IapPanel").activeInHierarchy);
        // A click on tile 4 prints nothing at all, so Run returns an empty string.
        Assert.Equal("", g.Run("click LEVEL-SELECT4", "frames 30"));
        g.Run("click LEVEL-SELECT3");
        Assert.True(g.Obj("IapPanel").activeInHierarchy);
        string o = g.Run("click LEVEL-SELECT2", "frames 30");
        // A click on tile 2 stores level 2 as the current level, prints "play select" and opens
        // scene 3.
        Assert.Equal(2, g.Data.getLevel());
        Assert.Contains("play select", o);
        Assert.Contains("scene 3", o);
    }

    [Fact]
    public void PurchasePanelOpensOnEntryOnlyWhenLevelSixIsDoneAndTheGameIsLocked()
    {
        using Game g = new Game();
        g.Data.setLevelState(6, "C");
        g.Run("scene 2", "frames 1");
        Assert.False(g.Obj("IapPanel").activeInHierarchy);
        // With level 6 completed, the panel stays shut until the saved "unlocked" flag reads false
        // and scene 2 is loaded again.
        g.EditSave("\"unlocked\":true", "\"unlocked\":false");
        g.Run("scene 2", "frames 1");
        Assert.True(g.Obj("IapPanel").activeInHierarchy);
    }

    [Fact]
    public void SettingsButtonsSaveTheirStateAndTheSettingsPanelSlides()
    {
        using Game g = new Game();
        g.Run("scene 2", "frames 1");
        // Turning music off shows the "off" sprite, saves false and leaves no AudioSource on
        // _MusicManager playing; pressing again prints "play track".
        g.Run("press BtnMusic Press");
        Assert.Equal("off", g.Get<Image>("BtnMusic").sprite.name);
        Assert.False(g.Data.getMusic());
        Assert.DoesNotContain(g.Obj("_MusicManager").GetComponents<AudioSource>(), a => a.isPlaying);
        Assert.Contains("play track", g.Run("press BtnMusic Press"));
        Assert.True(g.Data.getMusic());
        g.Run("press BtnSound Press", "press BtnCam Press", "press BtnDev Press");
        Assert.Equal("off", g.Get<Image>("BtnSound").sprite.name);
        Assert.False(g.Data.getSound());
        Assert.False(g.Data.getCam());
        Assert.Equal("on", g.Get<Image>("BtnDev").sprite.name);
        Assert.True(g.Data.getDev());
        Assert.Equal("A", g.Data.getLevelState(13));
        g.Run("press Settings slideToggle", "frames 60");
        // After 60 frames of sliding, the settings panel sits at local x 691.
        Assert.Equal(691, g.Obj("Settings").transform.localPosition.x, 3);
    }

    [Fact]
    public void MenuLinksOpenTheirPages()
    {
        using Game g = new Game();
        g.Run("scene 2", "frames 1");
        // Each link button prints exactly one "open" line with its page address.
        Assert.Equal("open https://www.facebook.com/examplegamepage", g.Run("press MenuCanvas FBLike"));
        Assert.Equal("open https://play.google.com/store/search?q=exampledeveloper", g.Run("press MenuCanvas GPlus"));
    }

    [Fact]
    public void MusicPlaysARandomTrackThenAnotherWhenItEnds()
    {
        using Game g = new Game();
        // Regex.Match takes the first track printed in each run, and the test requires the later
        // track to differ from the first.
        string first = Regex.Match(g.Run("frames 1"), "play track[1-6]").Value;
        Assert.NotEqual("", first);
        string next = Regex.Match(g.Run("frames 3670"), "play track[1-6]").Value;
        Assert.NotEqual("", next);
        Assert.NotEqual(first, next);

        using Game off = new Game();
        // Music is saved as off before any frame runs, so the first frame plays nothing, and
        // ToggleMusic false must not print an exception.
        off.Data.setMusic(false);
        Assert.DoesNotContain("play track", off.Run("frames 1"));
        Assert.DoesNotContain("exception", off.Run("press _MusicManager ToggleMusic false"));
    }

    [Fact]
    public void SignInAtStartAndAchievementWhenALevelCompletes()
    {
        using Game g = new Game();
        // The failed sign-in on the first frame is expected here.
        Assert.Contains("Authentication failed", g.Run("frames 1"));
        g.Play(Game.Robot(0, 0), Game.O("S003", 2, 0));
        // Entering S003 with P001 prints the achievement line with its id and 100.
        Assert.Contains("achievement ACHIEVEMENT_ID_01 100", g.Run("enter S003 P001"));
    }

    [Fact]
    public void SavedStateCarriesOverToTheNextStart()
    {
        using Game g = new Game();
        g.Run("scene 2", "frames 1", "press BtnMusic Press");
        // The second Game reuses g's folder and is not disposed; g's Dispose deletes that folder
        // once, at the end.
        Game again = new Game(g.Dir);
        again.Run("scene 2", "frames 1");
        Assert.Equal("off", again.Get<Image>("BtnMusic").sprite.name);
        Assert.Contains("\"music\":false", System.IO.File.ReadAllText(g.Dir + "/gD.json"));
    }
}
