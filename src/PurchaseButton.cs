using UnityEngine.UI;

/// <summary>
/// The purchase dialog's purchase button: it opens the parental gate.
/// </summary>
public class PurchaseButton : ButtonBase
{
    public BundlePreviewPanel previewPanel;
    public Text label;

    void Awake()
    {
        callback = previewPanel.openParentalGate;
    }

    public void setLabel()
    {
        label.text = ContentData.getLabelText("purchase");
    }
}
