using UnityEngine;

/// <summary>
/// Enabled by UI once the fight panel is open: the cat wins with a chance equal to the energy the
/// bar shows, then sets the panel's fightAc back to false and disables itself.
/// </summary>
public class FightSystem : MonoBehaviour
{
    public UI uiSc;

    void Update()
    {
        if (Random.Range(0, 100) < uiSc.energyBar.value)
        {
            uiSc.fightKazandi = true;
        }
        else
        {
            uiSc.fightKaybetti = true;
        }

        GetComponent<Animator>().SetBool("fightAc", false);
        enabled = false;
    }
}
