using UnityEngine.UI;

/// <summary>
/// The purchase dialog's close button.
/// </summary>
public class CloseBundlePreviewButton : ButtonBase
{
    public BundlePreviewPanel previewPanel;
    public Text label;

    void Awake()
    {
        callback = previewPanel.closePanel;
    }

    public void setLabel()
    {
        label.text = ContentData.getLabelText("close");
    }
}
