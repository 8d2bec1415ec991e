/*
 * Asset for one menu: its name, and whether and how the 3D bunny appears, with its animation
 * state, placard message and transform; scale defaults to one.
 */
using UnityEngine;

public class SO_Menu : ScriptableObject
{
	[SerializeField]
	public string menuName;
	public bool IsDummyMenu = false;
	
	[SerializeField]
	public bool show3DBunny = false;
	[SerializeField]
	public CharacterAnimState animationState;
	[SerializeField]
	public string animationMessage;
	
	[SerializeField]
	public bool doNotRecordAsLastActiveMenu = false;
	
	[SerializeField]
	public Vector3 bunnyPosition = Vector3.zero;
	[SerializeField]
	public Vector3 bunnyRotation = Vector3.zero;
	[SerializeField]
	public Vector3 bunnyScale = new Vector3(1,1,1);
}
