/*
 * Shows a rank star once the rank passed to SetRank exceeds the number in its name; for example,
 * pStar2 appears for rank 3 or higher.
 */
using System;
using UnityEngine;

[Serializable]
public class StarController : MonoBehaviour
{
	private int num;

	[RPC]
	public virtual void SetRank(int rank)
	{
		if (rank - 1 >= num)
		{
			GetComponent<Renderer>().enabled = true;
		}
	}

	void Start()
	{
		if (tag == "StarP")
		{
			num = int.Parse(name.Replace("pStar", string.Empty));
		}
		if (tag == "StarE")
		{
			num = int.Parse(name.Replace("eStar", string.Empty));
		}
		if (Network.isClient)
		{
			transform.localEulerAngles = new Vector3(-90, 0.0f, 0.0f);
		}
	}
}
