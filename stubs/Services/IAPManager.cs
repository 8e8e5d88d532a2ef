// Stand-in for the billing SDK (IAPManager, IAPItem, IAPResult). No store is reached: there is one product, id 1
// ("all hints"), and every purchase and every restore answers unpaid on the next frame. Only a test's own call
// (AnswerPaid) can make it answer paid.
using System;
using UnityEngine;

public class IAPItem
{
    public int ID;
    public string Name;
    public string Price;
}

public class IAPResult
{
    public int ID;
}

public class IAPManager
{
    private static IAPManager m_Instance;
    private static int m_Generation;

    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null || m_Generation != Engine.s_Generation) m_Instance = new IAPManager();
            m_Generation = Engine.s_Generation;
            return m_Instance;
        }
    }

    private readonly IAPItem m_AllTips = new IAPItem { ID = 1, Name = "all hints", Price = "¥12.00" };

    /// <summary>What the store answers; only a test sets it.</summary>
    public bool AnswerPaid { get; set; }

    public IAPItem GetIAPItemByID(int id) { return id == m_AllTips.ID ? m_AllTips : null; }

    public string GetProdectPrice(int id) { return id == m_AllTips.ID ? m_AllTips.Price : ""; }

    public void BuyProduct(int id, Action<bool, IAPResult> callBack)
    {
        bool paid = AnswerPaid && GetIAPItemByID(id) != null;
        Debug.Log("Purchase of product " + id + (paid ? " paid" : " not paid"));
        Engine.NextFrame(() => callBack(paid, new IAPResult { ID = id }));
    }

    public void RestoreTransaction(Action<bool, IAPResult> callBack)
    {
        bool paid = AnswerPaid;
        Debug.Log("Restore " + (paid ? "found a purchase" : "found nothing"));
        Engine.NextFrame(() => callBack(paid, new IAPResult { ID = m_AllTips.ID }));
    }
}
