/*
 * Stores the messenger it is given and does nothing else.
 */
using BFF;
using BFF.MVCS;
using UnityEngine;

public class CorridorBottomGameModel
{
	private Messenger messenger;

	public CorridorBottomGameModel (Messenger messenger)
	{
		this.messenger = messenger;
	}
}
