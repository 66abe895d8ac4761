/*
 * Plays the AudioSource on its own object for a button click.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	private void Awake()
	{
		Instance = this;
	}

	public void OnButtonClick()
	{
		GetComponent<AudioSource>().Play();
	}
}
