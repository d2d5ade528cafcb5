// Stand-in for DOTween's path curves behind DOPath (Linear and CatmullRom, constant speed along the length); the library is not available here.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	sealed class PathCurve
	{
		/// <summary>
		/// Each curved span becomes ten straight chords, so the tween runs along a polyline,
		/// whereas DOTween places the target on the curve itself.
		/// </summary>
		const int Resolution = 10;

		readonly List<Vector3> samples = new List<Vector3>();
		readonly List<float> distances = new List<float>();
		internal readonly float length;
		internal readonly Vector3 start;
		internal readonly Vector3 end;

		internal PathCurve(Vector3 from, Vector3[] waypoints, PathType type, bool closed)
		{
			List<Vector3> wps = new List<Vector3>();
			wps.Add(from);
			wps.AddRange(waypoints);
			if (closed)
			{
				wps.Add(from);
			}
			samples.Add(wps[0]);
			for (int i = 0; i < wps.Count - 1; i++)
			{
				if (type == PathType.Linear)
				{
					samples.Add(wps[i + 1]);
					continue;
				}
				Vector3 p0 = i > 0 ? wps[i - 1] : closed ? wps[wps.Count - 2] : wps[i];
				Vector3 p3 = i + 2 < wps.Count ? wps[i + 2] : closed ? wps[1] : wps[i + 1];
				for (int s = 1; s <= Resolution; s++)
				{
					samples.Add(CatmullRom(p0, wps[i], wps[i + 1], p3, s / (float)Resolution));
				}
			}
			distances.Add(0f);
			for (int i = 1; i < samples.Count; i++)
			{
				length += Vector3.Distance(samples[i - 1], samples[i]);
				distances.Add(length);
			}
			start = wps[0];
			end = wps[wps.Count - 1];
		}

		internal Vector3 Evaluate(float f)
		{
			if (length <= 0f || f <= 0f)
			{
				return samples[0];
			}
			if (f >= 1f)
			{
				return samples[samples.Count - 1];
			}
			float d = f * length;
			int i = 1;
			while (i < distances.Count - 1 && distances[i] < d)
			{
				i++;
			}
			float segment = distances[i] - distances[i - 1];
			float k = segment > 0f ? (d - distances[i - 1]) / segment : 1f;
			return samples[i - 1] + (samples[i] - samples[i - 1]) * k;
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float t2 = t * t;
			float t3 = t2 * t;
			return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p3 - p0 + (p1 - p2) * 3f) * t3) * 0.5f;
		}
	}
}
