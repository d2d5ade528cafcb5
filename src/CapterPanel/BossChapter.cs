using UnityEngine;

namespace CapterPanel
{
	// The boss chapter marker of the chapter panel; nothing reads it at run time.
	public class BossChapter : MonoBehaviour
	{
	}
}
