using UnityEngine;

/// <summary>
/// While startBlinking is set, blinks the cat's sprite for a short while, then shows it and turns
/// col back on.
/// </summary>
public class CharacterHit : MonoBehaviour
{
    public bool startBlinking;
    public Collider2D col;
    private float blinkTime;

    void Update()
    {
        if (!startBlinking)
        {
            return;
        }

        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        blinkTime += Time.deltaTime;
        if (blinkTime < 1.5f)
        {
            sprite.enabled = (int)(blinkTime * 10) % 2 == 1;
        }
        else
        {
            sprite.enabled = true;
            col.enabled = true;
            startBlinking = false;
            blinkTime = 0;
        }
    }
}
