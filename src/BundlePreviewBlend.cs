/*
 * Closes the preview panel when the pointer is pressed on this object while enabled, then disables
 * itself until the panel enables it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BundlePreviewBlend : MonoBehaviour, IPointerDownHandler
{
    public BundlePreviewPanel previewPanel;		//Fenster für den Freischaltungs-Dialog
    public bool enable;							//Ist der Blend aktiv?

    public void OnPointerDown(PointerEventData eventData)
    {
        if (enable)
        {
            previewPanel.closePanel();
            setEnable(false);
        }      
    }

    public void setEnable(bool en)
    {
        enable = en;
    }
}
