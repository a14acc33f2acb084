/// <summary>
/// An e-mail for SharingManager to hand to the device's mail composer.
/// </summary>
public class EmailData
{
	public string Subject = string.Empty;
	public string Body = string.Empty;
	public bool IsHtml;
}
