/// <summary>
/// Something observers can be told about; the first argument of every IObserver.OnNotify.
/// </summary>
public interface ISubject
{
}
