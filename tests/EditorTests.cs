/*
 * Opens a level in the game scene through the console host and checks the level editor from the
 * outside. It covers the grid and object picker, dragging with snapping, and the keys that rotate,
 * copy, scale and delete. It also reads lvl1.json in the save folder to see what each step wrote.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

// The level editor.
public class EditorTests
{
    [Fact]
    public void EditorShowsTheGridAndThePickerAddsAnObjectToTheSavedLevel()
    {
        using Game g = new Game();
        g.Play(Robot(0, 0));
        // Pressing BtnEditor again turns the editor off (see the end of the test), so BtnPick is
        // interactable only while the editor is on.
        g.Run("press GameCanvas BtnEditor", "frames 1");
        Assert.True(g.Get<Button>("BtnPick").interactable);
        Assert.Equal(180, GameObject.FindGameObjectsWithTag("Grid").Length);
        g.Run("press GameCanvas BtnPick");
        Assert.Equal(77, GameObject.FindGameObjectsWithTag("PickButtons").Length);
        // Picking M001 closes the picker, since no PickButtons remain, and adds an M001 object;
        // the file check right after shows the level is written at once, with no save press.
        g.Run("press M001 Pick", "frames 1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("PickButtons"));
        Assert.NotNull(g.Obj("M001"));
        Assert.Contains("\"name\":\"M001\"", File.ReadAllText(g.Dir + "/lvl1.json"));
        g.Run("press GameCanvas BtnEditor", "frames 1");
        Assert.False(g.Get<Button>("BtnPick").interactable);
    }

    [Fact]
    public void DragSnapsToTheGridAndKeysRotateCopyScaleDeleteAndSave()
    {
        using Game g = new Game();
        g.Play(O("M001", 0, 0), O("S018", 2, 0));
        // The drag ends at 1.01, 0.49, and the object lands on (1, 0.5, 0), which fits a grid of
        // half units.
        g.Run("press GameCanvas BtnEditor", "frames 1", "drag M001 1.01 0.49");
        Assert.True(g.Pos("M001") == new Vector3(1, 0.5f, 0));
        g.Run("key r");
        Assert.Equal(45, g.Obj("M001").transform.eulerAngles.z, 3);
        // After key m there are two M001 entries in lvl1.json, so the copy is saved at once.
        g.Run("key m", "frames 1");
        Assert.Equal(2, Regex.Matches(File.ReadAllText(g.Dir + "/lvl1.json"), "M001").Count);
        // S018 stays at x 2 after this drag, because v is not held; with v held, the next drag
        // moves it to (3, 1, 0).
        g.Run("drag S018 3 1");
        Assert.Equal(2, g.Pos("S018").x);
        g.Run("hold v", "drag S018 3.01 1", "release v", "key .", "key ;");
        Assert.True(g.Pos("S018") == new Vector3(3, 1, 0));
        Assert.True(g.Obj("S018").transform.localScale == new Vector3(1.2f, 1.2f, 0.01f));
        // Key r leaves the scale as it was, while key ' sets it to 0.1, 0.1, 0.01.
        g.Run("key r");
        Assert.True(g.Obj("S018").transform.localScale == new Vector3(1.2f, 1.2f, 0.01f));
        g.Run("key '");
        Assert.True(g.Obj("S018").transform.localScale == new Vector3(0.1f, 0.1f, 0.01f));
        // Key d removes S018 from the scene, and after BtnSave the level file no longer names it.
        g.Run("key d", "press GameCanvas BtnSave");
        Assert.Null(g.Obj("S018"));
        Assert.DoesNotContain("S018", File.ReadAllText(g.Dir + "/lvl1.json"));
    }
}
