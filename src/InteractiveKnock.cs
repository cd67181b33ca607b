/*
 * Using it plays a knock. After two seconds it either calls StopUsing, or on the fourth use plays
 * a cry through the UI audio source and does not call StopUsing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveKnock : Interactive
{
    public AudioSource knockSource;

    public AudioClip knockSound, cry;

    int knockTimes = 4;

    public override void UseInteractive()
    {
        base.UseInteractive();

        StartCoroutine(KnockTimed());
    }

    IEnumerator KnockTimed()
    {
        knockSource.PlayOneShot(knockSound);

        yield return new WaitForSeconds(2f);

        knockTimes--;

        if(knockTimes <= 0)
        {
            UiController.main.audioSource.PlayOneShot(cry);
        }
        else
        {
            StopUsing();
        }
    }
}
