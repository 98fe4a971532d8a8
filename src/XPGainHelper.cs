/*
 * Lazily created shared instance of an empty helper; Instance builds it on the first call and
 * reuses it afterwards.
 */
using UnityEngine;

public class XPGainHelper
{
    public static XPGainHelper instance;

    
    public XPGainHelper()
    {
    }

    public static XPGainHelper Instance()
    {
        if (instance == null)
        {
            instance = new XPGainHelper();
        }

        return instance;
    }
}
