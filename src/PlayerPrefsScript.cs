/*
 * Backs the DataGatewayScript storage operations with Unity's PlayerPrefs. Each protected override
 * forwards its key, value or default unchanged to the matching PlayerPrefs call, and _flushData
 * writes pending changes to disk through Save.
 */
using UnityEngine;

/// <summary>
/// Conceptual subclass of DataGateway which is specialized in the 
/// operations of PlayerPrefs.
/// </summary>
public class PlayerPrefsScript : DataGatewayScript {

	protected override void _flushData ()
	{
		PlayerPrefs.Save ();
	}

	protected override void _deleteAll ()
	{
		PlayerPrefs.DeleteAll ();
	}

	protected override void _deleteKey (string key)
	{
		PlayerPrefs.DeleteKey (key);
	}

	protected override float _getFloat (string key, float defaultFloat = 0)
	{
		// When the key is absent, PlayerPrefs returns the default given, which is 0 unless the
		// caller passes another.
		return PlayerPrefs.GetFloat (key,defaultFloat);
	}

	protected override int _getInt (string key, int defaultInt = 0)
	{
		return PlayerPrefs.GetInt(key, defaultInt);
	}

	protected override string _getString (string key, string defaultString)
	{
		return PlayerPrefs.GetString(key, defaultString);
	}

	protected override void _setFloat (string key, float aFloat)
	{
		PlayerPrefs.SetFloat(key, aFloat);
	}

	protected override void _setInt (string key, int aInt)
	{
		PlayerPrefs.SetInt(key, aInt);
	}

	protected override void _setString (string key, string aString)
	{
		PlayerPrefs.SetString(key, aString);
	}
}
