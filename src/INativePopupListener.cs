/// <summary>
/// Marks the object a native popup reports its button taps to (Utils.ShowNativePopup).
/// </summary>
public interface INativePopupListener
{
}
