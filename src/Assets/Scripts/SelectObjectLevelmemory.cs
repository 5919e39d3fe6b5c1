/*
 * Replaces the renderer's material at Start with one of four materials picked by the stored
 * memoryLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectObjectLevelmemory : MonoBehaviour
{
public virtual void  Main (){}
public Renderer  mRender;

public Material  material01;
public Material  material02;
public Material  material03;
public Material  material04;


public virtual void  Start () {
	GameProgress  mGProgress = GameGlobal.GetInstance().gameProgress;
	int currentLevel = mGProgress.memoryLevel;
	
	// A level outside 1 to 4 keeps the material the renderer already had.
	if( currentLevel == 1)
		mRender.material = material01;
	
	if( currentLevel == 2)
	mRender.material = material02;
	
	if( currentLevel == 3)
	mRender.material = material03;
	
	if( currentLevel == 4)
	mRender.material = material04;
}
}
