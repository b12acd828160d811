/*
 * Drives levelSelection through LevelScene's frames. The tests check box names and textures,
 * GUI.drawn and the Application fields to confirm how the saved isFull value and level text lock
 * levels, how clicks load a level, leave or quit, and how the purchase prompt opens and closes.
 * Each test saves PlayerPrefs before Open, so the values are in place when the first frame runs
 * Start. PlayerPrefs writes a file in the working folder, so keys set by one test are still there
 * in the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectionTests
{
    /// <summary>
    /// Saves isFull, builds a scene width by 800, and runs one frame so that every behaviour's
    /// Start has run.
    /// </summary>
    static levelSelection Open(int isFull, int width = 480)
    {
        PlayerPrefs.SetInt("isFull", isFull);
        var selection = LevelScene.Build(width, 800);
        LevelScene.Wait(0.05f);
        return selection;
    }

    /// <summary>
    /// Gives the lines "1" to count joined by newlines. Lines(24) has 24 lines and 23 newlines.
    /// </summary>
    static string Lines(int count) => string.Join("\n", Enumerable.Range(1, count));

    /// <summary>
    /// Clicks the centre of the first object with that name. The scene renames boxes, for example
    /// to "locked", so the name picks a box in a given state.
    /// </summary>
    static void Click(string name, float hold = 0.05f)
    {
        var box = PlayerLoop.scene.First(g => g.name == name).transform.position;
        LevelScene.Click(box.x, box.y, hold);
    }

    static Rect Drawn(string name) => GUI.drawn.First(d => d.name == name).rect;

    /// <summary>
    /// Counts copies of the buy template, since Instantiate appends "(Clone)".
    /// </summary>
    static int Prompts() => PlayerLoop.scene.Count(g => g.name == "buy(Clone)");

    [Fact]
    public void LiteLockOnlyWhenIsFullIsMinusOne()
    {
        var selection = Open(-1);
        Assert.Equal("locked", selection.texts[0].name);
        Assert.Same(selection.lockedImage, selection.texts[0].renderer.material.mainTexture);
        selection = Open(0);
        Assert.Equal("level1", selection.texts[0].name);
        Assert.Equal("level1", selection.texts[0].renderer.material.mainTexture.name);
    }

    [Fact]
    public void ProgressUnlocksAfterMoreThan23Lines()
    {
        // 24 saved lines for level1 must unlock level2, while 23 must leave it locked.
        PlayerPrefs.SetString("level1", Lines(24));
        var selection = Open(0);
        Assert.Equal("level2", selection.texts[1].name);
        Assert.Equal("level2", selection.texts[1].renderer.material.mainTexture.name);
        PlayerPrefs.SetString("level1", Lines(23));
        selection = Open(0);
        Assert.Equal("locked", selection.texts[1].name);
        Assert.Same(selection.lockedImage, selection.texts[1].renderer.material.mainTexture);
    }

    [Fact]
    public void HeldLevelLoadsOnceAfterHalfASecond()
    {
        PlayerPrefs.SetString("level2", Lines(24));
        var selection = Open(0);
        // A 0.2 s hold is four pressed frames. The click then expects the sound to play and the
        // loading image to cover the whole 480 by 800 screen.
        Click("level3", 0.2f);
        Assert.True(selection.audio.isPlaying);
        Assert.Equal(new Rect(0, 0, 480, 800), Drawn("loading"));
        // The click took 0.25 s, so this point is 0.4 s after the press, and no load may have
        // happened yet.
        LevelScene.Wait(0.15f);
        Assert.Null(Application.loadedLevelName);
        while (Application.loadedLevelName == null && Time.time < 1) LevelScene.Wait(0.05f);
        Assert.Equal("database", Application.loadedLevelName);
        // The third box stores 2.
        Assert.Equal(2, PlayerPrefs.GetInt("NewselectedLevelID"));
        // Clearing the name and waiting half a second checks that the load is not requested a
        // second time.
        Application.loadedLevelName = null;
        LevelScene.Wait(0.5f);
        Assert.Null(Application.loadedLevelName);
    }

    [Fact]
    public void BackLoadsMainMenuAndExitQuits()
    {
        Open(0);
        Click("back");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Open(0);
        Click("exit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void GuiButtonsAndBarLayout()
    {
        foreach (var (image, level, quits) in new[] { ("Image0", "MainMenu", false), ("Image1", null, true), ("Image2", null, false) })
        {
            Open(0);
            var r = Drawn(image);
            // Turns the rect's centre into mouse coordinates, with y from the bottom. A rect at y
            // 700, 80 high, on an 800 screen gives 800 - 700 - 40 = 60.
            LevelScene.Click(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
            Assert.Equal(level, Application.loadedLevelName);
            Assert.Equal(quits, Application.hasQuit);
        }
        // The bar's y must differ at each of the three widths.
        Assert.Equal(3, new[] { 380, 480, 600 }.Select(width => { Open(0, width); return Drawn("Image0").y; }).Distinct().Count());
    }

    [Fact]
    public void PurchasePromptOpensOnceAndRelocks()
    {
        var selection = Open(-1);
        Click("locked", 0.2f);
        Assert.Equal(1, Prompts());
        // While the prompt is open, all nine boxes must show an empty name.
        Assert.All(selection.texts, g => Assert.Equal("", g.name));
        Click("lno");
        Assert.Equal(0, Prompts());
        Assert.Equal("", selection.texts[0].name);
        LevelScene.Wait(0.3f);
        // 0.3 s after "no", every box must read "locked" again.
        Assert.All(selection.texts, g => Assert.Equal("locked", g.name));
        Click("locked");
        Assert.Equal(1, Prompts());
        // Holding "yes" must open androidURl and close the prompt.
        Click("lyes", 0.45f);
        Assert.Equal(selection.androidURl, Application.openedURL);
        Assert.Equal(0, Prompts());
    }
}
