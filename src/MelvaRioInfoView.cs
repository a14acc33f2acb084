/*
 * A view that only runs the base Start and ignores notifications and view loads, without calling
 * the base OnViewLoaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class MelvaRioInfoView : MelvaRioView {

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	public override void OnNotify ( ISubject aSubject, System.Object aArgs )
	{
	}
	
	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
	}
}
