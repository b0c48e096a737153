/*
 * Holds whether a purchase went through and a message for it.
 */
using UnityEngine;

public class BuyResult {
	public bool isBuy;
	public string message;
	
	public BuyResult () {}
	
	public BuyResult ( bool isbuy, string msg ) {
		isBuy = isbuy;
		message = msg;
	}
}
