/*
 * Makes the start label blink with a coroutine started in Start. Every 0.1 seconds it lowers the
 * sprite alpha by 0.1 until it is at or below 0.1, then raises it by 0.1 until it reaches 1, and
 * repeats for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class HelpLayerController : MonoBehaviour
{
	#region member

	//StartLabel
	public Transform m_tStartLabel;

	#endregion


	#region unity event

	void Start()
	{
		StartCoroutine(FadeLabel());
	}

	IEnumerator FadeLabel()
	{
		bool isSub = true;
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			if (isSub)
			{
				m_tStartLabel.GetComponent<tk2dSprite>().color -= new Color(0, 0, 0, 0.1f);
				if (m_tStartLabel.GetComponent<tk2dSprite>().color.a <= 0.1f)
				{
					isSub = false;
				}
			}
			else
			{
				m_tStartLabel.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, 0.1f);
				if (m_tStartLabel.GetComponent<tk2dSprite>().color.a >= 1.0f)
				{
					isSub = true;
				}
			}
		}
        
    }


    // Update is called once per frame
    void Update()
    {

    }
	#endregion
}
