using UnityEngine;

/// <summary>
/// Base class of a trgger to append something to game.
/// </summary>
public class TriggerBaseScript : MonoBehaviour
{
    /// <summary>
    /// This trigger was triggered
    /// </summary>
    public bool isTrigged;
    /// <summary>
    /// Should this trigger destroy itself?
    /// </summary>
    public bool willSelfDestroy;

    /// <summary>
    /// Is this trigger is on screen?
    /// </summary>
    /// <returns></returns>
    protected virtual bool isOnScreen()
    {
        // Despite the name this is the upper-right corner; true means the trigger is left of the
        // right edge of the screen, and that includes ones already passed.
        Vector3 edgeBottomLeft = Camera.main.ViewportToWorldPoint(Vector3.one);   // Upper right corner
        if (transform.position.x < edgeBottomLeft.x) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// If this trigger is already triggered, how this trigger should update itself in the aftermath?
    /// </summary>
    protected virtual void onTriggerUpdate()
    {

    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "event.png", false);
    }

    /// <summary>
    /// It should be overrided to satify its conditions.
    /// </summary>
    protected virtual void onTriggered()
    {

    }

    /// <summary>
    /// Determines whether this instance is on screen.
    /// If this is and it wasn't tiggered, then it will be and subsquently trigger the action afterwards.
    /// Otherwise, it will call the aftertriggered state.
    /// </summary>
    /// <see cref="TriggerBaseScript.isOnScreen"/>
    /// <see cref="TriggerBaseScript.onTriggered"/>
    /// <see cref="TriggerBaseScript.onTriggerUpdate"/>
    void Update()
    {

        if (isOnScreen() && !isTrigged)
        {
            // Set before onTriggered so the action runs only once.
            isTrigged = true;
            onTriggered();
            // Destroy takes effect at the end of the frame, so onTriggerUpdate still runs once in
            // this frame.
            if (willSelfDestroy)
                Destroy(this.gameObject);
        }

        if (isTrigged)
        {
            onTriggerUpdate();
        }

    }

    /// <summary>
    /// Destroies the trigger before an amount.
    /// </summary>
    /// <param name="offset">The amount of the screen offset.</param>
    public static void destroyTriggerBefore(float offset)
    {
        // Removes every trigger whose world x is less than the given value.
        var triggers = GameObject.FindObjectsOfType<TriggerBaseScript>();
        foreach (TriggerBaseScript trigger in triggers)
        {
            if (trigger.transform.position.x < offset)
            {
                GameObject.Destroy(trigger.gameObject);
            }
        }
    }

}
