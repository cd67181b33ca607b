/*
 * Moves moveChild through phases of local positions. Each phase lerps from wherever the child
 * currently is to that phase's pos over moveTime seconds, then holds for postTime seconds. After
 * the last phase the coroutine ends, or it wraps to phase 0 when looping is set. The sequence
 * starts by itself when startActive is true; otherwise it waits for Activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequencerMovingBrush : MonoBehaviour
{
    [System.Serializable]
    public class Phase
    {
        public Vector3 pos;
        public float moveTime = 3;
        public float postTime = 3;
    }

    

    public Transform moveChild;
    public bool useLocal = true;
    public bool startActive = true;
    public bool looping = false;

    int currentPhase = 0;

    public Phase[] phases;

    void Start()
    {
        //if we are active on start play
        if (startActive)
        {
            Activate();
        }
            
    }

    #region public

    public void Activate()
    {
        StartCoroutine(MovePhases());
    }

    #endregion

    #region private

    IEnumerator MovePhases()
    {
        float t = 0;
        while(true)
        {
            t = 0;
            Vector3 startPos = moveChild.localPosition;
            while (t < 1)
            {
                moveChild.localPosition = Vector3.Lerp(startPos, phases[currentPhase].pos, t);
                // Dividing by moveTime makes t reach 1 after moveTime seconds; for example,
                // moveTime 3 at 60 fps adds about 0.0056 per frame.
                t += Time.deltaTime / phases[currentPhase].moveTime;
                yield return null;
            }

            moveChild.localPosition = phases[currentPhase].pos;

            float postTime = phases[currentPhase].postTime;
            if(postTime > 0)
            {
                yield return new WaitForSeconds(postTime);
            }

            currentPhase++;

            if (currentPhase > phases.Length -1)
            {
                if(!looping)
                {
                    break;
                }
                else
                {
                    currentPhase = 0;
                }
            }

            yield return null;
        }

        
    }

    #endregion
}
