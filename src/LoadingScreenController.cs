/*
 * Shows exactly one of five hint objects, chosen at random at start.
 */
using UnityEngine;

public class LoadingScreenController : MonoBehaviour
{
	public GameObject HelpObject0;
	public GameObject HelpObject1;
	public GameObject HelpObject2;
	public GameObject HelpObject3;
	public GameObject HelpObject4;

	private void Start()
	{
		// The integer overload of Random.Range excludes its maximum, so the index is 0 to 4.
		int hintIndex = Random.Range(0, 5);
		HelpObject0.SetActive(hintIndex == 0);
		HelpObject1.SetActive(hintIndex == 1);
		HelpObject2.SetActive(hintIndex == 2);
		HelpObject3.SetActive(hintIndex == 3);
		HelpObject4.SetActive(hintIndex == 4);
	}
}
