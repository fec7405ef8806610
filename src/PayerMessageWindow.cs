/*
 * A UIPopupWindow subclass whose own Start and Update do nothing.
 */
using UnityEngine;


public class PayerMessageWindow : UIPopupWindow
{
	void Start()
    {
	
	}
	
	void Update()
    {
	
	}
}
