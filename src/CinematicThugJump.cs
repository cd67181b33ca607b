/*
 * Swaps a thug body through two gore stages, using a timer that Update counts up from zero. After
 * 25.1 seconds the base body is replaced by the chest-cut body, and after 26.2 seconds by the
 * complete-cut body; each stage also activates its own object list.
 */
using UnityEngine;

public class CinematicThugJump : MonoBehaviour
{
    public GameObject thugBodyBase;
    public GameObject thugBodyChestCut;
    public GameObject thugBodyCompleteCut;

    bool eventChestCut = false;
    bool eventFullGore = false;

    public GameObject[] activateChestCut;
    public GameObject[] activateFullGore;
    
    float ctime = 0f;

    void Start()
    {
        
    }

    void Update()
    {
        ctime += Time.deltaTime;

        // Each flag makes its stage fire only once. The checks run in order, so a single long
        // frame that passes both times runs both stages in sequence.
        if (!eventChestCut && ctime > 25.1f)
        {
            eventChestCut = true;
            thugBodyBase.SetActive(false);
            thugBodyChestCut.SetActive(true);

            foreach (GameObject go in activateChestCut)
            {
                go.SetActive(true);
            }
        }

        if (!eventFullGore && ctime > 26.2f)
        {
            eventFullGore = true;
            thugBodyChestCut.SetActive(false);
            thugBodyCompleteCut.SetActive(true);
            
            foreach (GameObject go in activateFullGore)
            {
                go.SetActive(true);
            }
        }
    }
}
