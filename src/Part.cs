using UnityEngine;

/// <summary>
/// One kind of part in a vehicle's part table; attSides are the sides a neighbour may attach to, in
/// up, right, down, left order.
/// </summary>
public class Part
{
	public int index;
	public bool[] attSides;

	public Part(int index, bool[] attSides)
	{
		this.index = index;
		this.attSides = attSides;
	}
}
