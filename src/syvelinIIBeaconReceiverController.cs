/*
 * Beacon receiver contract. Start and Stop control scanning, and callbacks fire when scanning
 * starts or stops, when the set of beacons in range changes, and when one beacon arrives or goes
 * out of range. Beacons are typed as Object, which resolves to UnityEngine.Object because
 * UnityEngine is the only namespace imported, so handlers must cast to the concrete type.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void						syvelinOnBeaconScanStartCallback					(syvelinIIBeaconReceiverController sender);
public delegate void						syvelinOnBeaconScanStopCallback						(syvelinIIBeaconReceiverController sender);
public delegate void 						syvelinOnBeaconRangeChangedCallback					(syvelinIIBeaconReceiverController sender, List<Object> beacons);
public delegate void 						syvelinOnBeaconArrivedCallback						(syvelinIIBeaconReceiverController sender, Object beacon);
public delegate void 						syvelinOnBeaconOutOfRangeCallback					(syvelinIIBeaconReceiverController sender, Object beacon);

public interface syvelinIIBeaconReceiverController
{
	#region CALLBACKS
	syvelinOnBeaconScanStartCallback							onScanStart						{ get; set;}
	syvelinOnBeaconScanStopCallback							onScanStop						{ get; set;}
	syvelinOnBeaconRangeChangedCallback						onRangeChangedCallback			{ get; set;}
	syvelinOnBeaconArrivedCallback							onArrivedCallback				{ get; set;}
	syvelinOnBeaconOutOfRangeCallback						onOutOfRangeCallback			{ get; set;}
	#endregion

	void					Start 							();
	void					Stop 							();
}
