using UnityEngine;

/// <summary>
/// Pool of alert warnings made from alertPrefab in Start; provideAlert returns null when none is
/// free.
/// </summary>
public class AlertManagerScript : MonoBehaviour
{
	public static AlertManagerScript instance;

	public GameObject alertPrefab;
	public int maxAlerts;

	private PoolObject<AlertScript> _poolAlerts;

	void Start()
	{
		AlertManagerScript.instance = this;
		_poolAlerts = new PoolObject<AlertScript>(maxAlerts, createAlert);
	}

	AlertScript createAlert()
	{
		// Left active, so the alert's own Start hides it.
		GameObject alert = Instantiate(alertPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		alert.transform.parent = this.transform;
		return alert.GetComponent<AlertScript>();
	}

	public AlertScript provideAlert()
	{
		return _poolAlerts.aquireObject();
	}

	public void recycleAlert(AlertScript alert)
	{
		alert.reset();
		_poolAlerts.recycleObject(alert);
	}
}
