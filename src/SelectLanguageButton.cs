/*
 * A UIButton subclass whose Start only calls the base Start.
 */
using UnityEngine;


public class SelectLanguageButton : UIButton
{
	protected override void Start()
	{
		base.Start();
	}
}
