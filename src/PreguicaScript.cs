/*
 * Drops an enemy from one sprite height above its spawn point down to the spawn height. It then
 * walks back and forth between randomly drawn turn points until it comes within 30 units of the
 * player's x, after which it falls. Every fixed step also shifts it right by EnemiesScript speed.
 * The code moves states only from DESCENDING to WALKING to RELEASE.
 */
using UnityEngine;

public class PreguicaScript : EnemyScript
{
  	public enum evStates
	{
	    NONE,
	    DESCENDING,
	    WALKING,
	    RELEASE
	};

    public evStates currentState;
    public float yLimit;
    public float leftLimit;
    public float rightLimit;
    private float currentRightLimit;
    private float currentLeftLimit;
    public float walkSpeed;
    public float fallSpeed;
    public float factorGravity;

  	protected override void onEnemyInit ()
	{
		yLimit = this.transform.position.y;
		this.transform.position += new Vector3(0,getSpriteHeight(),0);
		changeState(evStates.DESCENDING);
	}
	
	protected override void onEnemyFixedUpdate(float deltaTime)
	{
	    this.transform.position += new Vector3(EnemiesScript.instance.speed,0,0)*Time.deltaTime;
		updateState ();
	}
	
	private void changeState(evStates newState)
	{
	    if (!currentState.Equals(newState)) 
		{
		    this.currentState = newState;
		    switch (currentState) 
		    {
		    case evStates.WALKING:
		        // On entering WALKING, the limit fields change from distances into absolute x
		        // bounds. At x 100 with leftLimit 20 and rightLimit 40 they become 80 and 140.
		        // This runs once, since WALKING is entered once.
		        leftLimit = transform.position.x - leftLimit;
		        rightLimit += transform.position.x;
		        currentLeftLimit = Random.Range(leftLimit, transform.position.x); 
		        currentRightLimit = Random.Range(transform.position.x,rightLimit);
		        break;
		    case evStates.RELEASE:
		        // The release fall starts from rest.
		        fallSpeed = 0;
		        break;
		    }
		}
	}
	
	private void updateState()
	{
		switch (currentState) 
		{
		    
		    case evStates.DESCENDING:
		        // fallSpeed grows by factorGravity per step, not per second.
		        fallSpeed+=factorGravity;
		        transform.Translate(fallSpeed*Vector3.down*Time.deltaTime);
		        
		        if(transform.position.y < yLimit)
		        {
		            transform.position = new Vector3(transform.position.x,yLimit,0);
		            changeState (evStates.WALKING);
		        }
		        break;
		    case evStates.WALKING:
		        transform.Translate(walkSpeed*Vector3.right*Time.deltaTime);
		        
		        if(Mathf.Abs(transform.position.x -HeroScript.player.transform.position.x) < 30)
		        { 
		            changeState (evStates.RELEASE);
		        }
		        
		        else if(transform.position.x < currentLeftLimit)
		        {
		           // Turning 180 degrees about the up axis flips local right, so the Translate
		           // above walks the other way. A new turn point is then drawn between here and
		           // the outer bound.
		           transform.Rotate(Vector3.up,180);    
		           currentRightLimit = Random.Range(transform.position.x,rightLimit);
		        }
		        else if(transform.position.x > currentRightLimit)
		        {
		           
		           currentLeftLimit = Random.Range(leftLimit, transform.position.x); 
		           transform.Rotate(Vector3.up,180);
		        }
		        break;
		    case evStates.RELEASE:
		        fallSpeed+=factorGravity;
		        transform.Translate(fallSpeed*Vector3.down*Time.deltaTime);
		        break;
		    
		}
	}
}
