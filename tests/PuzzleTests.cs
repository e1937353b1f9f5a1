/*
 * Plays puzzle 0, opened from the menu's first tile, by dragging its pieces onto their outlines.
 * The waiting pieces are the children of PiecesA, with the next one first. The outlines are the
 * children of PiecesB, and placed pieces are moved under FittetPieces. Placing pieces advances the
 * puzzle in stages: each stage shows new outlines and moves and widens the camera. Finishing plays
 * a fanfare with confetti and offers a button that pans back to the start view.
 */
using UnityEngine;
using Xunit;

/// <summary>Playing a puzzle, tapping placed pieces, the move buttons.</summary>
public class PuzzleTests : Play
{
    public PuzzleTests()
    {
        openMenu();
        run("down 512 384", "up 512 384", "wait 1");
    }

    // The corner of the screen, less the piece's half size 1.8 and a margin of 0.4.
    static readonly Vector3 corner = new Vector3(1024f / 768f * 5f - 2.2f, 2.8f, 0f);

    static GameObject piece => find("PiecesA").transform.GetChild(0).gameObject;

    static GameObject outline(int index) => find("PiecesB").transform.GetChild(index).gameObject;

    static void place(int index)
    {
        // drag presses at the piece, moves through the midpoint to the outline, waits 0.3 s and
        // releases there. The wait of 2.5 s then lets the placing finish before the next piece is
        // taken.
        drag(screen(piece), screen(outline(index)));
        run("wait 2.5");
    }

    [Fact]
    public void PiecesGoOntoTheirOutlinesStageByStageToTheFinish()
    {
        Camera camera = Camera.main;
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.transform.position);
        Assert.Equal(5f, camera.orthographicSize);
        Assert.Equal("Barn", piece.name);
        near(corner, piece.transform.position);
        Assert.False(outline(2).activeSelf);

        // A piece dropped far from its outline flies back to the corner and bounces again.
        drag(screen(piece), screen(outline(1)));
        run("wait 0.6");
        near(corner, piece.transform.position);
        Assert.Contains("sound: tweenPuzzleItem", printed);
        run("wait 1.6");
        // 1.6 s later the piece has started bouncing again, so its y has left the corner's 2.8.
        Assert.NotEqual(2.8f, piece.transform.position.y);

        place(0);
        Assert.Equal("Barn", find("FittetPieces").transform.GetChild(0).name);
        // A filled outline hides its own sprite.
        Assert.False(outline(0).GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("sound: putDownPuzzleItem", printed);
        Assert.False(outline(2).activeSelf);
        place(1);
        Assert.Contains("sound: finishPart", printed);
        // Filling outlines 0 and 1 ends the first stage: outline 2 appears, the camera moves to
        // 0.5, −0.5 and widens to 5.5, and the cow becomes the next piece.
        Assert.True(outline(2).activeSelf);
        Assert.Equal(new Vector3(0.5f, -0.5f, -10f), camera.transform.position);
        Assert.Equal(5.5f, camera.orthographicSize);
        Assert.Equal("Cow", piece.name);

        place(2);
        Assert.Equal(0, find("PiecesA").transform.childCount);
        Assert.Equal(new Vector3(1f, 0f, -10f), camera.transform.position);
        Assert.Contains("sound: Tusch", printed);
        Assert.NotNull(find("Konfetti(Clone)"));
        // The overlay for new pieces has faded out fully after the last stage.
        Assert.Equal(0f, find("NewPiecesOverlay").GetComponent<UnityEngine.UI.Image>().color.a);
        run("wait 1");
        Assert.Contains("particles stop: Konfetti(Clone)", printed);
        Assert.NotNull(find("MoveButtonBack"));
        // At the final view only the back button is offered.
        Assert.Null(find("MoveButtonForward"));
    }

    [Fact]
    public void SnapNeedsThePieceWithinReachOfItsOutline()
    {
        // The reach is 1.7 plus the piece's and outline's extents mapped onto 0..1: 1.7 + 2 × 1.5 / 8.
        Vector3 target = outline(0).transform.position;
        // The reach works out to 1.7 + 0.375 = 2.075. A drop 2.2 to the right lies outside it, so
        // nothing is fitted and the piece flies back.
        drag(screen(piece), Camera.main.WorldToScreenPoint(target + new Vector3(2.2f, 0f, 0f)));
        Assert.Equal(0, find("FittetPieces").transform.childCount);
        run("wait 2.5");
        // A drop 1.95 to the right lies within the reach, and the fitted piece then sits exactly
        // on its outline's position.
        drag(screen(piece), Camera.main.WorldToScreenPoint(target + new Vector3(1.95f, 0f, 0f)));
        Assert.Equal(target, find("FittetPieces").transform.GetChild(0).position);
    }

    [Fact]
    public void ATapOnAnOutlineThatHasItsOwnColliderStartsNothing()
    {
        // An outline may carry a collider; setInactive turns it off once the outline is filled.
        outline(0).AddComponent<BoxCollider2D>();
        // A tap on the outline's collider starts no drag and does not get in the way of placing
        // the piece afterwards.
        run("down " + xy(screen(outline(0))), "up " + xy(screen(outline(0))), "wait 0.1");
        place(0);
        Assert.Equal("Barn", find("FittetPieces").transform.GetChild(0).name);
        Assert.False(outline(0).GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void PlacedPiecesHopWithTheirSoundAndAnimalsBreathe()
    {
        place(0);
        place(1);
        place(2);
        GameObject cow = find("FittetPieces").transform.GetChild(2).gameObject;
        Vector3 rest = cow.transform.position;
        Vector3 scale = cow.transform.localScale;
        run("wait 0.6");
        // Within 0.6 s the placed animal's scale has changed: it breathes.
        Assert.NotEqual(scale, cow.transform.localScale);

        run("down " + xy(screen(cow)), "up " + xy(screen(cow)), "wait 0.1");
        // A tap on a placed animal lifts it and plays its own sound.
        Assert.True(cow.transform.position.y > rest.y);
        Assert.Equal(1, count("sound: Moo"));
        run("down " + xy(screen(cow)), "up " + xy(screen(cow)), "wait 1");
        // A second tap 0.1 s later, while the first hop is still going, plays no second Moo; after
        // the wait the cow is back at rest.
        Assert.Equal(1, count("sound: Moo"));
        Assert.Equal(rest, cow.transform.position);

        GameObject barn = find("FittetPieces").transform.GetChild(0).gameObject;
        run("down " + xy(screen(barn)), "up " + xy(screen(barn)), "wait 1");
        // The barn has no sound of its own, so the generic animal sound plays, and the barn comes
        // back onto its outline's spot.
        Assert.Contains("sound: GenericAnimal", printed);
        Assert.Equal(outline(0).transform.position, barn.transform.position);
    }

    [Fact]
    public void MoveButtonsPanBetweenTheStartAndTheFinalView()
    {
        place(0);
        place(1);
        place(2);
        // The back button pans over 1.3 s to the start view at 0, 0 with size 5 and removes
        // itself; forward then restores the final view and swaps the buttons back.
        run("wait 1", "tap MoveButtonBack", "wait 1.3");
        Assert.Equal(new Vector3(0f, 0f, -10f), cameraPosition);
        Assert.Equal(5f, Camera.main.orthographicSize);
        Assert.Null(find("MoveButtonBack"));
        run("tap MoveButtonForward", "wait 1.3");
        Assert.Equal(new Vector3(1f, 0f, -10f), cameraPosition);
        Assert.Equal(5.5f, Camera.main.orthographicSize);
        Assert.NotNull(find("MoveButtonBack"));
        Assert.Null(find("MoveButtonForward"));
        // Each pan plays tweenCamera once, which makes two lines for the two taps.
        Assert.Equal(2, count("sound: tweenCamera"));
    }
}
