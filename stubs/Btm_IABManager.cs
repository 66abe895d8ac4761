// Stand-in for the in-app billing manager. There is no store here: every purchase is answered
// unpaid and nothing is unlocked.
using System;
using UnityEngine;

public class Btm_IABManager : MonoBehaviour
{
	public static Btm_IABManager mee;

	private void Awake()
	{
		mee = this;
	}

	public void BUY(int product)
	{
		Console.WriteLine("billing: product " + product + " asked for, not paid");
	}
}
