using UnityEngine;

/// <summary>
/// Singleton "HUD" do jogo -> Score, corações, mapa...
/// </summary>
public class HUDScript : MonoBehaviour {
    public GameObject[] hearts;
    public NumberSpriteScript score;

    public int lifes;
    // Use this for initialization
    void Start () {
        updateHUD();
    }

    /// <summary>
    /// Polled every fixed step. The hearts are only rebuilt when hp differs from the cached lifes
    /// value.
    /// </summary>
    void FixedUpdate () {
        updateHUD();
        score.setNow();
    }
    /// <summary>
    /// Atualiza o HUD com as informações da fase e do player
    /// </summary>
    void updateHUD() {
        int newScore = MainStageScript.instance.getTotalScore();
        if (newScore != score.valor) {
            score.valor = newScore;
        }

        // Atualiza as vidas com os valores da fase 
        if (lifes != HeroScript.player.hp) {
            int life = HeroScript.player.hp;

            // Desativa todos
            for (int i = 0; i < hearts.Length; i++) {
                GameObject g = hearts[i];
                g.SetActive(false);
            }
            // Ativa os que tem de ter ativos
            for (int i = 0; i < life && i < 8; i++) {
                hearts[i].SetActive(true);
            }
            // Atualiza a var de controle
            lifes = life;
        }
	}
}
