/*
 * Shows and hides the bundle purchase dialog. openPanel fills its texts, switches the UI to the
 * iap state and fades the canvas in after a delay. closePanel fades it out, deactivates it when
 * the fade ends and returns the UI to the level overview. openParentalGate hides the dialog
 * content behind the parental gate and enables the blend, so a press on the blend then closes the
 * panel.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class BundlePreviewPanel : MonoBehaviour
{
    public BundlePreviewBlend blend;
    public PurchaseButton purchaseButton;
    public RestorePurchaseButton restoreButton;
    public OpenIPAButton openIPAButton;
    public CloseBundlePreviewButton closeButton;
    public GameObject content;
    public ParentalGate parentalGate;
    public Text headline;
    public Text subline;
    public Text priceLabel;

    public UI.State lastUIState;

    public void setPanel()
    {
        purchaseButton.setLabel();
        closeButton.setLabel();
        restoreButton.setLabel();

        string price = BundleSettings.getPrice();

        if (price == string.Empty)
        {
            price = string.Empty;
        }

        headline.text = ContentData.getLabelText("purchaseHeadline");
        subline.text = ContentData.getLabelText("purchaseSubline");
        priceLabel.text = price;

        // Keeps the blend disabled, so a press behind the dialog does not close it until
        // openParentalGate enables it.
        blend.setEnable(false);
    }

    public void openPanel ()
    {
        setPanel();
        // closePanel sets levelOverview rather than restoring this stored state.
        lastUIState = UI.state;
        UI.setState(UI.State.iap);
        parentalGate.hidePanel();
        content.SetActive(true);
        purchaseButton.setEnable(true);
        closeButton.setEnable(true);
        closeButton.gameObject.SetActive(true);
        if (BundleSettings.unlocked)
        {
            restoreButton.gameObject.SetActive(false);
        }
        else
        {
            restoreButton.gameObject.SetActive(true);
            restoreButton.setEnable(true);
        }
        
        // Alpha starts at zero, so the fade below waits 0.2 s, then reaches full opacity after
        // 0.15 s.
        GetComponent<CanvasGroup>().alpha = 0f;
        gameObject.SetActive(true);
        // Cancels a running close fade whose completion would otherwise deactivate the reopened
        // panel.
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.15f).setOnComplete(() => enableBlend()).setDelay(0.2f);
    }

    public void openParentalGate()
    {
        BundleSettings.destroyLoadingIndicator();
        // Stops a pending open fade while the gate takes over.
        LeanTween.cancel(gameObject);
        content.SetActive(false);
        parentalGate.showPanel();
        blend.setEnable(true);
    }

    public void purchaseBundle()
    {
        closePanel();
        BundleSettings.getBundle();
    }

    public void restoreBundle()
    {
        BundleSettings.restoreBundle(new BundleSettings.Callback(closePanel));
    }

    public void enableBlend()
    {
    }

    public void closePanel()
    {
        BundleSettings.destroyLoadingIndicator();
        // The object is deactivated only after this 0.1 s fade ends, but the state changes below
        // take effect at once.
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.1f).setOnComplete(() => { resetLevelOverview(); gameObject.SetActive(false); });

        if (!BundleSettings.unlocked)
        {
            openIPAButton.resetButton();
        }
        closeButton.gameObject.SetActive(false);
        TouchManagerMenu.activateButtons();
        UI.setState(UI.State.levelOverview);
    }

    public void resetLevelOverview ()
    {
    }

    private void Update()
    {
        // Escape closes the panel on any frame while this object is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closePanel();
        }
    }
}
