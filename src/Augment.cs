/*
 * Defines a MonoBehaviour whose only content is a five-value Category enum.
 */
using UnityEngine;

public class Augment : MonoBehaviour
{
	public enum Category
	{
		Cortex,
		LeftArm,
		RightArm,
		LeftLeg,
		RightLeg
	}
}
