// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAVirtualCurrency,
// TDGAItem, AccountType): nothing is sent; each call is written to the log.
using System.Collections.Generic;
using UnityEngine;

public enum AccountType
{
    ANONYMOUS = 0
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { Debug.Log("TalkingData OnStart " + appId + " " + channelId); }
    /// <summary>
    /// Returns a fixed string, where the real SDK returns an identifier of the device.
    /// </summary>
    public static string GetDeviceId() { return "stand-in-device"; }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Debug.Log("TalkingData OnEvent " + actionId + " " + string.Join(",", parameters ?? new Dictionary<string, object>()));
    }
}

public class TDGAAccount
{
    private readonly string m_AccountId;

    private TDGAAccount(string accountId) { m_AccountId = accountId; }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type) { Debug.Log("TalkingData SetAccountType " + m_AccountId + " " + type); }
    public void SetGameServer(string server) { Debug.Log("TalkingData SetGameServer " + m_AccountId + " " + server); }
    public void SetLevel(int level) { Debug.Log("TalkingData SetLevel " + m_AccountId + " " + level); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { Debug.Log("TalkingData Mission OnBegin " + missionId); }
    public static void OnCompleted(string missionId) { Debug.Log("TalkingData Mission OnCompleted " + missionId); }
    public static void OnFailed(string missionId, string cause) { Debug.Log("TalkingData Mission OnFailed " + missionId + " " + cause); }
}

public static class TDGAVirtualCurrency
{
    /// <summary>
    /// Only logs; virtualCurrencyAmount and paymentType are ignored and nothing is sent, unlike the
    /// real SDK, which reports the charge.
    /// </summary>
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("TalkingData OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType);
    }

    public static void OnChargeSuccess(string orderId) { Debug.Log("TalkingData OnChargeSuccess " + orderId); }
    public static void OnReward(double amount, string reason) { Debug.Log("TalkingData OnReward " + amount + " " + reason); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Debug.Log("TalkingData OnPurchase " + item + " " + itemNumber);
    }
}
