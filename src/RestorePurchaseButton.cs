using UnityEngine.UI;

/// <summary>
/// The purchase dialog's restore button: it asks the store for an earlier purchase.
/// </summary>
public class RestorePurchaseButton : ButtonBase
{
    public BundlePreviewPanel previewPanel;
    public Text label;

    void Awake()
    {
        callback = previewPanel.restoreBundle;
    }

    public void setLabel()
    {
        label.text = ContentData.getLabelText("restore");
    }
}
