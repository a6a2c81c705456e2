/*
 * On Start, drops each rock from a random x between -1 and 1 at y 5.5, with a random z rotation
 * and a random velocity.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
	public GameObject[] listRock;

	void Start()
	{
		foreach (GameObject rock in listRock)
		{
			AddFoceObject(rock);
		}
	}

	void AddFoceObject(GameObject obj)
	{
		obj.GetComponent<RectTransform>().position = new Vector3(Random.Range(-1f, 1f), 5.5f, 0f);
		obj.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
		// The x speed is between -4 and 4 and the y speed between -6 and -2, so every rock moves
		// down.
		obj.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-4f, 4f), Random.Range(-6f, -2f));
	}
}
