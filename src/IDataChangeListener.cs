/// <summary>
/// Contract for receiving a changed value of type T.
/// </summary>
public interface IDataChangeListener <T>
{
    void OnDataChange(T data);
}
