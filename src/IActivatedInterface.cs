/// <summary>
/// An object with an on or off flag and an integer priority.
/// </summary>
public interface IActivatedInterface
{
	bool IsActive { get; set; }
	int Priority { get; set; }
}
