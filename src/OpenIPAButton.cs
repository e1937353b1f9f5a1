/// <summary>
/// The menu's button that opens the purchase dialog.
/// </summary>
public class OpenIPAButton : ButtonBase
{
    void Start()
    {
        callback = UI.openIAPPanel;
    }

    /// <summary>
    /// Makes the button pressable again once the dialog has closed.
    /// </summary>
    public void resetButton()
    {
        reset();
    }
}
