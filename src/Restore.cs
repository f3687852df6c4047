/*
 * On click, asks the Store singleton to restore earlier transactions.
 */
using UnityEngine;
using Bigfoot;

public class Restore : MonoBehaviour
{
	void OnClick()
	{
		Singleton <Store> .Instance.RestoreTransactions ();
	}
}
