/*
 * Starts Google Play sign-in through SocialManager as soon as the scene starts.
 */
using UnityEngine;

namespace SylaVio
{
	public class SocialAuthentication : MonoBehaviour
	{
		private void Start()
		{
			SocialManager.Instance.Authenticate();
		}

	}
}
