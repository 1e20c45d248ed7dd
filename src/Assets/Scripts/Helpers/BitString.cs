using UnityEngine;

/// <summary>
/// Plain pair of ints with no checks tying val to len.
/// </summary>
class BitString
{
	public int len;
	public int val;
}
