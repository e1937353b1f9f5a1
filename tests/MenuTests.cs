/*
 * Drives the start page and the level menu through Play's typed commands (taps on named objects,
 * presses, moves and releases at screen pixels, and waits in seconds), then checks UI.state, the
 * static menu flags, the camera's x and the lines the game prints. In these tests the camera
 * settles at x 0, 15.5 or 31, one position per tile, and a press at 512 384 lands on the centred
 * tile. Each test begins from the fresh game that Play's constructor starts.
 */
using UnityEngine;
using Xunit;

/// <summary>The start page, the menu swipe, opening a puzzle, the home button.</summary>
public class MenuTests : Play
{
    [Fact]
    public void StartPageTapOpensTheMenuOnce()
    {
        Assert.Equal(UI.State.startPage, UI.state);
        // The second tap comes after the first has already left the start page, so it finds no
        // PlayButton and prints that, and only one buttonDown sound plays.
        run("tap PlayButton", "wait 1", "tap PlayButton");
        Assert.Equal(UI.State.levelOverview, UI.state);
        Assert.True(TouchManagerMenu.enable);
        Assert.True(find("HomeButton").activeSelf);
        Assert.Equal(400f, find("MoreAppsButton").GetComponent<RectTransform>().anchoredPosition.x, 3);
        Assert.Equal(1, count("sound: buttonDown"));
        Assert.Contains("no PlayButton on screen", printed);
    }

    [Fact]
    public void DragMovesTheCameraAndSnapsToTheNearestTile()
    {
        openMenu();
        // Dragging 900 pixels to the left moves the camera right. After 0.3 s of settling it has
        // passed the midpoint of 7.75 but not reached the next tile.
        run("down 1000 384", "move 700 384", "move 400 384", "move 100 384", "wait 0.3");
        Assert.InRange(cameraPosition.x, 7.75f, 15.5f);
        // On release the camera snaps to the nearest tile, index 1 at 15.5, and the menu remembers
        // both the index and the position.
        run("up 100 384", "wait 0.45");
        Assert.Equal(15.5f, cameraPosition.x, 3);
        Assert.Equal(1, UI.lastMenuObject);
        Assert.Equal(15.5f, UI.lastMenuPosition);
        Assert.DoesNotContain("scene: Puzzle", printed);
    }

    [Fact]
    public void FlickGoesOneTileOnButNotPastTheEnds()
    {
        openMenu();
        // A rightward flick from the first tile has no tile before it, so the camera stays at 0.
        flick(600, 800);
        Assert.Equal(0f, cameraPosition.x, 3);
        flick(700, 500);
        Assert.Equal(15.5f, cameraPosition.x, 3);
        // Two more leftward flicks from 15.5: the first reaches 31 and the second finds no tile
        // past it, so the camera stays at 31.
        flick(700, 500);
        flick(700, 500);
        Assert.Equal(31f, cameraPosition.x, 3);
        Assert.Equal(2, UI.lastMenuObject);
        // A flick that starts on the centred tile does not open it.
        Assert.DoesNotContain("scene: Puzzle", printed);
    }

    [Fact]
    public void TapOnTheCentredTileOpensItsPuzzle()
    {
        openMenu();
        // A plain press and release on the centred tile opens puzzle 0. After 0.1 s the home
        // button is already gone, and the scene follows within another 0.2 s.
        run("down 512 384", "up 512 384", "wait 0.1");
        Assert.False(find("HomeButton"));
        run("wait 0.2");
        Assert.Contains("scene: Puzzle0", printed);
        Assert.Equal(UI.State.game, UI.state);
        Assert.True(find("HomeButton").GetComponent<HomeButton>().enable);
        Assert.NotNull(find("PuzzleManager"));
        // With the puzzle open, the teaser button returns from 400 to 800.
        Assert.Equal(800f, find("MoreAppsButton").GetComponent<RectTransform>().anchoredPosition.x);
    }

    [Fact]
    public void DragAfterThePressCancelsIt()
    {
        openMenu();
        // The 262-pixel drag cancels the press. Coming back to the start point does not revive it,
        // and the camera falls back to tile 0 because it never passed the midpoint.
        run("down 512 384", "move 250 384", "wait 0.5", "move 512 384", "wait 0.5", "up 512 384", "wait 1");
        Assert.DoesNotContain("scene: Puzzle", printed);
        Assert.Equal(0f, cameraPosition.x, 3);
        // The tile takes the next press.
        run("down 512 384", "up 512 384", "wait 0.3");
        Assert.Contains("scene: Puzzle0", printed);
    }

    [Fact]
    public void HomeButtonGoesBackToTheSameTileThenToTheStartPage()
    {
        openMenu();
        flick(700, 500);
        // Opens puzzle 1 from the tile at 15.5, then taps home while the puzzle runs.
        run("down 512 384", "up 512 384", "wait 0.5", "tap HomeButton", "wait 0.35");
        // The puzzle's MenuUI fades before the menu comes back.
        Assert.InRange(find("MenuUI").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color.a, 0f, 0.9f);
        run("wait 0.3");
        Assert.Contains("scene: Menu", printed);
        Assert.Equal(UI.State.levelOverview, UI.state);
        // The menu comes back on the tile it was left on, not on the first one.
        Assert.Equal(15.5f, cameraPosition.x);
        Assert.True(TouchManagerMenu.enable);
        run("down 512 384", "up 512 384", "wait 0.3");
        // The second opening of the same tile makes two "scene: Puzzle1" lines in all.
        Assert.Equal(2, count("scene: Puzzle1"));

        // The first home tap leaves the puzzle for the menu; the second, from the menu, goes back
        // to the start page and turns the menu's touch input off.
        run("wait 0.5", "tap HomeButton", "wait 1", "tap HomeButton", "wait 0.5");
        Assert.Equal(UI.State.startPage, UI.state);
        Assert.False(TouchManagerMenu.enable);
        Assert.False(find("HomeButton"));
        openMenu();
        Assert.Equal(UI.State.levelOverview, UI.state);
    }
}
