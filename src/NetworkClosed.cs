/*
 * When disabled outside a level load during a network game, it disconnects the game.
 */
using UnityEngine;
public class NetworkClosed : MonoBehaviour
{
	private void OnDisable()
	{
		if (Game.Instance.IsNetGame && !Application.isLoadingLevel)
		{
			UTools.__LogWarning("======================== NetworkClosed ======================");
			Game.Instance.Disconnect();
		}
	}
}
