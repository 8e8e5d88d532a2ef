// Stand-in for the publisher SDK (NorvarioSDK): its exit dialog quits the application; the network check is only
// recorded.
using UnityEngine;

public class NorvarioSDK
{
    private static NorvarioSDK m_Instance;
    private static int m_Generation;

    public static NorvarioSDK Instance
    {
        get
        {
            if (m_Instance == null || m_Generation != Engine.s_Generation) m_Instance = new NorvarioSDK();
            m_Generation = Engine.s_Generation;
            return m_Instance;
        }
    }

    public bool StartNetWorkCheck { get; set; }

    public void OnExit() { Application.Quit(); }
}
