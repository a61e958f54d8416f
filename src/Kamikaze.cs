using UnityEngine;

public class Kamikaze : EnemyScript
{
	public enum moveStates
    { DiagonalpCima, DiagonalpBaixo, Reto }

	public moveStates atualMoveState;

	public float speedx; //velocidade x do Kamikaze

	public float speedy; //velocidade y do Kamikaze

	public float centerLimit; //O limite do centro da camera em que eles descem com certa diagonal

	public bool rastreador; //Se o inimigo é rastreador ou não

	string animat2; //string que ira armazenar o nome da animacao

	public Sprite attackSprite;

	protected override void onEnemyInit() {
        // Compares a world position with the camera's top and bottom edges in world units; an
        // enemy between both bounds keeps its serialized state.
        if (transform.position.y > Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).y){
			atualMoveState = moveStates.DiagonalpBaixo;
		} else if (transform.position.y < Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).y){
			atualMoveState = moveStates.DiagonalpCima;
		}
		// Needs a child named "centerLimit"; its height is where diving turns into straight
		// flight.
		centerLimit = transform.Find("centerLimit").transform.position.y;
    }

	protected override void onEnemyFixedUpdate(float deltaTime) {

		// A tracking enemy takes the player's height once, on the first physics step.
		if (rastreador == true)
		{
			centerLimit = HeroScript.player.transform.position.y;
			rastreador = false;
		}
		updatePosition();
		updateState();
	}

	void updatePosition()
    {
        switch (atualMoveState)
        {
            case moveStates.DiagonalpBaixo:
                transform.Translate(new Vector3(speedx*(-1), speedy*(-1), 0f) * Time.deltaTime);
				break;
			case moveStates.DiagonalpCima:
				transform.Translate(new Vector3(speedx*(-1), speedy, 0f) * Time.deltaTime);
                break;
			case moveStates.Reto:
				// Straight flight moves at the sum of both speeds while spinning 1080 degrees per
				// second.
				transform.Translate(new Vector3((speedx + speedy)* (-1), 0f, 0f) * Time.deltaTime);
                transform.Rotate(Vector3.right, 1080 * Time.deltaTime);
                break;
        }
    }

	void updateState()
    {
		if (transform.position.y < centerLimit && atualMoveState.Equals(moveStates.DiagonalpBaixo))
        {
            atualMoveState = moveStates.Reto;
			updateAnimation();
        }
			
		
        else if (transform.position.y > centerLimit && atualMoveState.Equals(moveStates.DiagonalpCima))
        {
            atualMoveState = moveStates.Reto;
			updateAnimation();
		}
        
    }

	public void updateAnimation()
    {
		exSpriteAnimation anim = GetComponent<exSpriteAnimation>();
		if (anim)
		{
			// Assumes the second clip is the fall animation.
			animat2 = anim.animations[1].name;//pegando o nome da animacao 2

			switch (atualMoveState)
			{
				case moveStates.Reto:
					playAnimation(animat2);//toca a animacao 2 (queda)
					break;
			}
		}
		else if (spriteRenderer)
		{
			
				this.sprite = attackSprite;
			
		}
	}
}
