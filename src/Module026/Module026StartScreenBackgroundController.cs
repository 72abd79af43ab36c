/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Module026
{
	public class Module026StartScreenBackgroundController : MonoBehaviour
	{
	}
}
