/*
 * Animates a SpriteRenderer by cycling through yemSpritelari every 0.12 seconds using
 * InvokeRepeating.
 */
using UnityEngine;

public class yemAnim : MonoBehaviour
{
    public Sprite[] yemSpritelari;
    private SpriteRenderer yem;
    private int currentAnim;

    void Start()
    {
        yem = gameObject.GetComponent<SpriteRenderer>();
        InvokeRepeating("YemAnimi", 0.12f, 0.12f);
    }

    void YemAnimi()
    {
        // The index advances before assignment and wraps after the last sprite. With four sprites,
        // the order is 1, 2, 3, 0, 1.
        if (currentAnim < yemSpritelari.Length - 1)
        {
            currentAnim = currentAnim + 1;
        }
        else
        {
            currentAnim = 0;
        }

        yem.sprite = yemSpritelari[currentAnim];
    }
}
