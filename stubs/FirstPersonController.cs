// A stand-in for the Standard Assets' first-person controller, which is not rebuilt: a MonoBehaviour that
// LockCursor switches on and off, and nothing more.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson {

	public class FirstPersonController : MonoBehaviour {
	}
}
