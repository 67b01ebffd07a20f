/*
 * Stores per-project service IDs; ParseIapItemID prefixes an item ID, so "a.b" and "coins" give
 * "a.b.coins".
 */
using UnityEngine;

public class MELRALIXSetting : ScriptableObject {

	public string pushWooshApplicationCode;
	public string pushWooshGcmProjectNumber;
	public string iapBundleID;
	
	public string ParseIapItemID(string itemID) {
		return string.Format("{0}.{1}", iapBundleID, itemID);
	}
}
