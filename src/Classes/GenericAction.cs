/*
 * MonoBehaviour with empty virtual Start, Update and Main for subclasses to override.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GenericAction : MonoBehaviour
{

	public GenericAction() 
	{
		
	}
	
	public virtual void Start() 
	{
		
	}
	
	public virtual void Update() 
	{
		
	}
	
	public virtual void Main() 
	{
		
	}
	
} //END CLASS
