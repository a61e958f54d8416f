using UnityEngine;

/// <summary>
/// Monkey that swings between two tilt limits, throwing one banana each time it passes upright.
/// </summary>
public class MacacoScript : EnemyScript
{

	public enum evStates { 
		NONE,
		GOINGLEFT,
		GOINGRIGHT,
		DEAD,
	}

    public evStates currentState;

	public evStates firstState;
	public GameObject corpoMacaco;

	public GameObject canhaoMacaco;

    public int numAttacks; //numero de vezes que o macaco ira atirar

    private int curAttacks; //ataques atuais contabilizados

    bool canShot; //variavel que faz o macaco atirar so uma vez

    public float maxAngleRight; //angulo maximo a direita

    public float maxAngleLeft;  //angunlo maximo a esquerda

    public float speedRotation; //velocidade da rotação

	public float macacoAngle; //angulo do macaco feito a partir da conversao do EulerAngleToMacacoAngle

    public GameObject bananaPrefabShow; //variavel que saberá a posição no eixo x da banana
	float startCanhaoPositioninX; //variavel que saberá a posição no eixo x do canhao quando instanciado
	float startBananaPositioninX;

	public EntityScript spriteEntity; //variavei spriteEntity que serve para heranca de comportamentos

	protected override void onEnemyInit()
    {
        base.onEnemyInit();

        startCanhaoPositioninX = canhaoMacaco.transform.localPosition.x; //pega a posição no eixo x do canhao no inicio do jogo

		startBananaPositioninX = bananaPrefabShow.transform.localPosition.x; //pega o valor atual do prefab voltando para o estado inicial

		changeState(firstState); //Muda o estado do macaco

		canShot = true; //inicia como true
	}

	protected override void onEnemyActive() {
		AudioSource aSource = GetComponent<AudioSource>();
		if (aSource) {
			aSource.Play(); //toca o som do macaco
		}
		ActiveEnemiesScript.instance.addActiveEnemy(spriteEntity);
    }
	
	
	//update que roda a fisica do movimento dos macacos
    protected override void onEnemyFixedUpdate(float deltaTime) {
		// Constant rightward drift added to the swing.
		transform.position += new Vector3(60f, 0f, 0f) * Time.deltaTime;
		updateState();
    }

    //update que altera o estado da classe para fazer a fisca na velocidade certa do jogo
    void updateState() {
		// Converts the 0..360 euler angle to -180..180 so the limits and the zero crossing can be
		// compared.
		macacoAngle = EulerAngleToMacacoAngle(transform.rotation.eulerAngles.z); //faz a leitura do angulo atual do macaco e executa as acoes abaixo a partir dele
		
		switch (currentState) {
			//estado onde o macato estará rotatcionando para esquerda
			case evStates.GOINGLEFT:
				transform.Rotate(Vector3.forward, -speedRotation*Time.deltaTime);

				// canShot allows one throw per swing; changeState resets it.
				if (macacoAngle < 0 && canShot == true)
				{
                    atiraBanana(); //funcao que atirar a banana  chamada

					//animando os sprties do macaco
					spriteEntity.playAnimation("MonkeyShootAnim");

					bananaPrefabShow.SetActive(false);

                    curAttacks++; //incrementando o contador de ataques atriavel ao macaco
				}

                // Going left the angle decreases, so maxAngleRight is expected to be the lower
                // limit.
                if (macacoAngle < maxAngleRight)
                {
                    if (curAttacks >= numAttacks) //Caso o numero de attacks seja igual ou maior que o numero de attacks do macaco, ele ira destruir ele
                    {
                        // After the last attack it keeps swinging but is removed once off camera.
                        deadCondition = DeadCondition.OUT_CAMERA;
                    }
                    changeState(evStates.GOINGRIGHT); //Muda para o estado em que ele ira andar para direita
                }
			break;
			//estado onde o macato estará rotatcionando para direita
			case evStates.GOINGRIGHT:
				transform.Rotate(Vector3.forward, speedRotation*Time.deltaTime);

				if (macacoAngle > 0 && canShot == true)
				{
                    atiraBanana(); //funcao que atirar a banana  chamada
					
					//animando os sprites do macaco
					spriteEntity.playAnimation("MonkeyShootAnim");

					bananaPrefabShow.SetActive(false);

                    curAttacks++; //incrementando os ataques do macaco
                }

                if (EulerAngleToMacacoAngle(transform.rotation.eulerAngles.z) > maxAngleLeft)
                {
                    if (curAttacks >= numAttacks) //Caso o numero de attacks seja igual ou maior que o numero de attacks do macaco, ele ira destruir ele
                    {
                        deadCondition = DeadCondition.OUT_CAMERA;
                    }
                    changeState(evStates.GOINGLEFT); //Muda para o estado em que o macaco ira para esquerda
                }
			break; 

			

			
		}
	}

    //funcao que atira a banana do macaco a partir do CannonScript
    void atiraBanana()
    {
        canhaoMacaco.GetComponent<CannonScript>().shot();
		
		canShot = false;
	}

	void changeState(evStates newState) {
		if (!currentState.Equals(newState)) {
			currentState = newState;
			canShot = true;
			switch (currentState) {

				case evStates.GOINGLEFT: //caso ele esteja virado para esqueda
					transform.rotation = Quaternion.identity;
					transform.Rotate(new Vector3(0f, 0f, maxAngleLeft));


					// Flips the body only when it faces the other way, so repeated entries do not
					// undo it.
					if (corpoMacaco.transform.rotation.eulerAngles.y < 10) //modificando a visao do usuario caso ele altere o estado
					{
						corpoMacaco.transform.Rotate(new Vector3(0f, 180f, 0f));
                    }
					
				
					//animando os sprites do macaco
					spriteEntity.playAnimation("MonkeyIdleAnim");


					bananaPrefabShow.transform.localPosition = new Vector3(startBananaPositioninX, bananaPrefabShow.transform.localPosition.y, 0);
					bananaPrefabShow.transform.localRotation = Quaternion.identity;

					// The cannon takes the banana's height so both sit at the same spot.
					canhaoMacaco.transform.localPosition = new Vector3(startCanhaoPositioninX, bananaPrefabShow.transform.localPosition.y, 0f);
					canhaoMacaco.transform.localRotation = Quaternion.identity;
					bananaPrefabShow.SetActive(true);

                break;

				case evStates.GOINGRIGHT: //caso ele esteja virado para direita
					transform.rotation = Quaternion.identity;
					transform.Rotate( new Vector3(0f, 0f, maxAngleRight));


                    if (corpoMacaco.transform.rotation.eulerAngles.y > 0) //modificando a visao do usuario caso ele altere o estado
                    {
						corpoMacaco.transform.Rotate(new Vector3(0f, 180f, 0f));
					}
					
					//animando os sprites do macaco
					spriteEntity.playAnimation("MonkeyIdleAnim");
                    
					// Mirrors the banana and cannon to the other side by negating their start
					// offsets.
					bananaPrefabShow.transform.localPosition = new Vector3(-startBananaPositioninX, bananaPrefabShow.transform.localPosition.y, 0);
					bananaPrefabShow.transform.localRotation = Quaternion.identity;
					bananaPrefabShow.transform.Rotate(Vector3.up, 180);

					canhaoMacaco.transform.localPosition = new Vector3(-startCanhaoPositioninX, bananaPrefabShow.transform.localPosition.y, 0f);
					canhaoMacaco.transform.localRotation = Quaternion.identity;
					canhaoMacaco.transform.Rotate(Vector3.up, 180); //faz o canhao virar de 180 graus para direita depois de instanciado
					bananaPrefabShow.SetActive(true);

				break;

			}
		}
	}

    //funcao que retona os valores do angulo de euler para um angulo do macaco(transforma os dados do objeto macaco para utilizar melhor no projeto)
    float EulerAngleToMacacoAngle(float angle)
    {
        if (angle > 180)
            return -360 + angle;
        else
            return angle;
    }

	//funcao que e chamada quando o macaco morre
	protected override bool onCustomDead(float deltaTime) {
		// Moves the root to the body and zeroes the body offset, keeping the banana where it was,
		// so the fall starts from the visible body.
		transform.position = corpoMacaco.transform.position;
		float yOffset = corpoMacaco.transform.localPosition.y;
		corpoMacaco.transform.localPosition = Vector3.zero;
		bananaPrefabShow.transform.localPosition -= new Vector3(0f, yOffset, 0f);
		deadCondition = DeadCondition.BELLOW_CAMERA;
		deadType = DeadType.FALL;
		return false;
	}


}
