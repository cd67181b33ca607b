/*
 * On each enable, stops the Animation and cross-fades over 0.02 s to a clip name picked at random
 * from animations.
 */
using UnityEngine;

public class CommonPlayRandomAnimation : MonoBehaviour
{
	public Animation anim;
	public string[] animations;

	void OnEnable()
	{
		anim.Stop();
		anim.CrossFade(animations[UnityEngine.Random.Range(0, animations.Length)], 0.02f);
	}
}
