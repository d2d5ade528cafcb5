// Stand-in for Android's android.widget.Toast: a shown toast is one output line.
using UnityEngine;

namespace Java
{
	[JavaClass("android.widget.Toast")]
	public class Toast
	{
		string text;

		public static Toast makeText(Activity context, string text, int duration)
		{
			return new Toast { text = text };
		}

		public void setText(string value)
		{
			text = value;
		}

		public void show()
		{
			Debug.Log("Toast: " + text);
		}
	}
}
