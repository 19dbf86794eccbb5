/*
 * Keeps one cached PaymentListData and pushes each new copy to the registered views; LoadData and
 * a successful BuyForUser both replace it through SetData. A view that registers before anything
 * is cached starts a load, so several early views each send their own request.
 */
using System.Collections.Generic;

/// <summary>
/// The user's bank of shop items as the server last sent it, and the views that show it.
/// </summary>
public class PaymentListController
{
    private static PaymentListController instance;
    public static PaymentListController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PaymentListController();
            }
            return instance;
        }
    }

    private PaymentListData data;
    private readonly List<IView<PaymentListData>> views = new List<IView<PaymentListData>>();

    public DataPromise<PaymentListData> LoadData()
    {
        var promise = new DataPromise<PaymentListData>();
        new PaymentListRequest().SendRequest().Done(resp =>
        {
            if (resp.Successful)
            {
                SetData(resp.data);
            }
            // The promise resolves even on failure, carrying whatever data the response held; the
            // cache is left unchanged in that case.
            promise.Resolve(resp.Successful, resp.data);
        });
        return promise;
    }

    /// <summary>
    /// On success the views get the bank that the server answered with.
    /// </summary>
    public ResponsePromise<PaymentListResponse> BuyForUser(params string[] storeIds)
    {
        var promise = new BuyItemsRequest(storeIds).SendRequest();
        promise.Done(resp =>
        {
            if (resp.Successful)
            {
                SetData(resp.data);
            }
        });
        return promise;
    }

    private void SetData(PaymentListData newData)
    {
        data = newData;
        // Iterates over a copy so that a view adding or removing itself inside OnDataChanged does
        // not break the loop.
        foreach (var view in views.ToArray())
        {
            view.OnDataChanged(data);
        }
    }

    public void AddViewListener(IView<PaymentListData> view)
    {
        views.Add(view);
        if (data != null)
        {
            view.OnDataChanged(data);
        }
        else
        {
            LoadData().Done((success, loaded) =>
            {
                // Success has already reached the view through SetData. Only failure is reported,
                // and only to a view that is still registered.
                if (!success && views.Contains(view))
                {
                    view.OnFailedGetInitData();
                }
            });
        }
    }

    public void RemoveViewListener(IView<PaymentListData> view)
    {
        views.Remove(view);
    }
}
