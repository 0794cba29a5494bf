/*
 * Slides the object along its local right axis at movingSpeed units per second, every frame.
 */
using UnityEngine;

public class MovingCloud : MonoBehaviour
{
    public GameObject obje;
    float startSpeed;
    public float movingSpeed = 1;
    void Start()
    {
        startSpeed = movingSpeed;
    }


    void Update()
    {
        transform.Translate(Vector3.right * Time.deltaTime * movingSpeed);

        // Objects whose name contains Tree stop while obje is active in the hierarchy, then resume
        // at the speed captured in Start.
        if(gameObject.name.Contains("Tree"))
        {
            if(obje.activeInHierarchy){
                movingSpeed = 0f;
            }

            else{
                movingSpeed = startSpeed;
            }
        }
    }
}
