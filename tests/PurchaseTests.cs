using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The purchase dialog, its parental gate, purchase and restore.</summary>
public class PurchaseTests : Play
{
    public PurchaseTests()
    {
        openMenu();
    }

    static GameObject panel => find("BundlePreviewPanel");

    /// <summary>
    /// Two leftward flicks of 200 pixels move the camera on two tiles, to 31; a tap on the centre
    /// then opens tile 2, which is locked unless bought.
    /// </summary>
    static void openLockedTile() => run("down 700 384", "move 500 384", "up 500 384", "wait 1", "down 700 384", "move 500 384", "up 500 384", "wait 1", "down 512 384", "up 512 384", "wait 1");

    /// <summary>Taps the gate's right answer, or a wrong one.</summary>
    static void answerGate(bool right)
    {
        // The question holds the task as "a × b", for example "3 × 4", which gives the product
        // "12".
        Match task = Regex.Match(find("Question").GetComponent<Text>().text, @"(\d+) × (\d+)");
        string product = (int.Parse(task.Groups[1].Value) * int.Parse(task.Groups[2].Value)).ToString();
        // Takes the first of Answer0 to Answer2 whose label equals the product when right is true,
        // or differs from it when right is false; First throws if no such answer exists.
        GameObject answer = Enumerable.Range(0, 3).Select(i => find("Answer" + i)).First(a => (a.GetComponent<ButtonBase>().icon.GetComponent<Text>().text == product) == right);
        run("tap " + answer.name, "wait 0.3");
    }

    [Fact]
    public void LockedTileOpensTheDialogAndTheMenuWaits()
    {
        openLockedTile();
        Assert.Equal(UI.State.iap, UI.state);
        // After the fade, the panel is fully opaque.
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Equal("Unlock all puzzles", find("Headline").GetComponent<Text>().text);
        Assert.Equal("", find("Price").GetComponent<Text>().text);
        Assert.Equal("Buy", find("PurchaseButton").GetComponent<PurchaseButton>().label.text);
        Assert.NotNull(find("RestoreButton"));
        // A flick back toward tile 1 is ignored while the dialog is open, so the camera stays at
        // 31 and no puzzle opens.
        flick(500, 700);
        Assert.Equal(31f, cameraPosition.x, 3);
        Assert.DoesNotContain("scene: Puzzle", printed);
    }

    [Fact]
    public void CloseButtonBackKeyAndBlendDuringTheGateCloseIt()
    {
        // Tapping Blend while the dialog shows its content does not close it; the state stays iap.
        run("tap OpenIPAButton", "wait 1", "tap Blend", "wait 0.3");
        Assert.Equal(UI.State.iap, UI.state);
        run("tap CloseButton", "wait 0.5");
        Assert.Equal(UI.State.levelOverview, UI.state);
        Assert.Null(panel);
        Assert.True(find("OpenIPAButton").GetComponent<OpenIPAButton>().enable);

        run("tap OpenIPAButton", "wait 1", "key Escape", "wait 0.3");
        Assert.Null(panel);
        Assert.True(TouchManagerMenu.enable);

        run("tap OpenIPAButton", "wait 1", "tap PurchaseButton", "wait 0.3");
        // The purchase button swaps the dialog's content for the parental gate, and during the
        // gate a tap on Blend closes the whole dialog.
        Assert.NotNull(find("ParentalGate"));
        Assert.Null(find("Content"));
        run("tap Blend", "wait 0.3");
        Assert.Null(panel);
        Assert.Equal(UI.State.levelOverview, UI.state);
    }

    [Fact]
    public void WrongGateAnswerClosesWithoutAskingTheStore()
    {
        run("tap OpenIPAButton", "wait 1", "tap PurchaseButton", "wait 0.3");
        answerGate(false);
        Assert.Null(panel);
        // A wrong answer closes the dialog without a loading indicator, so the store is never
        // asked.
        Assert.Null(find("LoadingIndicator"));
    }

    [Fact]
    public void UnpaidPurchaseKeepsTheTilesLocked()
    {
        run("tap OpenIPAButton", "wait 1", "tap PurchaseButton", "wait 0.3");
        answerGate(true);
        Assert.NotNull(find("LoadingIndicator"));
        run("wait 1");
        Assert.Null(find("LoadingIndicator"));
        Assert.False(BundleSettings.unlocked);
        Assert.True(find("Tile2").GetComponent<PuzzleSelectionButton>().isLocked);
    }

    [Fact]
    public void PaidPurchaseUnlocksEveryTile()
    {
        Store.markPaid(true);
        openLockedTile();
        run("tap PurchaseButton", "wait 0.3");
        answerGate(true);
        run("wait 1");
        Assert.True(BundleSettings.unlocked);
        // Once paid, every lock icon is gone and the reopened dialog no longer offers restore.
        Assert.Null(find("LockIcon"));
        run("tap OpenIPAButton", "wait 1");
        Assert.Null(find("RestoreButton"));
        run("tap CloseButton", "wait 0.5", "down 512 384", "up 512 384", "wait 0.3");
        // Tile 2, still centred behind the dialog, now opens its puzzle.
        Assert.Contains("scene: Puzzle2", printed);
    }

    [Fact]
    public void RestoreClosesTheDialogWhenTheStoreAnswers()
    {
        run("tap OpenIPAButton", "wait 1", "tap RestoreButton", "wait 0.5");
        // After half a second the dialog is still waiting on the store, with the indicator
        // showing.
        Assert.NotNull(panel);
        Assert.NotNull(find("LoadingIndicator"));
        run("wait 1");
        Assert.Null(panel);
        Assert.Equal(UI.State.levelOverview, UI.state);
        // The dialog closes once the store answers, but an unpaid store leaves everything locked.
        Assert.False(BundleSettings.unlocked);
    }
}
