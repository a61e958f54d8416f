using UnityEngine;

public class BossExplosionScript : MonoBehaviour {

    public int numberOfExplosion;
    public GameObject explosionPrefab;
    public GameObject[] explosions;
    public GameObject entity;
    public bool willFall;

    public int indexExplosion;

    public float frequency;
    public float timer;
    public float xTime;
    public Vector3 speedFallShotDown;
    public float factorFall;
	public float alpha;

    public bool finishExplosions;

    void Start ()
    {
        alpha = 1f;
        finishExplosions = false;
        if (entity != null)
        {
            // Attached the Entity
            transform.parent = entity.transform;
            transform.localPosition = Vector3.zero;
        }

        explosions = new GameObject[numberOfExplosion];
        for (int i = 0; i < explosions.Length; i++)
        {
            // Loading the explosions
            explosions[i] = GameObject.Instantiate(
                    explosionPrefab,
                    transform.position,
                    Quaternion.identity
                ) as GameObject;
            explosions[i].SetActive(false);
            MegaExplosion mega = explosions[i].GetComponent<MegaExplosion>();

            // A large limit keeps MegaExplosion from taking over movement, so this script controls
            // it.
            mega.limit = 100f; //Avoid the gravity thing. so I increased so I could just control
            if (entity != null)
            {
                mega.centralPosition = entity.transform.position;
                explosions[i].transform.parent = this.transform;
                explosions[i].SetActive(false);
            }
        }
    }

    void Update()
    {
        if (finishExplosions)
            return;

        for (int i = 0; i < explosions.Length; i++)
        {
            //update central positions
            explosions[i].GetComponent<MegaExplosion>().centralPosition = this.transform.position;
        }

        timer += Time.deltaTime;
        //Wait all exposions if not perfectible for halfstages. Always go explosions 0 to end.
        if (indexExplosion < explosions.Length)
        {
            // Explosion n goes off once timer exceeds n * frequency, and the timer is reset after
            // each one.
            if (timer > indexExplosion * frequency)
            {
                //Active the explosion
                explosions[indexExplosion].SetActive(true);

                //Gera as cores do lançador de explosions c:
                float red = UnityEngine.Random.value >= 0.5 ? 1 : 0;
                float green = UnityEngine.Random.value >= 0.5 ? 1 : 0;
                float blue = UnityEngine.Random.value >= 0.5 ? 1 : 0;
                // The random colour is limited to the six pure hues with no black or white. Red is
                // forced when all are 0, and blue is dropped when all are 1.
                if (red == 0 && green == 0 && blue == 0) { red = 1; } //Evita a cor preta
                else if (red == 1 && green == 1 && blue == 1) { blue = 0; } //Evita a cor branca
                if (entity != null)
                {
                    entity.GetComponent<EntityScript>().setSpriteColor(new Color(red,green,blue,this.alpha));
                    //Place the explosion in the front
                    transform.position = entity.transform.position;
                    // Moves the effect one unit toward the camera so it is drawn in front of the
                    // boss.
                    transform.position += Vector3.back;
                }

                timer = 0f;
                //Increment explosion positins
                indexExplosion++;
            }
        }
        else
        {
            //Garantee restart and update if length differs after or before halfstages
            indexExplosion = 0;
        }
		
        if (timer > 3f && willFall)
        {
            xTime += Time.deltaTime;
            // The fall speed climbs from 0 toward speedFallShotDown; at xTime = factorFall it is
            // about 63% of the way there.
            entity.transform.Translate(speedFallShotDown * (1.0f - Mathf.Exp(-1f * xTime / factorFall)));
            // Adds a steady pull to the left of 190 units per second.
            entity.transform.Translate(Vector3.left * Time.deltaTime * 190);
        }
    }

    public void SetEndExplosions()
    {
        this.finishExplosions = true;
        for (int i = 0; i < explosions.Length; i++)
        {
            if (explosions[i] != null)
            {
                explosions[i].GetComponent<MegaExplosion>().shouldLoop = false;
            }
        }
    }

}
