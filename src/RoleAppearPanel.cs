/*
 * Holds a list of role RectTransforms; its Start and Update do nothing.
 */
using UnityEngine;

public class RoleAppearPanel : MonoBehaviour {
	public RectTransform[] Roles;
	void Start () {
	}
	
	void Update () {
	}
}
