/*
 * Serializable record pairing an index with a duration, with no behaviour.
 */
using System;

[Serializable]
public class Ferr2D_Frame
{
	public int index;
	public float duration;
}
