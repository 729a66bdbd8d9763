/*
 * Holds Inspector-hidden Renderer and Transform references and has no behavior.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour
{
	[HideInInspector]public new Renderer	Render;
	[HideInInspector]public Transform		Transf;
}
