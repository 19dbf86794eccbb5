/// <summary>
/// A view given new data of type T, or told that fetching its initial data failed.
/// </summary>
public interface IView<T>
{
    void OnDataChanged(T Data);
    void OnFailedGetInitData();
}
