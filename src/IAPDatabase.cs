/*
 * Asset holding the store public key and the product catalogue, fetched through Resources.Load on
 * each GetDatabase call.
 */
using UnityEngine;

public class IAPDatabase : ScriptableObject {

	public string androidPublicKey;
	public IAPProduct[] productList;

	public static IAPDatabase GetDatabase() {
		return Resources.Load<IAPDatabase>("Data/Databases/IAPDatabase");
	}
}
