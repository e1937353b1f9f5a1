using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The teaser button and the More Apps page.</summary>
public class MoreAppsTests : Play
{
    static Text label => find("TeaserLabel").GetComponent<Text>();

    static float teaserX => find("MoreAppsButton").GetComponent<RectTransform>().anchoredPosition.x;

    /// <summary>Starts again with the web-server stand-in pointed at an empty folder.</summary>
    static void startWithoutWeb()
    {
        string empty = Path.Combine(Path.GetTempPath(), "puzzle-no-web");
        Directory.CreateDirectory(empty);
        System.Environment.SetEnvironmentVariable("WEB_ROOT", empty);
        // Play's constructor has already started the game once; this second start reads the new
        // WEB_ROOT.
        Game.start();
    }

    [Fact]
    public void TeaserShowsItsDataAndSlidesWithTheMenu()
    {
        Assert.Equal(800f, teaserX);
        openMenu();
        Assert.Equal("New: the animal puzzle", label.text);
        // The expected colour is built from bytes through Color32, and the two colours are
        // compared by their text forms.
        Assert.Equal(((Color)new Color32(0xFF, 0xD2, 0x3C, 255)).ToString(), label.color.ToString());
        Assert.NotNull(find("MoreAppsButton").GetComponent<MoreAppsButton>().teaserImage.sprite);
        // The teaser label, colour and image are already filled once the menu opens, and the
        // button has slid from 800 to 400.
        Assert.Equal(400f, teaserX, 3);
        run("down 512 384", "up 512 384", "wait 0.5");
        Assert.Equal(800f, teaserX);
    }

    [Fact]
    public void TeaserTakesTheSystemLanguageElseEnglish()
    {
        Application.systemLanguage = SystemLanguage.German;
        Game.start();
        run("wait 0.1");
        Assert.Equal("Neu: das Tierpuzzle", label.text);
        // A language with no teaser text of its own falls back to the English one.
        Application.systemLanguage = SystemLanguage.French;
        Game.start();
        run("wait 0.1");
        Assert.Equal("New: the animal puzzle", label.text);
    }

    [Fact]
    public void TeaserWithoutDataKeepsTheMoreLabel()
    {
        Application.systemLanguage = SystemLanguage.German;
        startWithoutWeb();
        openMenu();
        // With no teaser data, the label keeps the plain More Apps text in the system language and
        // no sprite is set.
        Assert.Equal("Mehr Apps", label.text);
        Assert.Null(find("MoreAppsButton").GetComponent<MoreAppsButton>().teaserImage.sprite);
    }

    [Fact]
    public void MoreAppsPageLoadsBehindTheProgressBarAndCloses()
    {
        openMenu();
        run("tap MoreAppsButton", "wait 0.45");
        Assert.Equal(UI.State.moreApps, UI.state);
        Assert.False(TouchManagerMenu.enable);
        // After 0.45 s the page is loading behind a progress bar that is partly full, and the menu
        // ignores touches meanwhile.
        Assert.InRange(find("Bar").transform.localScale.x, 0.05f, 0.9f);
        run("wait 0.3");
        Assert.Equal(1f, find("Bar").transform.localScale.x);
        // The bar reaches full scale before the web view is shown, and the view only appears after
        // the bar has gone.
        Assert.DoesNotContain("web view shows", printed);
        run("wait 0.4");
        Assert.Null(find("Progressbar"));
        Assert.Contains("web view shows http://www.moreapps.example/MoreApps/index_new.html", printed);

        // A link to another address leaves the game on the More Apps page and hands the address to
        // the browser.
        run("page http://www.example.org/app");
        Assert.Contains("browser opens http://www.example.org/app", printed);
        Assert.Equal(UI.State.moreApps, UI.state);
        // Closing the page removes the web view and gives the menu back its state and touch input.
        run("page close");
        Assert.Null(find("WebView"));
        Assert.Equal(UI.State.levelOverview, UI.state);
        Assert.True(TouchManagerMenu.enable);
    }

    [Fact]
    public void FailedPageLoadGoesBackToTheStartPage()
    {
        startWithoutWeb();
        openMenu();
        run("tap MoreAppsButton", "wait 0.8");
        // When the page fails to load, the game returns to the start page, not to the menu it was
        // opened from.
        Assert.Equal(UI.State.startPage, UI.state);
        Assert.NotNull(find("StartPage"));
        run("wait 0.5");
        Assert.Null(find("Progressbar"));
        Assert.Null(find("WebView"));
        Assert.DoesNotContain("web view shows", printed);
    }
}
