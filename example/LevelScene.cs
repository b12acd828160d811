/*
 * Sets up a fresh scene for a levelSelection component and then drives it with fixed 0.05 second
 * frames. The scene holds a camera, nine level boxes in a three-by-three grid, back and exit
 * boxes, and a hidden prompt template. Build must be called first, because it resets the
 * PlayerLoop's scene, time, input and Application records. Wait and Click then advance frames
 * through PlayerLoop.Frame, and Click feeds the mouse through Input's static fields. Print lists
 * the boxes a ray can hit and whatever the last frame drew through GUI.
 */
using System;
using UnityEngine;

// Does the engine's part: builds the level selection scene and runs its frames.
public static class LevelScene
{
    /// <summary>
    /// Game time for one frame. Wait rounds to whole frames of this length, so 0.12 s runs 2 frames
    /// and 0.02 s runs none.
    /// </summary>
    const float FrameTime = 0.05f;

    public static levelSelection Build(int width, int height)
    {
        // Clears any earlier scene, so boxes from a previous Build are neither hit nor updated.
        PlayerLoop.Reset();
        // Box sizes its boxes from Screen, so the size must be set before any box is made.
        Screen.width = width;
        Screen.height = height;
        var lockedImage = new Texture { name = "locked" };
        var camera = new GameObject("camera");
        // Rays start at the camera's z and run along +z, so the boxes at z 0 and -1 lie ahead of
        // it.
        camera.transform.position = new Vector3(0, 0, -10);
        var selection = new GameObject("levelSelection").AddComponent<levelSelection>();
        selection.gameObject.AddComponent<AudioSource>();
        selection.cam = camera.AddComponent<Camera>();
        selection.rayLength = 100;
        selection.lockedImage = lockedImage;
        selection.loadingImage = new Texture { name = "loading" };
        selection.Image0 = new Texture { name = "Image0" };
        selection.Image1 = new Texture { name = "Image1" };
        selection.Image2 = new Texture { name = "Image2" };
        selection.androidURl = "market://details?id=com.example.levels";
        selection.texts = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            // Column x is width times 1 to 3 quarters and row y is height times 5, 4 or 3 sixths,
            // with y counted from the bottom. At 480 by 800, level1 sits at 120, 667 (top left)
            // and level9 at 360, 400.
            selection.texts[i] = Box("level" + (i + 1), width * (1 + i % 3) / 4f, height * (5 - i / 3) / 6f, 0);
            // Level 1 gets no levelUnlocks. Box i names the level before it, so the level3 box
            // targets "level2".
            if (i == 0) continue;
            var unlocks = selection.texts[i].AddComponent<levelUnlocks>();
            unlocks.targetLevelName = "level" + i;
            unlocks.changeTexture = lockedImage;
        }
        Box("back", width / 4f, height / 3f, 0);
        Box("exit", width * 3 / 4f, height / 3f, 0);
        // The purchase prompt's template: its answers lie in front of levels 7 and 9.
        selection.buyPrefab = new GameObject("buy");
        // While the template is inactive, its children fail activeInHierarchy, so they are neither
        // hittable nor updated.
        selection.buyPrefab.SetActive(false);
        // A z of -1 puts each answer nearer the camera than the level box beneath it, and
        // Physics.Raycast keeps the nearest box it hits.
        Box("lyes", width / 4f, height / 2f, -1).transform.parent = selection.buyPrefab.transform;
        Box("lno", width * 3 / 4f, height / 2f, -1).transform.parent = selection.buyPrefab.transform;
        return selection;
    }

    /// <summary>
    /// The box's name is also its texture's name. Its size is a fifth of the screen wide and an
    /// eighth high, which is 96 by 100 at 480 by 800.
    /// </summary>
    static GameObject Box(string name, float x, float y, float z)
    {
        var box = new GameObject(name);
        box.transform.position = new Vector3(x, y, z);
        box.transform.localScale = new Vector3(Screen.width / 5f, Screen.height / 8f, 1);
        box.AddComponent<Collider>();
        box.AddComponent<Renderer>().material.mainTexture = new Texture { name = name };
        return box;
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) PlayerLoop.Frame(FrameTime);
    }

    // Presses the mouse at x, y (from the bottom left) for the given time, then releases it for a frame.
    public static void Click(float x, float y, float hold = FrameTime)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseHeld = true;
        // Only the first frame of the hold counts as a new press in PlayerLoop.Frame.
        Wait(hold);
        Input.mouseHeld = false;
        Wait(FrameTime);
    }

    public static void Print()
    {
        foreach (var g in PlayerLoop.hittable)
            Console.WriteLine($"  '{g.name}' {g.renderer.material.mainTexture.name} at {g.transform.position.x:0} {g.transform.position.y:0}");
        // Frame clears GUI.drawn before OnGUI, so this shows only the last frame's drawing.
        foreach (var (name, rect) in GUI.drawn)
            Console.WriteLine($"  GUI {name} at {rect.x:0} {rect.y:0} size {rect.width:0} {rect.height:0}");
    }
}
