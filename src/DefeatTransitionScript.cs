/*
 * Shows a credit count in a sprite font and lowers it by one on each decreaseValue call, stopping
 * at zero.
 */
using UnityEngine;

public class DefeatTransitionScript : MonoBehaviour {
    public exSpriteFont spriteFont;
    private int _oldCredits;

    private string creditsString
    {
        get
        {
            // The "00" format pads to at least two digits, so 7 shows as "07" and 123 stays "123".
            return string.Format("{0:00}", _oldCredits);
        }
    }

    public void setOldCredits(int credits)
    {
        _oldCredits = credits;
        spriteFont.text = creditsString;
    }

    public void decreaseValue()
    {
        if (_oldCredits>0)
        {           
            _oldCredits--;
        }

        spriteFont.text = creditsString;
    }

}
