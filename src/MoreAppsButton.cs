/*
 * A promotional button that lives across scene loads and slides in from the right. `loadData`
 * downloads a teaser XML and reads from it the label text, label colour and image URL. It then
 * downloads the image into `teaserImage`. `isInit` becomes true once loading ends, whether or not
 * it succeeded. A tap switches the UI to the moreApps state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;

public class MoreAppsButton : ButtonBase
{
    public RectTransform rectTrans;
    public Text label;
    public Image teaserImage;
    public float outXPos;
    public float xPos;

    /// <summary>
    /// Names the root child whose `teaserName` attribute points to the teaser node actually shown.
    /// </summary>
    string teaserName = "cyraliaPuzzle";

    XmlDocument xmlData;

    string labelText;
    string imageURL;
    string colorString;
    string teaserNodeName;

    bool isInit;

    void Awake()
    {
        // Keeps the parent object, and so this button, alive when scenes change.
        DontDestroyOnLoad(transform.parent);
        callback = new onUpEvent(openURL);
        xPos = rectTrans.anchoredPosition.x;
        // The hidden position is 400 units right of the placed one: with `xPos` -120, `outXPos` is
        // 280.
        outXPos = xPos + 400f;
        move(outXPos);
    }

    public void loadData()
    {
        StartCoroutine(setTeaser());
    }

    IEnumerator setTeaser()
    {
        // The default label is shown while downloading and kept if the download fails.
        label.text = ContentData.getLabelText("more");
        string url = "http://www.app-teasers.example/appPromotion/moreAppTeaserData.xml";

        WWW www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            xmlData = new XmlDocument();
            // A null resolver stops `XmlDocument` from fetching external DTDs or entities.
            xmlData.XmlResolver = null;
            xmlData.LoadXml(www.text);

            // Two-step lookup: the configured node's `teaserName` attribute names the node holding
            // the teaser data.
            foreach (XmlAttribute attr in xmlData.ChildNodes[0].SelectSingleNode(teaserName).Attributes)
            {
                if (attr.Name == "teaserName")
                {
                    teaserNodeName = attr.InnerText;
                }
            }

            string loc = LanguageConverter.convertLan(Application.systemLanguage.ToString().ToLower());

            // Falls back to "en" when the teaser node has no node for the system language.
            if (xmlData.ChildNodes[0].SelectSingleNode(teaserNodeName).SelectSingleNode(loc) == null) loc = "en";

            // That node's `image` attribute gives the image URL and `labelColor` a hex colour for
            // `Utils.HexToColor`.
            foreach (XmlAttribute attr in xmlData.ChildNodes[0].SelectSingleNode(teaserNodeName).Attributes)
            {
                if (attr.Name == "image")
                {
                    imageURL = attr.InnerText;
                    print(imageURL);
                }
                if (attr.Name == "labelColor")
                {
                    colorString = attr.InnerText;
                }
            }

            labelText = xmlData.ChildNodes[0].SelectSingleNode(teaserNodeName).SelectSingleNode(loc).InnerText;

            label.color = Utils.HexToColor(colorString);
            label.text = labelText;
            // `isInit` is left for the image coroutine to set.
            StartCoroutine(loadTeaserImage());
        }
        else
        {
            label.text = ContentData.getLabelText("more");
            isInit = true;
        }
    }

    IEnumerator loadTeaserImage()
    {
        WWW www = new WWW(imageURL);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = new Texture2D(www.texture.width, www.texture.height, TextureFormat.DXT1, false);
            Rect recTmp = new Rect(0, 0, tex.width, tex.height);
            // The sprite uses the downloaded texture with a bottom-left pivot at 100 pixels per
            // unit.
            teaserImage.sprite = Sprite.Create(www.texture, recTmp, new Vector2(0.0f, 0.0f), 100.0f);
            Destroy(tex);
        }
        // Set even when the image failed, so the label and colour stay without an image.
        isInit = true;
    }

    public void openURL()
    {
        UI.setState(UI.State.moreApps);
        // Re-enabling undoes `setCallBack` disabling the button, so it works again on return.
        setEnable(true);
    }

    public void fadeIn()
    {
        LeanTween.cancel(gameObject);
        // Slides from the current x to `xPos` over 0.35s after 0.1s; `move` applies each value.
        LeanTween.value(gameObject, rectTrans.anchoredPosition.x, xPos, 0.35f).setEase(LeanTweenType.easeOutCubic).setOnUpdate(move).setDelay(0.1f);
    }

    public void hideButton()
    {
        LeanTween.cancel(gameObject);
        move(outXPos);
    }

    public void move(float val)
    {
        rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
    }
}
