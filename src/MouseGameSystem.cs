/*
 * Runs a four-hole mouse-catching round between the player and an AI opponent. RandomMouse shows
 * one mouse at a random index and schedules an AI strike. The player answers with arrow keys in
 * Update, and either side's strike closes that mouse through MouseAnimSystem.CloseAnim, whose
 * callback calls RandomMouse again. The MouseAnimSystem.IsBusy flag blocks both player and AI
 * while a close animation runs, and SetAktifFols hides the paw objects shortly after each strike.
 * The first side to reach 10 points sees mouseWin or mouseLose; two seconds later oyunSonuGecikme
 * pauses the game and disables this object, and OnEnable resets the round.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MouseGameSystem : MonoBehaviour
{
    public GameObject[] fareler;
    /// <summary>
    /// Index of the mouse currently shown. A value of -1 means none has been chosen yet, which
    /// Update uses to ignore keys before the first mouse appears.
    /// </summary>
    private int random = -1;

    public GameObject[] bizimpatiler;
    public GameObject[] rakipPatiler;
    public int bizimSkor, rakipSkor;

    public Text bizimPuan, rakipPuan;
    public UI uiSc;

    public GameObject mouseWin;
    public GameObject mouseLose;
    /// <summary>
    /// Set once either score reaches 10, so RandomMouse and YapayZekaOynat stop scheduling further
    /// AI turns.
    /// </summary>
    private bool bitti = false;

    public GameObject yemekButtons;
    /// <summary>
    /// Rolled in 1 to 3 for each mouse. A roll of 2 or 3 makes the AI hit the right mouse, so it
    /// scores in two of three turns.
    /// </summary>
    private int sansFaktoru;
    private float rastgeleYapayZekaZamani;
    private int yanlisRandom;

    private int bastigimiz;

    private void Start()
    {
        for (var i = 0; i < fareler.Length; i++)
        {
            fareler[i].SetActive(false);

        }

        bitti = false;
        mouseWin.SetActive(false);
        mouseLose.SetActive(false);
        bizimSkor = 0;
        rakipSkor = 0;
        bizimPuan.text = bizimSkor.ToString();
        rakipPuan.text = rakipSkor.ToString();

        // Start and OnEnable both queue this when the object is first enabled, and the first
        // MouseGecikme to run cancels the other.
        Invoke("MouseGecikme", 1f);
    }

    private void OnEnable()
    {
        for (var i = 0; i < fareler.Length; i++)
        {
            fareler[i].SetActive(false);

        }

        bitti = false;
        random = -1;
        mouseWin.SetActive(false);
        mouseLose.SetActive(false);
        bizimSkor = 0;
        rakipSkor = 0;
        bizimPuan.text = bizimSkor.ToString();
        rakipPuan.text = rakipSkor.ToString();

        Invoke("MouseGecikme", 1f);
    }

    public void MouseGecikme()
    {
        RandomMouse();
        // CancelInvoke with no arguments clears every pending Invoke on this component, including
        // the YapayZekaOynat that RandomMouse has just queued.
        CancelInvoke();
    }
    

    public void RandomMouse()
    {

        int oncekiRandom = random;
        // Range with ints excludes the maximum, so the index is 0 to 3. This means fareler,
        // bizimpatiler and rakipPatiler each need at least four entries.
        random = Random.Range(0, 4);

        Debug.Log(oncekiRandom + " __ " + random);


        fareler[random].SetActive(true);

        sansFaktoru = Random.Range(1, 4);
        // The AI waits 0.25 to 0.55 seconds after the mouse appears before trying to strike.
        rastgeleYapayZekaZamani = Random.Range(0.25f, 0.55f);
        if (!bitti)
        {
            Invoke("YapayZekaOynat", rastgeleYapayZekaZamani);
        }

    }

    public void YapayZekaOynat()
    {
        if (!bitti)
        {
            // While a close animation is running, this AI turn is dropped rather than retried.
            if(MouseAnimSystem.IsBusy)
                return;

            if(sansFaktoru == 2 || sansFaktoru == 3)
            {
                rakipPatiler[random].SetActive(true);
                rakipSkor++;
                rakipPuan.text = rakipSkor.ToString();
                fareler[random].GetComponent<MouseAnimSystem>().CloseAnim(() =>
                {
                    RandomMouse();
                });
                Invoke("SetAktifFols", 0.25f);
            }
            else
            {
                yanlisRandom = random;

                // Rerolls until the paw lands on a hole other than the mouse's. An AI miss scores
                // a point for the player.
                while (yanlisRandom == random)
                {
                    yanlisRandom = Random.Range(0, 4);
                }

                rakipPatiler[yanlisRandom].SetActive(true);


                bizimSkor++;
                bizimPuan.text = bizimSkor.ToString();

                fareler[random].GetComponent<MouseAnimSystem>().CloseAnim(() =>
                {
                    RandomMouse();
                });
                Invoke("SetAktifFols", 0.25f);
            }
        }
    }


    void Update()
    {
        if(MouseAnimSystem.IsBusy || random == -1)
            return;

        // Arrow keys map to hole indices: Up 0, Left 1, Right 2, Down 3. Hitting the shown mouse
        // scores for us, and any other key scores for the opponent; either way the mouse closes
        // and the CloseAnim callback draws the next one.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            bizimpatiler[0].SetActive(true);
            bastigimiz = 0;
            if (bastigimiz == random)
            {
                bizimSkor++;
                bizimPuan.text = bizimSkor.ToString();
            }
            else
            {
                rakipSkor++;
                rakipPuan.text = rakipSkor.ToString();
            }

            fareler[random].GetComponent<MouseAnimSystem>().CloseAnim(() =>
            {
                RandomMouse();
            });
            Invoke("SetAktifFols", 0.25f);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            bizimpatiler[1].SetActive(true);
            bastigimiz = 1;
            if (bastigimiz == random)
            {
                bizimSkor++;
                bizimPuan.text = bizimSkor.ToString();
            }
            else
            {
                rakipSkor++;
                rakipPuan.text = rakipSkor.ToString();
            }

            fareler[random].GetComponent<MouseAnimSystem>().CloseAnim(() =>
            {
                RandomMouse();
            });
            Invoke("SetAktifFols", 0.25f);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            bizimpatiler[2].SetActive(true);
            bastigimiz = 2;
            if (bastigimiz == random)
            {
                bizimSkor++;
                bizimPuan.text = bizimSkor.ToString();
            }
            else
            {
                rakipSkor++;
                rakipPuan.text = rakipSkor.ToString();
            }

            fareler[random].GetComponent<MouseAnimSystem>().CloseAnim(() =>
            {
                RandomMouse();
            });
            Invoke("SetAktifFols", 0.25f);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            bizimpatiler[3].SetActive(true);
            bastigimiz = 3;
            if (bastigimiz == random)
            {
                bizimSkor++;
                bizimPuan.text = bizimSkor.ToString();
            }
            else
            {
                rakipSkor++;
                rakipPuan.text = rakipSkor.ToString();
            }

            fareler[random].GetComponent<MouseAnimSystem>().CloseAnim(() =>
            {
                RandomMouse();
            });
            // The down-arrow paw is hidden after 0.15 seconds instead of 0.25.
            Invoke("SetAktifFols", 0.15f);
        }

        // Checked every frame after input, so the tenth point ends the round in that same frame.
        // Scores are reset here so the check does not fire again on the next frame.
        if (bizimSkor >= 10)
        {
            mouseWin.SetActive(true);
            bizimSkor = 0;
            rakipSkor = 0;
            bitti = true;
            yemekButtons.SetActive(false);
            Invoke("oyunSonuGecikme", 2f);
        }
        else if(rakipSkor >= 10)
        {
            mouseLose.SetActive(true);
            bizimSkor = 0;
            rakipSkor = 0;
            bitti = true;
            yemekButtons.SetActive(false);
            Invoke("oyunSonuGecikme", 2f);
        }

    }

    public void oyunSonuGecikme()
    {
        // Starts a one-second shrink tween, then pauses through the UI's manager and disables this
        // object, so OnEnable resets the round when it is shown again. CancelInvoke drops pending
        // paw hides and AI turns.
        transform.DOScale(0, 1);
        uiSc.manager.Pause();
        gameObject.SetActive(false);
        CancelInvoke();
    }

    public void SetAktifFols()
    {
        bizimpatiler[0].SetActive(false);
        bizimpatiler[1].SetActive(false);
        bizimpatiler[2].SetActive(false);
        bizimpatiler[3].SetActive(false);

        rakipPatiler[0].SetActive(false);
        rakipPatiler[1].SetActive(false);
        rakipPatiler[2].SetActive(false);
        rakipPatiler[3].SetActive(false);
    }
}
