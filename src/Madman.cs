/*
 * A monster that starts laughing when it gains a target and stops on death.
 */
using UnityEngine;

public class Madman : Monster
{
	public AudioSource laughSource;
	public override void TargetAquired()
	{
		laughSource.Play();
		base.TargetAquired();
	}

	public override void Death()
	{
		laughSource.Stop();
		base.Death();
	}
}
