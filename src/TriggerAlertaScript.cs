using UnityEngine;

/// <summary>
/// Trigger que, ao entrar na tela,
/// posiciona os alertas nas posições definidas.
/// </summary>
public class TriggerAlertaScript : TriggerBaseScript
{
    /// <summary>
    /// Offsets from the trigger position; the first entry is the one marked as alerted.
    /// </summary>
    public Vector3[] pos_alertas; //diferentes posicoes de alertas a serem chamados pelo trigger

    private Vector3 offset; //this offset is used for one final correction. If one alert go out of left limit of camera, it will have his position adjusted.

    void Start()
    {
        willSelfDestroy = true;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "alerta.png", false);
    }


    /// <see cref="TriggerBaseScript.onTriggered"/>
    protected override void onTriggered()
    {
        AlertScript[] placed = new AlertScript[pos_alertas.Length];

        for (int i = 0; i < pos_alertas.Length; i++)
        {
            AlertScript alert = AlertManagerScript.instance.provideAlert();

            if (alert == null)
            {
                Debug.LogError("No alerts!");
                break;
            }

            // The correction is worked out once, from the first alert that passes the left edge,
            // and then the same shift is applied to every alert.
            if (offset.Equals(Vector3.zero))
            {
                if ((this.transform.position.x + pos_alertas[i].x - ((alert.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2))) < Camera.main.ViewportToWorldPoint(Vector3.zero).x)
                {
                    var xp_rBorder = Camera.main.ViewportToWorldPoint(Vector3.zero).x;

                    var xp_left = (this.transform.position.x + pos_alertas[i].x - ((alert.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2)));

                    // Shift needed to put the alert's left edge on the camera's left edge. Edge at
                    // 0 and left side at -30 gives offset.x = 30.
                    offset.x += xp_rBorder - xp_left;
                }
            }

            alert.setAlerted(i == 0);
            placed[i] = alert;
        }

        for (int i = 0; i < placed.Length; i++)
        {
            if (placed[i] != null)
            {
                placed[i].transform.position = this.transform.position + pos_alertas[i] + offset;
            }
        }
    }
}
