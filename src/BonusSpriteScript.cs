using UnityEngine;

/// <summary>
/// Script para bonus implementados in exsprites
/// </summary>
public class BonusSpriteScript : BonusScript {
    /// <summary>
    /// Looked up on every access, so this and viewPortPosition both need the component on the same
    /// object.
    /// </summary>
    public exSpriteFont spriteFont {
        get {
            return GetComponent<exSpriteFont>();
        }
    }

    public exViewportPosition viewPortPosition {
        get {
            return GetComponent<exViewportPosition>();
        }
    }

    public override string text {
        get {
            return spriteFont.text;
        }
        set {
            spriteFont.text = value;
        }
    }

    public override Vector3 bonusPosition {
        get {
            return transform.position;
        }

        // The setter moves the bonus through the viewport component, not the transform, and keeps
        // depth at -60, the same depth Start sets.
        set {
            viewPortPosition.x = value.x;
            viewPortPosition.y = value.y;
            transform.position = new Vector3(transform.position.x, transform.position.y, -60);
        }
    }

    void initScript() {
    }

    // Use this for initialization
    void Start() {
        // alpha do sprite para o inicio da animação 
        spriteFont.botColor = new Color(1, 1, 1, 0);
        spriteFont.topColor = new Color(1, 1, 1, 0);
        spriteFont.shadowColor = new Color(0, 0, 0, 0);

        transform.position = new Vector3(transform.position.x, transform.position.y, -60);

        // inicia como aparecendo, direto na contagem
        state = BonusState.APPEARING;
        // Starts 0.06 viewport units lower, so the rise during APPEARING begins below the
        // requested point.
        viewPortPosition.y -= 0.06f;
        timeAppearing = 0;
        state = BonusState.APPEARING;

        AudioManagerScript.instance.playAudio(bonusSound, false);
    }
    /// <summary>
    /// Lógica da animação dos pontos
    /// </summary>
    void FixedUpdate() {
        // Alpha grows by speed per second. With speed 2, full opacity takes 0.5 s, and in that
        // time the text rises 0.5 * 0.5 = 0.25 viewport units.
        float newAlpha = 0;
        switch (state) {
            // Subi e faz aparecendo
            case BonusState.APPEARING:
                // Interpola o sprite por um aparecendo ate o numero ser aparecer por completo
                newAlpha = spriteFont.botColor.a + Time.deltaTime * speed;
                spriteFont.botColor = new Color(1, 1, 1, newAlpha);
                spriteFont.topColor = new Color(1, 1, 1, newAlpha);
                spriteFont.shadowColor = new Color(0, 0, 0, newAlpha);

                // Sobe a posição "viewport" em y por um fator.
                viewPortPosition.y += 0.5f * Time.deltaTime;
                // Alpha can overshoot 1 within a step, so the check uses >= rather than equality.
                if (spriteFont.botColor.a >= 1) {
                    state = BonusState.APPEARED;
                }
                break;
            // Depois do numero aparecer completamente, o estado se mantem assim ate o tempo acabar 
            case BonusState.APPEARED:
                timeAppearing += Time.deltaTime;
                // Stays fully visible for 1.5 s, counted from entering APPEARED.
                if (timeAppearing > 1.5f) {
                    state = BonusState.DISAPPEARING;
                }
                break;
            case BonusState.DISAPPEARING:
                newAlpha = spriteFont.botColor.a - Time.deltaTime * speed;
                spriteFont.botColor = new Color(1, 1, 1, newAlpha);
                spriteFont.topColor = new Color(1, 1, 1, newAlpha);
                spriteFont.shadowColor = new Color(0, 0, 0, newAlpha);
                if (spriteFont.botColor.a <= 0) {
                    state = BonusState.DISAPPEAREAD;
                }
                break;
            // The object is destroyed one step after alpha reaches zero.
            case BonusState.DISAPPEAREAD:
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Repeats the reset from Start. Each call lowers the position by another 0.06 and plays the
    /// sound again.
    /// </summary>
    public override void showBonus() {
        // alpha do sprite para o inicio da animação 
        spriteFont.botColor = new Color(1, 1, 1, 0);
        spriteFont.topColor = new Color(1, 1, 1, 0);
        spriteFont.shadowColor = new Color(0, 0, 0, 0);

        // inicia como aparecendo, direto na contagem
        state = BonusState.APPEARING;
        viewPortPosition.y -= 0.06f;
        timeAppearing = 0;
        state = BonusState.APPEARING;

        AudioManagerScript.instance.playAudio(bonusSound, false);
    }
}
