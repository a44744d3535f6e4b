using UnityEngine;

/// <summary>
/// Shows exactly one of five hint objects, picked at random.
/// </summary>
public class LoadingScreenController : MonoBehaviour
{
	public GameObject HelpObject0;
	public GameObject HelpObject1;
	public GameObject HelpObject2;
	public GameObject HelpObject3;
	public GameObject HelpObject4;

	private void Start()
	{
		// The int overload excludes the upper bound, so this gives 0 to 4.
		int item = Random.Range(0, 5);
		HelpObject0.SetActive(item == 0);
		HelpObject1.SetActive(item == 1);
		HelpObject2.SetActive(item == 2);
		HelpObject3.SetActive(item == 3);
		HelpObject4.SetActive(item == 4);
	}
}
