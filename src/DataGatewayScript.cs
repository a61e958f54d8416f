/*
 * Static facade for key-value persistence of floats, ints and strings. Each public static call
 * forwards to one lazily created backend, a PlayerPrefsScript, which must derive from this class.
 * Its overrides of the protected virtual methods do the storage. The base versions store nothing
 * and hand back the caller's default.
 */
using UnityEngine;

public class DataGatewayScript : Object
{
    /// <summary>
    /// Cached backend, created on first use through the instance property.
    /// </summary>
    static DataGatewayScript _instance;

    /// <summary>
    /// Protected, so only subclasses can be constructed.
    /// </summary>
    protected DataGatewayScript() { }

    static DataGatewayScript instance
    {
        get
        {
            if(_instance == null)
            {
                // PlayerPrefsScript is the only backend this property ever creates.
                _instance = new PlayerPrefsScript();
            }

            return _instance;
        }
    }

    protected virtual void _flushData() { }

    protected virtual void _deleteAll() { }
    protected virtual void _deleteKey(string key) { }

    /// <summary>
    /// Base getters return the supplied default unchanged, so a backend that does not override them
    /// yields the default for every key.
    /// </summary>
    protected virtual float _getFloat(string key, float defaultFloat) { return defaultFloat; }
    protected virtual int _getInt(string key, int defaultInt) { return defaultInt; }
    protected virtual string _getString(string key, string defaultString) { return defaultString; }

    protected virtual void _setFloat(string key, float aFloat) { }
    protected virtual void _setInt(string key, int aInt) { }
    protected virtual void _setString(string key, string aString) { }

    public static void flushData()
    {
        DataGatewayScript.instance._flushData();
    }
    
    public static void deleteAll()
    {
        DataGatewayScript.instance._deleteAll();
    }

    public static void deleteKey(string key)
    {
        DataGatewayScript.instance._deleteKey(key);
    }

    /// <summary>
    /// When the caller omits the default, reads fall back to 0, 0 or an empty string.
    /// </summary>
    public static float getFloat(string key, float defaultFloat = 0f)
    {
        return DataGatewayScript.instance._getFloat(key, defaultFloat);
    }

    public static int getInt(string key, int defaultInt = 0)
    {
        return DataGatewayScript.instance._getInt(key, defaultInt);
    }

    public static string getString(string key, string defaultString = "")
    {
        return DataGatewayScript.instance._getString(key, defaultString);
    }

    public static void setFloat(string key, float aFloat)
    {
        DataGatewayScript.instance._setFloat(key, aFloat);
    }

    public static void setInt(string key, int aInt)
    {
        DataGatewayScript.instance._setInt(key, aInt);
    }

    public static void setString(string key, string aString)
    {
        DataGatewayScript.instance._setString(key, aString);
    }
}
