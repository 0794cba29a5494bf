/*
 * Drives the choice panel and HUD for a shared GameManagerr. The Savas button opens a second fight
 * panel with a scale tween, while Sans costs one life and then wins or loses on a random roll.
 * Fight outcomes arrive through the public fightKazandi and fightKaybetti flags, which Update
 * handles once and clears. A loss returns the controller to the last checkpoint's x at
 * OrtaTransform's height, resets konum and scale, starts blinking and disables the collider; a win
 * adds two lives, capped at 9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI : MonoBehaviour
{
    public Button SavasBtn, SansBtn;

    public GameObject YemekLose, YemekWin;

    public GameObject FightPanel, FightPanel2;
    public GameManagerr manager;
    public GameObject Choices;
    public GameController controller;
    public CharacterHit characterrr;
    public Text Life, Energy;

    public bool fightKazandi, fightKaybetti;

    private float currCountdownValue;

    private int randomNumber;

    public Animator PanelAnimator;

    public GameObject[] kediCanlari;

    public Slider energyBar;

    // Start is called before the first frame update
    void Start()
    {
        SavasBtn.onClick.AddListener(SavasFunction);
        SansBtn.onClick.AddListener(SansFunction);
    }

    void SavasFunction()
    {
        FightPanel2.SetActive(true);
        FightPanel2.transform.DOScale(1, 1);
    }

    void SansFunction()
    {
        Choices.SetActive(false);
        manager.Life = manager.Life - 1;

        // Range(0, 100) gives 0 to 99, so values 0 to 50 lose, which is 51 chances in 100.
        if (Random.Range(0, 100) <= 50)
        {
            YemekLose.SetActive(true);
            StartCoroutine(yemekLoseKapat());

            manager.Pause();

            Vector3 karePos = controller.transform.position;
            karePos.x = CheckpointSystem.instance.GetLastCheckpoint().x;
            karePos.y = controller.OrtaTransform.position.y;

            controller.transform.position = karePos;
            controller.konum = 0;
            controller.transform.localScale = Vector3.one;

            controller.GetComponent<CharacterHit>().startBlinking = true;
            characterrr.col.enabled = false;
        }
        else
        {
            manager.Life = manager.Life + 2;

            // Lives are capped at 9 to match the nine kediCanlari icons; for example, 8 plus 2
            // becomes 9.
            if (manager.Life >= 9)
            {
                manager.Life = 9;
            }


            YemekWin.SetActive(true);
            StartCoroutine(yemekWinKapat());

            manager.Pause();
        }
    }

    /// <summary>
    /// Hides the win panel after two seconds; the lose coroutine below does the same for its own
    /// panel.
    /// </summary>
    public IEnumerator yemekWinKapat()
    {
        yield return new WaitForSeconds(2);
        YemekWin.SetActive(false);
    }
    public IEnumerator yemekLoseKapat()
    {
        yield return new WaitForSeconds(2);
        YemekLose.SetActive(false);
    }
    void FixedUpdate()
    {
        // Energy is shown as a percentage rounded up and written into the slider during the
        // physics step.
        float fillValue = Mathf.Ceil(manager.Energy / manager.MaxEnergy * 100f);

        energyBar.value = fillValue;


    }

    // Update is called once per frame
    void Update()
    {
        if (FightPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fightPanel"))
        {

        }
        else
        {
            // FightSystem is switched on while the fight panel's layer 0 is not in the fightPanel
            // state and fightAc is true.
            if (FightPanel.GetComponent<Animator>().GetBool("fightAc"))
            {
                FightPanel.GetComponent<FightSystem>().enabled = true;
            }
        }

        // kediCanlari needs at least nine entries. With Life 3, only icons 0 to 2 are shown.
        for (var i = 0; i < 9; i++)
        {
            if (i < manager.Life)
            {
                kediCanlari[i].SetActive(true);
            }
            else
            {
                kediCanlari[i].SetActive(false);
            }

        }

        Energy.text = "% " + Mathf.Ceil((manager.Energy / manager.MaxEnergy * 100f)).ToString();

        if (fightKazandi)
        {
            Choices.SetActive(false);
            manager.Life = manager.Life + 2;
            if (manager.Life >= 9)
            {
                manager.Life = 9;
            }

            YemekWin.SetActive(true);
            StartCoroutine(yemekWinKapat());
            fightKazandi = false;

            // Here the pause call is delayed by 0.75 seconds, whereas SansFunction calls it at
            // once.
            Invoke("DeactivePause", 0.75f);
        }
        else if (fightKaybetti)
        {
            Choices.SetActive(false);
            manager.Life = manager.Life - 1;

            Vector3 karePos = controller.transform.position;
            karePos.x = CheckpointSystem.instance.GetLastCheckpoint().x;

            karePos.y = controller.OrtaTransform.position.y;

            controller.transform.position = karePos;

            controller.GetComponent<CharacterHit>().startBlinking = true;
            characterrr.col.enabled = false;
            controller.konum = 0;


            controller.transform.localScale = Vector3.one;

            YemekLose.SetActive(true);
            StartCoroutine(yemekLoseKapat());

            fightKaybetti = false;

            Invoke("DeactivePause", 0.75f);
        }
    }

    public void DeactivePause()
    {
        manager.Pause();
        // CancelInvoke also clears any other pending Invoke on this component.
        CancelInvoke();
    }
}
