/*
 * Stores an index and a GibManager reference; its Update does nothing.
 */
using UnityEngine;

public class GoreSplatter : MonoBehaviour
{
	public int index;

	public GibManager gmanager;
	private void Update()
	{
	}
}
